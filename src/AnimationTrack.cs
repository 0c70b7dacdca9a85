using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using CustomAvatarAnimation;

using System.Diagnostics;

namespace Plank
{
    /// An animation track controls the playback of a single CustomAvatarAnimation.
    /// Handles:
    /// --- keeping track of the animation state (the AnimationTrackEntry field): playing? empty? crossfading?
    /// --- crossfading between two animation tracks, or allowing one track to fade out while another fades in
    /// --- updating the entries in virtual time (not real or game time)
    internal class AnimationTrack
    {
        // the current track entry - the thing being played absent a crossfade
        private AnimationTrackEntry m_Current;

        // the track that is gradually fading in during a crossfade, and fading out otherwise.
        // or, if state == Queued, this is the next animation that is 'queued' and waiting for Current to stop playing
        private AnimationTrackEntry m_Pending;

        private AnimationTrackState m_State;
        private float m_fCrossfadeDurationDefault;

        private float m_fCrossfadeDurationCurrent;
        private TimeSpan m_CrossfadeElapsed;

        public AnimationTrack(float fCrossfadeDurationDefault)
        {
            m_State = AnimationTrackState.Empty;
            m_fCrossfadeDurationDefault = fCrossfadeDurationDefault;
        }



        /// <summary>
        /// A track accepts a new animation only while it is Empty or Playing. While crossfading or
        /// queued, the request is rejected and the caller must retry later.
        /// </summary>
        public StartAnimationResult StartAnimation(CustomAvatarAnimationData cad, List<int> AffectedBones,
                                                    float fFadeInDurationMS, float fFadeOutDurationMS,
                                                    bool bLooping, bool bQueue)
        {

            if ((m_State == AnimationTrackState.CrossFading) || (m_State == AnimationTrackState.Queued))
                return StartAnimationResult.FailureCurrentlyInCrossfadeOrQueued;

            switch (m_State)
            {
                case AnimationTrackState.Empty:
                    m_Current = new AnimationTrackEntry(cad, AffectedBones, fFadeInDurationMS, fFadeOutDurationMS, bLooping);
                    m_State = AnimationTrackState.Playing;
                    break;
                case AnimationTrackState.Playing:
                    float fPendingFadeIn = fFadeInDurationMS;
                    if (bQueue == false)
                    {
                        m_State = AnimationTrackState.CrossFading;
                        m_CrossfadeElapsed = TimeSpan.Zero;
                        m_fCrossfadeDurationCurrent = m_fCrossfadeDurationDefault;
                        // Non-looping crossfades are capped by the current animation's time left
                        // and by a quarter of the new clip. For example, 500 ms of default fade
                        // with 300 ms left and a 800 ms clip gives 200 ms.
                        if (bLooping == false)
                        {
                            // don't let crossfade duration be longer than time left in either animation
                            m_fCrossfadeDurationCurrent = Math.Min(m_fCrossfadeDurationCurrent, m_Current.TimeLeftMS);
                            m_fCrossfadeDurationCurrent = Math.Min(m_fCrossfadeDurationCurrent, (float)(cad.Length.TotalMilliseconds / 4.0f));
                        }
                    }
                    else
                    {
                        m_State = AnimationTrackState.Queued;
                        // The queued switch starts its crossfade once this much time is left.
                        m_fCrossfadeDurationCurrent = m_fCrossfadeDurationDefault;
                        // Queuing the same animation (names compared without case) uses zero
                        // fade-in. The restart then takes over exactly as the current one ends.
                        if (HELPGENERIC.StringsAreIdenticalI(cad.Name, m_Current.Name))
                            fPendingFadeIn = 0.0f;  // if the current and next are the same animation, queue up the restart as a seamless fade in.
                    }
                    m_Pending = new AnimationTrackEntry(cad, AffectedBones, fPendingFadeIn, fFadeOutDurationMS, bLooping);
                    break;
                case AnimationTrackState.Queued:
                    break;
                case AnimationTrackState.CrossFading:
                    break;
            }
            return StartAnimationResult.Success;

        }

        public float FadeValue
        {
            get
            {
                switch (m_State)
                {
                    case AnimationTrackState.Queued:
                        // While queued, the fade comes from the pending entry's fade-out rather
                        // than the one playing.
                        return m_Pending.CurrentFadeOut;
                    case AnimationTrackState.Playing:
                        return m_Current.CurrentFade;
                    case AnimationTrackState.CrossFading:
                        // During a crossfade the two fades are summed and capped at 1, so the
                        // track never weighs more than fully on.
                        float fTotalFade = m_Current.CurrentFade + m_Pending.CurrentFade;
                        // clamp
                        fTotalFade = Math.Min(fTotalFade, 1f);
                        return fTotalFade;

                    case AnimationTrackState.Empty:
                    default:
                        return 0.0f;
                }
            }
        }

