using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Content;


namespace Plank
{

    public struct SoundEffectMeta
    {
        public readonly SoundEffect soundEffect;
        public readonly SoundCategory soundCategory;

        public SoundEffectMeta(SoundEffect p_soundEffect, SoundCategory p_soundCategory)
        {
            this.soundEffect = p_soundEffect;
            this.soundCategory = p_soundCategory;
        }
    }
    
    public class SoundCollection : DrawableGameComponent
    {
        private const string szGroupSeparator = "|";
        protected ContentManager m_Content;

        Dictionary<string,SoundEffectMeta>  m_Dictionary = new Dictionary<string, SoundEffectMeta>();
        List<SoundGroup>                    m_SoundGroupList = new List<SoundGroup>();

        Dictionary<int, IPlayableSoundManaged> m_PlayableSounds = new Dictionary<int, IPlayableSoundManaged>();
        int m_iNextHandle = 0;
        bool m_bPauseGlobal = false;

        float m_fVolumeGlobal = 1.0f;

        int m_iActiveSounds = 0;

        SpriteBatch spriteBatch;
        Vector2 m_vPosition;

        bool m_bGameHasControl;
        bool m_bAlwaysMuteMusic;


        //Constructor *****************************************************************
        public SoundCollection(ContentManager Content, Game game)
            : base(game)
        {
            m_vPosition = new Vector2(ScreenMath.RightOfScreen, ScreenMath.TopOfScreen) + GLOBALSETTINGS.vOffsetFromTopRight_AudioData;
            spriteBatch = new SpriteBatch(game.GraphicsDevice);
            
            m_Content = Content;
            m_bGameHasControl = true;
            UpdateSoundsMuteBasedOnMediaPlayer();
        }


        //Public methods***************************************************************
        private void PlayOncePrivate(string szFriendlyName, float p_fVolume)
        {
            SoundEffectMeta         soundEffectMeta = SoundEffectMetaFromFriendlyName(szFriendlyName);
            CreatePlayableSound_Oneshot(soundEffectMeta, szFriendlyName, p_fVolume);
        }


        public void PlayOnce(string szGroupName, float? p_fVolume)
        {
            string szFriendlyName = "";
            float fVolume = 0;
            FriendlyNameAndDefaultVolumeFromGroup(szGroupName, out szFriendlyName, out fVolume);

            if(p_fVolume.HasValue == true)
            {
                fVolume = p_fVolume.Value;
            }
            PlayOncePrivate(szFriendlyName, fVolume);
        }


        public void PlayOnce(string szGroupName)
        {
            PlayOnce(szGroupName, null);
        }




        private IPlayableSound GetPlayableSoundPrivate(string szFriendlyName, float fVolume)
        {
            SoundEffectMeta soundEffectMeta = SoundEffectMetaFromFriendlyName(szFriendlyName);
            return CreatePlayableSound_Instance(soundEffectMeta, szFriendlyName, fVolume);
        }


        public IPlayableSound GetPlayableSound(string szGroupName)
        {
            string szFriendlyName = "";
            float fVolume = 0;
            FriendlyNameAndDefaultVolumeFromGroup(szGroupName, out szFriendlyName, out fVolume);

            return GetPlayableSoundPrivate(szFriendlyName, fVolume);
        }


        public void SetPlayType(string szGroupName, SoundGroupPlayType playType)
        {
            SoundGroup soundGroup = FindSoundGroup(szGroupName);

            soundGroup.SetPlayType(playType);
        }

        public void SetDefaultVolume(string szGroupName, float fVolume)
        {
            SoundGroup soundGroup = FindSoundGroup(szGroupName);

            soundGroup.DefaultVolume = fVolume;
        }

        public float VolumeGlobal
        {
            get { return m_fVolumeGlobal; }
            set
            {
                foreach (IPlayableSoundManaged soundIter in m_PlayableSounds.Values)
                {
                    soundIter.VolumeGlobal = value;
                }
                m_fVolumeGlobal = value;
            }
        }

        public bool PauseGlobal
        {
            get { return m_bPauseGlobal; }
            set
            {
                foreach (IPlayableSoundManaged soundIter in m_PlayableSounds.Values)
                {
                    soundIter.PauseGlobal = value;
                }
                m_bPauseGlobal = value;
            }
        }


        public bool AlwaysMuteMusic
        {
            set
            {
                m_bAlwaysMuteMusic = value;
                UpdateSoundsMuteBasedOnMediaPlayer();
            }
        }


