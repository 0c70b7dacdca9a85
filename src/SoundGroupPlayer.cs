#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
#endregion

namespace Plank
{
    public class SoundGroupPlayer
    {
        /// <summary>
        /// Delays are in milliseconds.
        /// </summary>
        public const int MinDelayDefault = 500; // .5 seconds
        public const int MaxDelayDefault = 6000; // 6 seconds
        public const float MinPanDefault = 0.0f;
        /// <summary>
        /// Both defaults are 0, so sounds stay centred until MinPan or MaxPan is changed.
        /// </summary>
        public const float MaxPanDefault = 0.0f;

        #region Members

        private int m_iMinDelay = MinDelayDefault;
        private int m_iMaxDelay = MaxDelayDefault;
        // pan will get picked each time a sound starts
        private int m_iCurrentDelay;
        private float m_fMinPan;
        private float m_fMaxPan;
        private float m_fCurrentPan;

        private float m_fCurrentVolume = GLOBALSETTINGS.fDefaultVolumeSound;

        private readonly SoundCollection m_soundCollectionBase; // sound collection that is playing
        private readonly string m_szSoundGroup;                 // sound group within that collection
        
        private IPlayableSound m_PlayableSound;
        private SoundGroupPlayerState m_State;
        private MoveBase m_DelayTimer;

        // do we loop the sound
        private bool m_bLooping;

        /// <summary>
        /// Invalid marks that no pause is in effect; Unpause restores the saved state and resets
        /// this.
        /// </summary>
        private SoundGroupPlayerState m_StateBeforePausing = SoundGroupPlayerState.Invalid;

        #endregion

        public SoundGroupPlayer(SoundCollection soundCollectionBase, string szSoundGroup)
        {
            m_soundCollectionBase = soundCollectionBase;
            m_szSoundGroup = szSoundGroup;
        }

        #region Control Methods

        /// <summary>
        /// starts playing a random sound in the current sound collection, with a small delay
        /// </summary>
        public void Start(bool bLooping, bool bStartWithDelay)
        {
            // A sound still playing from an earlier Start is let go first.
            Stop();
            // do we play this immediately with a delay ?
            m_bLooping = bLooping;
            // With a delay, the first sound waits a random gap just like the gaps between later
            // sounds.
            if (bStartWithDelay)
            {
                EnterBetweenSoundsState();
                return;
            }
            EnterPlayingState();
        }
        public void Stop()
        {
            // kill the sound that's playing if we getting StopAndDelete
            if (m_PlayableSound != null)
            {
                // StopAndDelete is used so the sound cannot end on its own while the player is
                // Stopped.
                m_PlayableSound.StopAndDelete();
                m_PlayableSound = null;
            }

            // remove these anyway
            m_DelayTimer = null;
            m_iCurrentDelay = 0;
            m_State = SoundGroupPlayerState.Stopped;
        }
        public void Pause()
        {
            // dont play the next sound straightaway
            if (m_State != SoundGroupPlayerState.Paused)
            {
                // Only the first Pause records the state, so a second Pause does not overwrite it
                // with Paused.
                m_StateBeforePausing = m_State;
                if (m_PlayableSound != null)
                {
                    m_PlayableSound.PauseLocal = true;
                }
                m_State = SoundGroupPlayerState.Paused;
            }
        }
        public void Unpause()
        {
            // might get here without having paused first ...
            if (m_State == SoundGroupPlayerState.Paused)
            {
                if (m_PlayableSound != null)
                {
                    m_PlayableSound.PauseLocal = false;
                }
                m_State = m_StateBeforePausing;
                m_StateBeforePausing = SoundGroupPlayerState.Invalid;
            }
        }

