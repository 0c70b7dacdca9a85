using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;

namespace CustomAvatarAnimation
{
    /// <summary>
    /// A named keyframed avatar animation, as built by the content pipeline from XML and loaded
    /// with ContentManager.Load. Keyframes are stored one per bone per frame, in frame order.
    /// </summary>
    public class CustomAvatarAnimationData
    {
        private CustomAvatarAnimationData()
        {
        }

        /// <summary>
        /// Expression keyframes are not used by the game; it always passes null.
        /// </summary>
        public CustomAvatarAnimationData(string name, TimeSpan length, List<AvatarKeyFrame> keyframes, List<AvatarKeyFrame> expressionKeyframes)
        {
            Name = name;
            Length = length;
            Keyframes = keyframes;
        }

        [ContentSerializer]
        public string Name { get; private set; }

        [ContentSerializer]
        public TimeSpan Length { get; private set; }

        [ContentSerializer]
        public List<AvatarKeyFrame> Keyframes { get; private set; }
    }
}