        private void UpdateSoundsMuteBasedOnMediaPlayer()
        {
            /*
             * According to XNA 3.1 documentation:
             * Gets a Boolean indicating whether the game is set up to use volume control, 
             * and whether the user has played their own music in the background. 
             * If this property returns false, you should mute the sound from your effects 
             * and your background soundtrack (if any). 
             * The GameHasControl property is based on the GamerProfile.IsSilent property 
             * of the currently playing "owner" of the game session. 
             * Do not use GameHasControl when no gamer is signed in; 
             * it will incorrectly return true always.
             */

            bool bGameHasControl = MediaPlayer.GameHasControl;
            
            if (m_bAlwaysMuteMusic == true)
            {
                foreach (IPlayableSoundManaged soundIter in m_PlayableSounds.Values)
                {
                    soundIter.MusicIsMuted = true;
                }
                // Forgets the control state, so the first update once unmuted applies it again.
                m_bGameHasControl = !bGameHasControl;
            }
            else
            if (bGameHasControl != m_bGameHasControl)
            {
                foreach (IPlayableSoundManaged soundIter in m_PlayableSounds.Values)
                {
                    soundIter.MusicIsMuted = (bGameHasControl == false);
                }
                m_bGameHasControl = bGameHasControl;
            }
        }


        public int ActiveSounds { get { return m_iActiveSounds; } }
        public int TotalSounds { get { return m_PlayableSounds.Count; } }


        private void AddPrivate(string szFriendlyName, string szContentName, SoundCategory soundCategory)
        {
            string szFriendlyName_ToLower = szFriendlyName.Replace(' ', '_').ToLower();
            string szContentName_Proper = szContentName.Replace(' ', '_');

            if (m_Dictionary.ContainsKey(szFriendlyName_ToLower) == false)
            {

                SoundEffect soundEffect = m_Content.Load<SoundEffect>(@szContentName_Proper);
                soundEffect.Name = szFriendlyName;
                m_Dictionary.Add(szFriendlyName_ToLower, new SoundEffectMeta(soundEffect, soundCategory));
            }
        }


        public void Add(string szGroupName, string szContentName, SoundCategory soundCategory)
        {
            SoundGroup soundGroup = FindSoundGroup(szGroupName);
            if (soundGroup == null)
            {
                soundGroup = new SoundGroup(szGroupName);
                m_SoundGroupList.Add(soundGroup);
            }

            string szFriendlyName = FriendlyNameFromGroupAndContentName(szGroupName, szContentName);
            
            soundGroup.Add(szFriendlyName);

            AddPrivate(szFriendlyName, szContentName, soundCategory);
        }

        public void Add(string szGroupName, string szContentName)
        {
            Add(szGroupName, szContentName, SoundCategory.SoundEffect);
        }


        public void Add(string szGroupName, string szContentName, float fDefaultVolume)
        {
            Add(szGroupName, szContentName, SoundCategory.SoundEffect);
            SetDefaultVolume(szGroupName, fDefaultVolume);
        }




        public void AddMultiple(string szGroupName, string szContentNameBase, int iFirst, int iLast, SoundGroupPlayType soundGroupPlayType, SoundCategory soundCategory)
        {
            for (int i = iFirst; i <= iLast; i++)
            {
                string szContentName = szContentNameBase + i.ToString("D2");
                Add(szGroupName, szContentName, soundCategory);
            }
            SetPlayType(szGroupName, soundGroupPlayType);         
        }

        public void AddMultiple(string szGroupName, string szContentNameBase, int iFirst, int iLast, SoundCategory soundCategory)
        {
            AddMultiple(szGroupName, szContentNameBase, iFirst, iLast, SoundGroupPlayType.Shuffle, soundCategory);
        }


        public void AddMultiple(string szGroupName, string szContentNameBase, int iFirst, int iLast, SoundGroupPlayType soundGroupPlayType)
        {
            AddMultiple(szGroupName, szContentNameBase, iFirst, iLast, SoundCategory.SoundEffect);
            SetPlayType(szGroupName, soundGroupPlayType); 
        }


        public void AddMultiple(string szGroupName, string szContentNameBase, int iFirst, int iLast)
        {
            AddMultiple(szGroupName, szContentNameBase, iFirst, iLast, SoundGroupPlayType.Shuffle);
        }