        /// <summary>
        /// updates the player state, checking if we're playing and if not starts the delay section
        /// </summary>
        public void Update(GameTime gt)
        {
            // Paused and Stopped do nothing, so the delay timer is frozen while paused.
            switch (m_State)
            {
                case SoundGroupPlayerState.Playing:
                    // are we playing, and have we finished and need to go for the delay before playing next
                    if (m_PlayableSound.State == SoundState.Stopped)
                    {
                        EnterBetweenSoundsState();
                    }
                    break;
                case SoundGroupPlayerState.BetweenSounds:
                    m_DelayTimer.Update(gt);
                    if (m_DelayTimer.IsDone)
                    {
                        EnterPlayingState();
                    }
                    break;
            }
        }

        #endregion

        #region Properties

        public int MinDelay
        {
            get
            {
                return m_iMinDelay;
            }
            set
            {
                // Raising the minimum past the maximum pulls the maximum up with it, so Min never
                // exceeds Max.
                if (value > m_iMaxDelay)
                {
                    m_iMaxDelay = value;
                }
                m_iMinDelay = value;
            }
        }
        public int MaxDelay
        {
            get
            {
                return m_iMaxDelay;
            }
            set
            {
                // Lowering the maximum below the minimum pulls the minimum down with it.
                if (value < m_iMinDelay)
                {
                    m_iMinDelay = value;
                }
                m_iMaxDelay = value;
            }
        }

        #endregion

        #region Sound/Voice Management - pan and volume are only for voice

        public float MinPan
        {
            get
            {
                return m_fMinPan;
            }
            set
            {
                // Same ordering rule as the delays: MinPan is kept no greater than MaxPan.
                if (value > m_fMaxPan)
                {
                    m_fMaxPan = value;
                }
                m_fMinPan = value;
            }
        }
        public float MaxPan
        {
            get
            {
                return m_fMaxPan;
            }
            set
            {
                if (value < m_fMinPan)
                {
                    m_fMinPan = value;
                }
                m_fMaxPan = value;
            }
        }

        public float Volume
        {
            get
            {
                return m_fCurrentVolume;
            }
            set
            {
                m_fCurrentVolume = value;
                // Volume is remembered for later sounds and also applied to the one already
                // playing.
                if (m_PlayableSound != null)
                {
                    m_PlayableSound.VolumeLocal = value;
                }
            }
        }

        #endregion

        #region State Behaviour Methods

        /// <summary>
        /// randomizes sound + pan
        /// </summary>
        private void EnterPlayingState()
        {
            // sets m_fCurrentPan as well ...
            m_fCurrentPan = HELPMATH.GetRandomFloatWithinBounds(m_fMinPan, m_fMaxPan);

            // A new random sound from the group is fetched each time, and pan, volume and looping
            // are set before Play.
            m_PlayableSound = m_soundCollectionBase.GetPlayableSound(m_szSoundGroup);
            m_PlayableSound.Pan = m_fCurrentPan;
            m_PlayableSound.VolumeLocal = m_fCurrentVolume;
            m_PlayableSound.IsLooped = m_bLooping;
            m_PlayableSound.Play();

            // The delay timer is cleared so nothing of the previous gap remains.
            m_DelayTimer = null;
            m_iCurrentDelay = 0;

            m_State = SoundGroupPlayerState.Playing;
        }
        /// <summary>
        /// sets delay to between min + max
        /// </summary>
        private void EnterBetweenSoundsState()
        {
            // time to get rid of our looper
            if (m_PlayableSound != null)
            {
                // The finished sound is released before the gap so only one sound is ever held.
                m_PlayableSound.StopAndDelete();
                m_PlayableSound = null;
            }
            
            // Random.Next excludes the upper bound, so the delay is Min up to Max minus 1 ms;
            // equal Min and Max give exactly Min.
            m_iCurrentDelay = HELPGENERIC.Random.Next(m_iMinDelay, m_iMaxDelay);
            // just use simple timer ...
            m_DelayTimer = new MoveBase(m_iCurrentDelay);
            m_State = SoundGroupPlayerState.BetweenSounds;
        }

        #endregion
    }
}
