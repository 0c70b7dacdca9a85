using System;
using Microsoft.Xna.Framework.Graphics;

namespace Plank
{
    /// <summary>
    /// Normal EventArgs are null. Use this in place of EventArgs to supply data
    /// </summary>
    class OPTIONS : EventArgs
    {
        const bool _bAutoAdvanceDefault = false;
        const bool _bAudioDefault = true;
        /// <summary>
        /// With Classical as the default music, SetDefaults always takes the with-music scene
        /// duration.
        /// </summary>
        const BackgroundMusic _BGMDefault = BackgroundMusic.Classical;

        public bool bAutoAdvance;
        public float fSecondsPerSlide;
        public bool bAudio;
        public BackgroundMusic BGM;

        /// <summary>
        /// ctor
        /// </summary>
        public OPTIONS()
        {
            SetDefaults();
        }

        /// <summary>
        /// Copies field by field so edits to the copy leave the source untouched.
        /// </summary>
        public OPTIONS(OPTIONS other)
        {
            bAutoAdvance = other.bAutoAdvance;
            fSecondsPerSlide = other.fSecondsPerSlide;
            bAudio = other.bAudio;
            BGM = other.BGM;
        }

        /// <summary>
        /// How many seconds per slide is a good default assuming no background music?
        /// </summary>
        public static float DefaultSecondsPerSlide
        {
            get { return GLOBALSETTINGS.fSecondsPerSlideDefault; }
        }
        /// <summary>
        /// How many seconds per slide is a good default assuming there is background music?
        /// </summary>
        public static float DefaultSecondsPerSlideWithMusic
        {
            get { return GLOBALSETTINGS.fSecondsPerSlideDefaultWithMusic; }
        }

        /// <summary>
        /// reset all the values to defaults. 
        /// Depends on background music to choose different defaults for time per slide
        /// </summary>
        public void SetDefaults()
        {
            bAutoAdvance = _bAutoAdvanceDefault;

            BGM = _BGMDefault;

            // Duration depends on BGM, so BGM must be set before this test.
            if (BackgroundMusic.off == BGM)
            {   // no bgm, shorter slide setting
                fSecondsPerSlide = DefaultSecondsPerSlide;
            }
            else
            {   // bgm means different setting
                fSecondsPerSlide = DefaultSecondsPerSlideWithMusic;
            }

            bAudio = _bAudioDefault;
        }

        /// <summary>
        /// Indexed by (int)BackgroundMusic; the comments give the enum value each entry must match.
        /// </summary>
        public static string[] szBackgroundMusicNames = new string[]
        {
            "Off",          // 0
            "Happy",        // 1
            "Classical",    // 2
        };

        /// <summary>
        /// Same order as szBackgroundMusicNames.
        /// </summary>
        public static string[] szBackgroundMusicHelpText = new string[]
        {
            "Awkward silence",          // 0
            "Cheer up!",                // 1
            "Makes you smarter",        // 2
        };

    }
}
