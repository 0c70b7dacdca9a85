using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework;

namespace CustomAvatarAnimation
{
    /// <summary>
    /// Plays a keyframed animation: each bone holds the transform of its latest keyframe at or
    /// before the current position.
    /// </summary>
    public class CustomAvatarAnimationPlayer
    {
        const int iBoneCount = 71;

        private static readonly Random s_Random = new Random();

        private readonly List<AvatarKeyFrame> m_Keyframes;
        private readonly Matrix[] m_BoneTransforms = new Matrix[iBoneCount];
        private readonly ReadOnlyCollection<Matrix> m_BoneTransformsReadOnly;

        /// <summary>
        /// Index of the first keyframe not yet applied.
        /// </summary>
        private int m_iNextKeyframe;
        private TimeSpan m_CurrentPosition;

        public CustomAvatarAnimationPlayer(string name, TimeSpan length, List<AvatarKeyFrame> keyframes, List<AvatarKeyFrame> expressionKeyframes)
        {
            Name = name;
            Length = length;
            m_Keyframes = keyframes;
            m_BoneTransformsReadOnly = new ReadOnlyCollection<Matrix>(m_BoneTransforms);
            SetPosition(TimeSpan.Zero);
        }

        public string Name { get; private set; }

        public TimeSpan Length { get; private set; }

        public TimeSpan CurrentPosition
        {
            get { return m_CurrentPosition; }
        }

        /// <summary>
        /// True once an animation played without looping has reached its end.
        /// </summary>
        public bool AnimationEnded { get; private set; }

        public ReadOnlyCollection<Matrix> BoneTransforms
        {
            get { return m_BoneTransformsReadOnly; }
        }

        /// <summary>
        /// Advances the position; a looping animation wraps to the start, another one stops at its
        /// end and reports AnimationEnded.
        /// </summary>
        public void Update(TimeSpan elapsedTime, bool loop)
        {
            TimeSpan position = m_CurrentPosition + elapsedTime;

            if (position >= Length)
            {
                if (loop && Length > TimeSpan.Zero)
                {
                    SetPosition(TimeSpan.FromTicks(position.Ticks % Length.Ticks));
                    return;
                }
                position = Length;
                AnimationEnded = true;
            }

            ApplyKeyframesUpTo(position);
        }

        public void JumpToRandomAnimationTime()
        {
            long lTicks;
            lock (s_Random)
            {
                lTicks = (long)(s_Random.NextDouble() * Length.Ticks);
            }
            SetPosition(TimeSpan.FromTicks(lTicks));
        }

        /// <summary>
        /// Starts again from the first keyframe, so no pose from a later time is left over.
        /// </summary>
        private void SetPosition(TimeSpan position)
        {
            for (int i = 0; i < iBoneCount; i++)
            {
                m_BoneTransforms[i] = Matrix.Identity;
            }
            m_iNextKeyframe = 0;
            ApplyKeyframesUpTo(position);
        }

        private void ApplyKeyframesUpTo(TimeSpan position)
        {
            while (m_iNextKeyframe < m_Keyframes.Count && m_Keyframes[m_iNextKeyframe].Time <= position)
            {
                AvatarKeyFrame keyframe = m_Keyframes[m_iNextKeyframe++];
                m_BoneTransforms[keyframe.Bone] = keyframe.Transform;
            }
            m_CurrentPosition = position;
        }
    }
}