        public void GetBoneTransformsAndFadeValue(out FullBoneList BoneListOut, out float fFadeValueOut)
        {

            switch (m_State)
            {
                case AnimationTrackState.Queued:
                    BoneListOut = m_Current.GetBoneTransforms();
                    break;
                case AnimationTrackState.Playing:
                    BoneListOut = m_Current.GetBoneTransforms();
                    break;
                case AnimationTrackState.CrossFading:
                    // 0 is back end; 1 is front end
                    float fCrossFadeValue = GetCrossFadeValue();
                    FullBoneList currentAnimationBoneList = m_Current.GetBoneTransforms();
                    FullBoneList pendingAnimationBoneList = m_Pending.GetBoneTransforms();
                    // The blend weight runs from 0 (all current) to 1 (all pending), following
                    // elapsed time over the crossfade duration.
                    BoneListOut = FullBoneList.AnimationBlend(currentAnimationBoneList, pendingAnimationBoneList, FullBoneList.AllBones, fCrossFadeValue);
                    break;
                case AnimationTrackState.Empty:
                    BoneListOut = null;
                    break;
                default:
                    BoneListOut = null;
                    break;
            }

            fFadeValueOut = FadeValue;
        }

        public bool IsAnimating
        {
            get
            {
                switch (m_State)
                {
                    case AnimationTrackState.Empty:
                        return false;
                    case AnimationTrackState.Playing:
                        return true;
                    case AnimationTrackState.Queued:
                        return true;
                    case AnimationTrackState.CrossFading:
                        return true;
                    default:
                        return false;
                }
            }
        }

        private float GetCrossFadeValue()
        {
            // The duration can be 0 when the current animation has no time left; the pending one
            // then takes over at once.
            if (m_fCrossfadeDurationCurrent <= 0.0f)
                return 1f;

            float fCrossFadeValue = (float)(m_CrossfadeElapsed.TotalMilliseconds / m_fCrossfadeDurationCurrent);

            fCrossFadeValue = Math.Min(fCrossFadeValue, 1f);

            return fCrossFadeValue;
        }



        /// <summary>
        /// Updates the active animations in virtual time
        /// </summary>
        /// <param name="tsVirtualElapsedTime"></param>
        public void Update(TimeSpan tsVirtualElapsedTime)
        {
            switch (m_State)
            {
                case AnimationTrackState.Empty:
                    return;
                case AnimationTrackState.Playing:
                    m_Current.Update(tsVirtualElapsedTime);
                    if (!m_Current.IsPlaying)
                    {
                        m_Current = null;
                        m_State = AnimationTrackState.Empty;
                    }
                    break;
                case AnimationTrackState.Queued:
                    m_Current.Update(tsVirtualElapsedTime);
                    // Same-name queues skip crossfading and swap only once the current entry
                    // stops, which gives a seamless loop.
                    if (HELPGENERIC.StringsAreIdenticalI(m_Current.Name, m_Pending.Name))
                    { // when current and next animation are the same, allow a seamless transition between them
                        if (!m_Current.IsPlaying)
                        {
                            m_Current = m_Pending;
                            m_Pending = null;
                            m_State = AnimationTrackState.Playing;
                        }
                    }
                    else if (m_Current.TimeLeft.TotalMilliseconds <= m_fCrossfadeDurationCurrent)
                    {
                        m_State = AnimationTrackState.CrossFading;
                        m_CrossfadeElapsed = TimeSpan.Zero;
                        m_fCrossfadeDurationCurrent = m_Current.TimeLeftMS;  // the crossfade can never be longer than the current animation
                    }
                    break;
                case AnimationTrackState.CrossFading:
                    m_Current.Update(tsVirtualElapsedTime);
                    m_Pending.Update(tsVirtualElapsedTime);
                    m_CrossfadeElapsed = m_CrossfadeElapsed.Add(tsVirtualElapsedTime);
                    // The pending entry becomes current once elapsed time reaches the duration.
                    // Both entries advance by the same virtual time up to then.
                    if (m_CrossfadeElapsed.TotalMilliseconds >= m_fCrossfadeDurationCurrent)
                    {
                        m_Current = m_Pending;
                        m_Pending = null;
                        m_State = AnimationTrackState.Playing;
                    }
                    break;
            }
        }

        [Conditional("DEBUG")]
        private static void WriteLine(int iLogLevel, string sz)
        {
        }
    }
}
