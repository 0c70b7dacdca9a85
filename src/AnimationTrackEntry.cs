using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Plank
{
    /// <summary>
    /// Tracking structure for an animation on a track.
    /// </summary>
    class AnimationTrackEntry
    {
        // CustomAvatarAnimation data to apply.
        private CustomAvatarAnimation.CustomAvatarAnimationData m_cad;

        // Bones affected by this animation.
        private List<int> m_AffectedBoneList;

        private float m_fFadeInDurationMS;
        private float m_fFadeOutDurationMS;
        private bool m_bLooping;

        // Elapsed time of this animation.
        private TimeSpan m_ElapsedTime;

        // An AnimationPlayer encapsulates the way animations work.
        CustomAvatarAnimation.CustomAvatarAnimationPlayer m_Player;

        /// <summary>
        /// Constructs a new track entry.
        /// </summary>
        public AnimationTrackEntry(
            CustomAvatarAnimation.CustomAvatarAnimationData cad,
            List<int> AffectedBones,
            float fFadeInDurationMS,
            float fFadeOutDurationMS,
            bool bLooping)
        {
            m_bLooping = bLooping;

            // Looping clips keep their fades as given, because TimeLeft never runs down for them.
            if (!m_bLooping)
            {
                // When the two fades together take half the clip or more, both are cut to a
                // quarter of the length. For a 1000 ms clip with 300 + 300 ms, each becomes 250
                // ms, so fade-in ends before fade-out begins.
                if ((fFadeInDurationMS + fFadeOutDurationMS) >= (cad.Length.TotalMilliseconds / 2.0))
                {
                    fFadeInDurationMS = fFadeOutDurationMS = ((float)cad.Length.TotalMilliseconds / 4.0f);
                }                
            }

            m_cad = cad;

            m_Player = new CustomAvatarAnimation.CustomAvatarAnimationPlayer(
                cad.Name, cad.Length, cad.Keyframes, null);
            m_AffectedBoneList = AffectedBones;
            m_fFadeInDurationMS = fFadeInDurationMS;
            m_fFadeOutDurationMS = fFadeOutDurationMS;
            m_ElapsedTime = TimeSpan.Zero;
        }

        /// <summary>
        /// Returns the track entry's wrapper around the data.
        /// </summary>
        public CustomAvatarAnimation.CustomAvatarAnimationData CAD
        {
            get { return m_cad; }
        }

        /// <summary>
        /// Gets bones affected by the track entry.
        /// </summary>
        public List<int> AffectedBoneList
        {
            get { return m_AffectedBoneList; }
        }

        /// <summary>
        /// The fade in time.
        /// </summary>
        public float FadeInDurationMS
        {
            get { return m_fFadeInDurationMS; }
        }

        /// <summary>
        /// The fade out time.
        /// </summary>
        public float FadeOutDurationMS
        {
            get { return m_fFadeOutDurationMS; }
        }

        /// <summary>
        /// Gets the time left on the track entry, if looping then arbitrarily 48 days, if non-looping then
        /// the remaining time, never less than zero.
        /// </summary>
        public TimeSpan TimeLeft
        {
            get 
            {
                if (m_bLooping)
                {
                    // A looping entry reports a fixed large span, so CurrentFadeOut stays at 1 and
                    // a looping clip never fades out on its own.
                    return new TimeSpan(48, 0, 0, 0);
                }

                TimeSpan tsLeft = m_cad.Length - m_ElapsedTime;

                // Elapsed time keeps growing after a non-looping clip ends, so the remainder is
                // clamped to keep fade-out at 0 rather than negative.
                if (tsLeft < TimeSpan.Zero)
                {
                    tsLeft = TimeSpan.Zero;
                }

                return tsLeft;
            }
        }

        /// <summary>
        /// Gets the time left on the track entry in MS.
        /// </summary>
        public float TimeLeftMS
        {
            get { return (float)(TimeLeft.TotalMilliseconds); }
        }

        /// <summary>
        /// Gets the fade in for the track entry.
        /// </summary>
        public float CurrentFadeIn
        {
            get
            {
                // A zero duration means no fade-in, and returning early also avoids dividing by
                // zero.
                if (m_fFadeInDurationMS == 0.0f)
                {
                    return 1.0f;
                }

                // For example, 150 ms elapsed with a 300 ms fade-in gives 0.5. Past the fade the
                // ratio exceeds 1 and is clamped.
                float f = (float)(m_ElapsedTime.TotalMilliseconds / m_fFadeInDurationMS);

                f = Math.Min(f, 1.0f);
                f = Math.Max(f, 0.0f);

                return f;
            }
        }

        /// <summary>
        /// Gets the fade out for the track entry.
        /// </summary>
        public float CurrentFadeOut
        {
            get
            {
                if (m_fFadeOutDurationMS == 0.0f)
                {
                    return 1.0f;
                }

                // The ratio climbs toward 0 as the clip nears its end. For example, 100 ms left
                // with a 250 ms fade-out gives 0.4.
                float f = (float)(TimeLeftMS / m_fFadeOutDurationMS);

                f = Math.Min(f, 1.0f);
                f = Math.Max(f, 0.0f);

                return f;
            }
        }

        /// <summary>
        /// Gets the fade, the more it's transparent.  1=opaque, 0=transparent
        /// </summary>
        public float CurrentFade
        {
            get
            {
                float f1 = this.CurrentFadeIn;
                float f2 = this.CurrentFadeOut;
                // The weaker of the two fades wins, so an entry that is still fading in while
                // already fading out takes the lower weight.
                float f3 = Math.Min(f1, f2);
                
                return f3;
            }
        }

        /// <summary>
        /// Gets a boolean indicating if this AniationTrackEntry is playing.
        /// </summary>
        public bool IsPlaying
        {
            get 
            {                
                return (!m_Player.AnimationEnded);                
            }
        }

        /// <summary>
        /// Get a boolean indicating if this animation loops.
        /// </summary>
        public bool IsLooping
        {
            get { return m_bLooping; }
        }

        /// <summary>
        /// Returns the name of the animation clip.
        /// </summary>
        public string Name
        {
            get { return m_Player.Name; }
        }

        /// <summary>
        /// Returns a FullBoneList of ALL transforms from the animation player's
        /// series of keyframes.
        /// </summary>
        public FullBoneList GetBoneTransforms()
        {
            // A new FullBoneList is built on every call from the player's current transforms.
            return new FullBoneList(m_Player.BoneTransforms);
        }

        /// <summary>
        /// Update tracks.
        /// </summary>
        public void Update(TimeSpan tsVirtualElapsedTime)
        {
            // Elapsed time is kept here as well as in the player, because the fades and TimeLeft
            // are computed from this copy.
            m_ElapsedTime += tsVirtualElapsedTime;

            m_Player.Update(tsVirtualElapsedTime, m_bLooping);
        }

        [System.Diagnostics.Conditional("DEBUG")]
        static private void WriteLine(int iLogLevel, string sz)
        {
        }
    }
}
