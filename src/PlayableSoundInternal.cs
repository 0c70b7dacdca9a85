/*
 * Wraps one SoundEffect behind a lazily created SoundEffectInstance. Pan, pitch, volume, looping
 * and pause are cached in fields and pushed to the instance whenever it exists, and again each
 * time a new instance is created, so values set before Play still apply. The factory returns the
 * same object through two interfaces, one for callers and one for the managing side. The managing
 * side calls Update, which disposes a stopped instance and moves StateExistence to OkayToDelete
 * for one-shot or deleted sounds, or back to Active for reusable ones.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;


namespace Plank
{
    public class PlayableSoundInternal : IPlayableSound, IPlayableSoundManaged
    {
        private readonly int m_iHandle;
        private readonly string m_szName;
        private readonly SoundEffect m_SoundEffect;
        /// <summary>
        /// When set, the sound becomes deletable in Update as soon as it has stopped after playing.
        /// </summary>
        private readonly bool m_bOneShot;
        private readonly SoundCategory m_soundCategory;

        /// <summary>
        /// Null until Play or a pause setter creates it, and null again after ReleaseResources.
        /// </summary>
        private SoundEffectInstance m_SEInstance;
        private PlayableSoundExistence m_StateExistence;
        private bool m_bMusicIsMuted = false;
        private float m_fPan = 0f;
        private float m_fPitch = 0f;
        private bool m_bIsLooped = false;
        private float m_fVolumeLocal = 1.0f;
        private float m_fVolumeGlobal = 1.0f;
        private bool m_bPauseLocal = false;
        private bool m_bPauseGlobal = false;
        /// <summary>
        /// Set by Stop when an instance exists. The next Play or pause change then discards that
        /// instance and creates a fresh one.
        /// </summary>
        private bool m_bWasManuallyStopped = false;
        /// <summary>
        /// Set by Play and cleared on release; it lets Update tell a finished sound from one that
        /// was never played.
        /// </summary>
        private bool m_bHasStarted = false;

        public static void CreatePlayableSound(SoundEffectMeta soundEffectMeta, int iHandle, bool bOneShot, string szName, out IPlayableSound playableSound, out IPlayableSoundManaged playableSoundForSoundManager)
        {
            // Both out parameters receive this same object.
            PlayableSoundInternal retval = new PlayableSoundInternal(soundEffectMeta, iHandle, bOneShot,szName);
            playableSound = retval;
            playableSoundForSoundManager = retval;
        }

        private PlayableSoundInternal(SoundEffectMeta soundEffectMeta, int iHandle, bool bDeleteOnStopped, string szName)
        {
            this.m_iHandle = iHandle;
            m_SoundEffect = soundEffectMeta.soundEffect;
            m_soundCategory = soundEffectMeta.soundCategory;
            this.m_bOneShot = bDeleteOnStopped;
            this.m_szName = szName;
        }

        /// <summary>
        /// Play after Stop gets a new instance, because the stop flag forces a release first.
        /// </summary>
        public void Play()
        {
            CreateInstanceIfNonexistent();
            m_SEInstance.Play();
            m_bHasStarted = true;
        }

        private void StopInternal()
        {
            if (m_SEInstance != null)
            {
                m_SEInstance.Stop();
                m_bWasManuallyStopped = true;
            }
        }

        public void Stop()
        {
            StopInternal();
        }

        
        public void StopAndDelete()
        {
            StopInternal();
            // Deletion waits for Update, which lets the sound go once its instance, if any, reports
            // Stopped.
            m_StateExistence = PlayableSoundExistence.MarkedForDeletionByUser;
        }

        public float Pan
        {
            get { return m_fPan; }
            set
            { 
                m_fPan = value;
                UpdateRealPan();
            }
        }
        private void UpdateRealPan()
        {
            if (m_SEInstance != null)
            {
                m_SEInstance.Pan = m_fPan;
            }
        }

        public float Pitch
        {
            get { return m_fPitch; }
            set
            {
                m_fPitch = value;
                UpdateRealPitch();
            }
        }
        private void UpdateRealPitch()
        {
            if (m_SEInstance != null)
            {
                m_SEInstance.Pitch = m_fPitch;
            }
        }

        public float VolumeLocal
        {
            get { return this.m_fVolumeLocal; }
            set
            {
                this.m_fVolumeLocal = value;
                UpdateRealVolume();
            }
        }

        public float VolumeGlobal
        {
            get
            {
                return this.m_fVolumeGlobal;
            }
            set
            {
                this.m_fVolumeGlobal = value;
                UpdateRealVolume();
            }
        }

        public bool MusicIsMuted
        {
            set
            {
                if (m_bMusicIsMuted != value)
                {
                    m_bMusicIsMuted = value;
                    UpdateRealVolume();
                }
            }
        }
        /// <summary>
        /// Effective volume is local times global; for example, 0.3 and 0.5 give 0.15. Muting
        /// silences only sounds in the Music category and keeps the stored volumes, so unmuting
        /// restores them.
        /// </summary>
        private void UpdateRealVolume()
        {
            if (m_SEInstance != null)
            {
                float fVolumeToSet;
                if (m_bMusicIsMuted && m_soundCategory == SoundCategory.Music)
                {
                    fVolumeToSet = 0.0f;
                }
                else
                {
                    fVolumeToSet = m_fVolumeLocal * m_fVolumeGlobal;
                }
                m_SEInstance.Volume = fVolumeToSet;
            }
        }

        public bool IsLooped
        {
            get 
            { 
                return this.m_bIsLooped; 
            }
            set
            {
                m_bIsLooped = value;
                UpdateRealIsLooped();
            }
        }

        private void UpdateRealIsLooped()
        {
            if (m_SEInstance != null)
            {
                if (m_SEInstance.IsLooped != m_bIsLooped)
                {
                    m_SEInstance.IsLooped = m_bIsLooped;
                }
            }
        }

        public bool PauseLocal
        {
            get { return this.m_bPauseLocal; }
            set
            {
                // The instance is created first because UpdateRealPause dereferences it.
                CreateInstanceIfNonexistent();
                m_bPauseLocal = value;
                UpdateRealPause();
            }
        }
        public bool PauseGlobal
        {
            get { return this.m_bPauseGlobal; }
            set
            {
                CreateInstanceIfNonexistent();
                m_bPauseGlobal = value;
                UpdateRealPause();
            }
        }
        private void UpdateRealPause()
        {
            if (m_bPauseGlobal || m_bPauseLocal)
            {
                m_SEInstance.Pause();
            }
            else
            {
                // Resumes only from Paused, so clearing both flags does not start a stopped or
                // unplayed instance.
                if (m_SEInstance.State == SoundState.Paused)
                {
                    m_SEInstance.Resume();
                }
            }
        }

        
        /// <summary>
        /// Reports Stopped when no instance exists, including after a release.
        /// </summary>
        public SoundState State 
        { 
            get
            {
                if (m_SEInstance == null)
                {
                    return SoundState.Stopped;
                }
                return m_SEInstance.State;
            }
        
        }

        public bool IsActive
        {
            get
            {
                return !(m_SEInstance == null);
            }
        }

        public PlayableSoundExistence StateExistence
        {
            get { return this.m_StateExistence; }
        }

        public int Handle
        {
            get { return this.m_iHandle; }
        }

        /// <summary>
        /// Once a finished sound is released, a one-shot or user-deleted sound becomes
        /// OkayToDelete. Any other sound returns to Active and can be played again with a new
        /// instance.
        /// </summary>
        public void Update()
        {
            // Runs after Play, when m_bHasStarted guarantees that m_SEInstance is non-null, because
            // ReleaseResources clears both together; or once marked for deletion, with or without
            // an instance.
            if ((m_bHasStarted || m_StateExistence == PlayableSoundExistence.MarkedForDeletionByUser)
                && (m_SEInstance == null || m_SEInstance.State == SoundState.Stopped))
            {
                ReleaseResources(true);

                if (m_bOneShot)
                {
                    m_StateExistence = PlayableSoundExistence.OkayToDelete;
                }
                else if (m_StateExistence == PlayableSoundExistence.MarkedForDeletionByUser)
                {
                    m_StateExistence = PlayableSoundExistence.OkayToDelete;
                }
                else
                {
                    m_StateExistence = PlayableSoundExistence.Active;
                }
            }
        }

        public string Name
        {
            get
            {
                return m_szName;
            }
        }

        /// <summary>
        /// Disposes and drops the instance and clears both play flags, so the next Play starts from
        /// scratch.
        /// </summary>
        private void ReleaseResources(bool bAssertStopped)
        {
            if (m_SEInstance != null)
            {
                m_SEInstance.Dispose();
                m_SEInstance = null;
            }
            m_bHasStarted = false;
            m_bWasManuallyStopped = false;
        }

        private void CreateInstanceIfNonexistent()
        {
            if (m_bWasManuallyStopped)
            {
                //it still exists, but because SoundEffectInstance.State of a released instance stays at "playing"
                // we want to make it reset
                ReleaseResources(false);                    
            }
            // A new instance receives every cached setting, so changes made while no instance
            // existed take effect.
            if (m_SEInstance == null)
            {
                m_SEInstance = m_SoundEffect.CreateInstance();
                UpdateRealVolume();
                UpdateRealPan();
                UpdateRealPitch();
                UpdateRealIsLooped();
            }
        }
    }
}