        public override void Update(GameTime gameTime)
        {
            m_RemovalList.Clear();
            base.Update(gameTime);

            UpdateSoundsMuteBasedOnMediaPlayer();
            
            int iActiveSounds = 0;
            foreach (IPlayableSoundManaged soundIter in m_PlayableSounds.Values)
            {
                soundIter.Update();

                if (soundIter.IsActive == true)
                {
                    iActiveSounds++;
                }
                if(soundIter.StateExistence == PlayableSoundExistence.OkayToDelete)
                {
                    m_RemovalList.Add(soundIter.Handle);
                }
            }

            foreach (int iHandle in m_RemovalList)
            {
                m_PlayableSounds.Remove(iHandle);
            }
            
            m_iActiveSounds = iActiveSounds;
        }


        public override void Draw(GameTime gameTime)
        {
        }


        //Helper methods**************************************************************

        private SoundGroup FindSoundGroup(string szGroupName)
        {
            foreach (SoundGroup soundGroupIter in m_SoundGroupList)
            {
                if (HELPGENERIC.StringsAreIdenticalI(soundGroupIter.Name, szGroupName) == true)
                {
                    return soundGroupIter;
                }
            }

            return null;
        }






        //for easier cross-referencing with FriendlyName, abbreviate the filenames
        private string FriendlyNameFromGroupAndContentName(string szGroupName, string szContentName)
        {
            return szGroupName + szGroupSeparator + HELPGENERIC.FileNameFromFullPath(szContentName);
        }



        private void FriendlyNameAndDefaultVolumeFromGroup(string szGroupName, out string szName, out float fVolume)
        {
            SoundGroup soundGroup = FindSoundGroup(szGroupName);
            
            szName = soundGroup.GetNextFriendlyName();
            fVolume = soundGroup.DefaultVolume;
        }


        List<int> m_RemovalList = new List<int>();



        static private float PitchFromTimingFactor()
        {
            float fPitch = (float)Math.Log(GLOBALOBJECTS.TestParams.m_fTimingFactor, 2.0);
#if WINDOWS_PHONE
            return fPitch;
#else
            return MathHelper.Clamp(fPitch, -1.0f, 1.0f);
#endif
        }


        private SoundEffectMeta SoundEffectMetaFromFriendlyName(string szFriendlyName)
        {
            SoundEffectMeta soundEffectMeta;

            string szFriendlyName_ToLower = szFriendlyName.Replace(' ', '_').ToLower();
            m_Dictionary.TryGetValue(szFriendlyName_ToLower, out soundEffectMeta);

            return soundEffectMeta;
        }


        private void CreatePlayableSound_Oneshot(SoundEffectMeta soundEffectMeta,  string szName, float p_fVolume)
        {
            IPlayableSound playableSound = CreatePlayableSound(soundEffectMeta, 
                bDisposeWhenStopped: true,
                szName: szName);

            playableSound.VolumeLocal = p_fVolume;

            playableSound.Play();
        }


        private IPlayableSound CreatePlayableSound_Instance(SoundEffectMeta soundEffectMeta, string szName, float p_fVolume)
        {
            IPlayableSound playableSound = CreatePlayableSound(soundEffectMeta,
                bDisposeWhenStopped: false,
                szName: szName);
            
            playableSound.VolumeLocal = p_fVolume;
            
            return playableSound;
        }

        private IPlayableSound CreatePlayableSound(SoundEffectMeta soundEffectMeta, bool bDisposeWhenStopped, string szName)
        {
            IPlayableSound playableSound;
            IPlayableSoundManaged playableSoundManaged;

            PlayableSoundInternal.CreatePlayableSound(
                soundEffectMeta: soundEffectMeta,
                iHandle: m_iNextHandle,
                bOneShot: bDisposeWhenStopped,
                szName: szName,
                playableSound: out playableSound,
                playableSoundForSoundManager: out playableSoundManaged
                );
            
            playableSoundManaged.VolumeGlobal = m_fVolumeGlobal;
            if(m_bAlwaysMuteMusic == true)
            {
                playableSoundManaged.MusicIsMuted = true;
            }
            else
            {
                playableSoundManaged.MusicIsMuted = (m_bGameHasControl == false);
            }
            m_PlayableSounds.Add(m_iNextHandle, playableSoundManaged);

            playableSound.Pitch = PitchFromTimingFactor();

            m_iNextHandle++;

            return playableSound;
        }


        [System.Diagnostics.ConditionalAttribute("DEBUG")]
        private void WriteLine(int iLogLevel, string szString)
        {
        }
    }
}
