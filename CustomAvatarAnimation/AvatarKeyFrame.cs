using System;
using Microsoft.Xna.Framework;

namespace CustomAvatarAnimation
{
    /// <summary>
    /// The transform of one bone at one point of an animation.
    /// </summary>
    public struct AvatarKeyFrame
    {
        public int Bone;
        public TimeSpan Time;
        public Matrix Transform;
    }
}
