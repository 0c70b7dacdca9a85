/*
 * Holds the program-wide tuning values, display text, content paths and preset settings objects as
 * static members of one class, so each is defined in one place and read by name elsewhere. The
 * const members are compile-time values copied into every use site. The static readonly and plain
 * static members are built once, top to bottom, when the class is first initialized. The preset
 * objects (info-glyph and message-list settings) are built from constants declared above them. The
 * animation section supplies the bone count and fade times that AvatarAnimationManager uses to
 * size its bone lists and time its tracks.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;



namespace Plank
{
    //class of things that must have a unique value that's defined ONLY ONCE
    class GLOBALSETTINGS
    {
        #region Debugging Enumerated Categories
        /// <summary>
        /// Four category names; each one's position in the array gives it an index from 0 to 3.
        /// </summary>
        public static readonly string[] szDebuggingCategories = 
            new string[] { 
                "Generic",
                "HelpState",
                "UISounds",
                "Animation"
            };  
        #endregion

        
        #region Default Helper Value Constants
        //DEFAULT MENU SETTINGS
        public const double fDefaultMenuDelayLR = 250;
        public const int iDefaultAutoRepeatFrequency = 3;
        public const float fDeadZone = .5f;
        public const int iDefaultScrollWindowSize = 10;
        /// <summary>
        /// Held as a whole number; at 60 frames per second one frame lasts about 16.7 ms.
        /// </summary>
        public const int fTargetFramerate = 60;
        public const bool bIsFixedTimeStep = true;
        public const float fDefaultMenuTitleHeight = 12;
        public const float fDefaultMenuEntryHeight = 7;
        public const float fSlideshowMenuEntryHeight = 6;
        public const eFonts FontDefault = eFonts.Pescadero_Bold;
        /// <summary>
        /// Static readonly rather than const, though it holds the same font as FontDefault.
        /// </summary>
        public static readonly eFonts FontMenuTitleDefault = eFonts.Pescadero_Bold;
        public const eFonts FontMenuEntryText = eFonts.Miramonte_Bold;
        public static readonly Color DefaultTextColor = Color.White;
        /// <summary>
        /// Unselected entries use the same white as DefaultTextColor, while selected entries switch
        /// to yellow.
        /// </summary>
        public static readonly Color FontColorMenuEntryUnselected = Color.White;
        public static readonly Color FontColorMenuEntrySelected = Color.Yellow;
        public const float fMenuScaleAddForSelected = .5f;
        public const float fMenuShadowOffsetPercentage = .08f;
        public const float fOptionsMenuEntryHeight = 4.7f;
        public const float fOptionsExtraMenuSpaceFactor = 1.5f;
        public const eFonts FontMenuEntryHelpText = eFonts.Miramonte_Bold;
        public static readonly Color FontMenuEntryHelpTextColor = Color.White;
        public const float fHelpTextHeight = 5;

        //DEFAULT SCREEN TEXT SETTINGS
        public const float fSecondsPerSlideDefault = 3.5f;
        /// <summary>
        /// 1.5 seconds longer than the 3.5 second default above.
        /// </summary>
        public const float fSecondsPerSlideDefaultWithMusic = 5f;

        //DEFAULT LOADING SCREEN PERFORMANCE SETTINGS
        public static readonly Vector2 vLoadingControllerPos = new Vector2(0, -10);
        /// <summary>
        /// These loading-screen offsets share x = 0 and differ only in y.
        /// </summary>
        public static readonly Vector2 vLoadingWarningPos = new Vector2(0, -15);
        public static readonly Vector2 vWarningOffsetFromDiagram = new Vector2(0, 4);
        public static readonly Vector2 vLoadingTextPos = new Vector2(0, 25);
        public static readonly Vector2 vLoadingBarPos = new Vector2(0, 30);
        public const float fLoadingControllerHeight = 50;
        public const float fLoadingWarningHeight = 40;
        public const float fWarningTextHeight = 12;
        public const float fLoadingTextHeight = 5;
        public const float fLoadingBarHeight = 5;
        public const ProgressBarDirection LoadingBarDirection = ProgressBarDirection.Right;
        /// <summary>
        /// The \n escapes split the warning into three display lines.
        /// </summary>
        public const string szWarning = "Warning: Planking upon elevated surfaces\nor near animals can result in bodily harm.\nDo not attempt the following scenes in real life";

        //IntroScreen
        public const int iNumRows = 8;
        public const float fTopAndBottomMargins = 7;
        public const float fSpacing = 3;
        public const float fScrollSpeed = -10;
        public const int iDrawSets = 3;

        //TitleScreen
        public static readonly Vector2 vTitleLogoPosition = new Vector2(0, -26);
        /// <summary>
        /// Must stay declared before vTitleLogoShadowPosition, because static initializers run top
        /// to bottom; the sum there is (0, -26) + (0, 1) = (0, -25).
        /// </summary>
        private static readonly Vector2 vTitleLogoShadowOffset = new Vector2(0f, 1f);
        public static readonly Vector2 vTitleLogoShadowPosition = vTitleLogoPosition + vTitleLogoShadowOffset;
        public const float fStartMenuTitleHeight = 31.43f;
        public const float fTitleLogoHeight = 22;
        /// <summary>
        /// -π/20 radians, which is -9 degrees.
        /// </summary>
        public const float fTitleLogoRotation = -(float)Math.PI / 20;

        //SlideShowScreen
        public const float fSlideShowBarHeight = 3;
        public const float fSlideShowBarIndicatorHeight = 4;
        public const ProgressBarDirection SlideShowBarDirection = ProgressBarDirection.Right;
        public static readonly Vector2 vSlideshowIndicatorRangeScale = new Vector2(.89f, 0);
        public const float fSlideShowHeaderAreaHeight = 6;
        
        //IGPopupScreen
        public const int iMaxTrialFocusDuration = 3;

        //IntroScreen
        public const float fExtraMenuSpaceFactor = 1.5f;
        public const int iDelayBeforeFading = 5000;
        public const int iFadeDuration = 2000;

        //Info Glyphs
        public const float fIGButtonHeightDefault = 5;
        public const float fIGTextHeightDefault = 7.5f;
        public const float fIGButtonTextSpacingDefault = 1;
        public const float fIGExtraLineSpacingDefault = 0;
        public const eFonts IGFontDefault = eFonts.Miramonte_Bold;
        public static readonly Vector2 vIGAddDefault = new Vector2(2, 2);
        /// <summary>
        /// Built once at class initialization from the default constants above; the four corner
        /// presets differ only in anchor and in horizontal and vertical alignment, and each passes
        /// null as its eighth argument.
        /// </summary>
        public static readonly InfoGlyphSettings DefaultIGLowerRight = new InfoGlyphSettings(fIGButtonHeightDefault, 
                                                                                    fIGTextHeightDefault, 
                                                                                    fIGButtonTextSpacingDefault, 
                                                                                    fIGExtraLineSpacingDefault, 
                                                                                    InfoGlyphAnchor.LowerRight, 
                                                                                    eAlignHoriz.Right, 
                                                                                    eAlignVert.Bottom, 
                                                                                    null, 
                                                                                    IGFontDefault);
        public static readonly InfoGlyphSettings DefaultIGLowerLeft = new InfoGlyphSettings(fIGButtonHeightDefault, 
                                                                                   fIGTextHeightDefault, 
                                                                                   fIGButtonTextSpacingDefault, 
                                                                                   fIGExtraLineSpacingDefault, 
                                                                                   InfoGlyphAnchor.LowerLeft, 
                                                                                   eAlignHoriz.Left, 
                                                                                   eAlignVert.Bottom, 
                                                                                   null, 
                                                                                   IGFontDefault);
        public static readonly InfoGlyphSettings DefaultIGUpperRight = new InfoGlyphSettings(fIGButtonHeightDefault, 
                                                                                    fIGTextHeightDefault, 
                                                                                    fIGButtonTextSpacingDefault, 
                                                                                    fIGExtraLineSpacingDefault, 
                                                                                    InfoGlyphAnchor.UpperRight, 
                                                                                    eAlignHoriz.Right, 
                                                                                    eAlignVert.Top, 
                                                                                    null, 
                                                                                    IGFontDefault);
        public static readonly InfoGlyphSettings DefaultIGUpperLeft = new InfoGlyphSettings(fIGButtonHeightDefault, 
                                                                                   fIGTextHeightDefault, 
                                                                                   fIGButtonTextSpacingDefault, 
                                                                                   fIGExtraLineSpacingDefault, 
                                                                                   InfoGlyphAnchor.UpperLeft, 
                                                                                   eAlignHoriz.Left, 
                                                                                   eAlignVert.Top, 
                                                                                   null, 
                                                                                   IGFontDefault);
        /// <summary>
        /// Same lower-right anchoring as DefaultIGLowerRight but scaled down: button height 5 × .75
        /// = 3.75 and text height 7.5 × .7 = 5.25.
        /// </summary>
        public static readonly InfoGlyphSettings DefaultIGCredits = new InfoGlyphSettings(fIGButtonHeightDefault * .75f,
                                                                                 fIGTextHeightDefault * .7f,
                                                                                 fIGButtonTextSpacingDefault,
                                                                                 fIGExtraLineSpacingDefault,
                                                                                 InfoGlyphAnchor.LowerRight,
                                                                                 eAlignHoriz.Right,
                                                                                 eAlignVert.Bottom,
                                                                                 null,
                                                                                 IGFontDefault);
        
        //MessageBoxScreen
        public const eFonts FontMessageBoxScreen = eFonts.Miramonte_Bold;
        /// <summary>
        /// Opening and closing transitions are both 0.2, held as doubles.
        /// </summary>
        public const double fMsgBoxTransitionOnTime = .2;
        public const double fMsgBoxTransitionOffTime = .2;
        
        //MsgList
        public const float fMsgBoxTextItemHeightDefault = 12;
        public const eFonts MsgBoxFont = eFonts.Miramonte_Bold;
        public const string szCannotPurchase = "Player cannot purchase content";
        public const eFonts CannotPurchaseFont = eFonts.Miramonte_Bold;
        public const float fMsgBoxCannotPurchaseHeight = 6f;

        /// <summary>
        /// The \n escapes give a three-line prompt, and szSignedOutDuringSlideshow below is split
        /// the same way.
        /// </summary>
        public const string szNotSignedIn = "You are not signed in.\nWould you like to continue\nwith a random avatar?";
        public const float fMsgBoxNotSignedInHeight = 15f;
        public const eFonts NotSignedInFont = eFonts.Miramonte_Bold;

        public const string szLeavingSlideshow = "Exit to main menu?";
        public const float fMsgBoxLeavingSlideshowHeight = 5f;
        public const eFonts LeavingSlideshowFont = eFonts.Miramonte_Bold;
        
        public const string szLeavingApp = "Exit to Dashboard?";
        public const float fMsgBoxLeavingAppHeight = 5f;
        public const eFonts LeavingAppFont = eFonts.Miramonte_Bold;

        public const string szSignedOutDuringSlideshow = "You signed out\nand abandoned\nyour poor avatar!";

        //BlankScreen/SharedGraphics
        public const float fLogicalScreenHeight = 100f;
        public const float fSafeAreaPercentage = .8f;
        /// <summary>
        /// Verbatim string, so the backslash stays a literal path separator; the texture name
        /// carries no file extension.
        /// </summary>
        public const string szBlankBackgroundTexture = @"Bitmaps\Other\White";

        //LogWriter
        public const int iLogLevel = 2;
        public const int iCategoryLength = 8;
       
        //maingame (for trial mode framerate)
       public const int iFakeTrialModeDelayMS = 120;


        //Grid
        public const int GRID_INDEX_LOGICAL = 0;
        /// <summary>
        /// The two grid indices are distinct values, 0 and 1.
        /// </summary>
        public const int GRID_INDEX_SCREEN = 1;

        /// <summary>
        /// MAX follows the nine real colors, so (int)GridColors.MAX is 9, the length of
        /// ActualGridColors.
        /// </summary>
        public enum GridColors { White, Red, Orange, Yellow, Green, Blue, Purple, Gray, Black, MAX }
        /// <summary>
        /// Entries follow the GridColors order, so a GridColors value cast to int indexes its Color
        /// here; a new color needs an entry in both places, placed before MAX in the enum.
        /// </summary>
        public static readonly Color[] ActualGridColors = new Color[]
            { Color.White, 
              Color.Red , 
              Color.Orange,
              Color.Yellow, 
              Color.Green,
              Color.Blue, 
              Color.Purple, 
              Color.Gray, 
              Color.Black };

        public const float fGridTextSize = 3f;
        public const eFonts GridFont = eFonts.Miramonte_Bold;
        public const eAlignHoriz GridTextJust = eAlignHoriz.Left;

        //ScenesDatabaseLoader
        public const string szPhoneSettingsFile = @"Content\PhoneSettings\PhoneSettings.txt";
        /// <summary>
        /// Relative content paths in verbatim strings, so the backslashes are kept literally.
        /// </summary>
        public const string szXMLScenesDeveloper = @"Content\XML\Scenes.xml";
        public const string szXMLLicenses = @"Content\XML\Licenses.xml";
        public const string szXMLSoundLicenses = @"Content\XML\FreeSounds.xml";

        
        //ExtraCredits
        public static readonly string[] szMainDisclaimer = new string[]{
            "All photos are copyright © of their respective owners.",
            "Photos may have been modified from their original versions",
            "and/or blurred for the purposes of this software application."
        };
        /// <summary>
        /// Each array element is one display line.
        /// </summary>
        public static readonly string[] szExtraCreditsDisclaimers = new string[]{
            "Photo info for a scene is also available by pressing",
            "the start button while viewing that particular scene."
        };
        
        /// <summary>
        /// Unlike the readonly members, these two are plain static fields, so any code can reassign
        /// them at run time.
        /// </summary>
        public static string szLongSubstring = "Pyramid of Kukulcan";
        public static string szSplitPoint = "the Pyramid";

        public static string[] szNoHoldStillMsg = 
            new string[] { "Purchasing the full version lets you",
                            "hold still as long as you want!"};

        /// <summary>
        /// Arguments are positional and matched to MsgListSettings parameters by the trailing
        /// comments; this preset fades in over 1800 ms and out over 1500 ms with centered text.
        /// Like the debug preset below, the field is not readonly.
        /// </summary>
        public static MsgListSettings MsgBuySettings = new MsgListSettings
            (1800, //iMessageTransitionInDurationMS
             1500, //iMessageTransitionOutDurationMS
             new Vector2(0, 6), //vShadowOffset
             0f, //fInterlinePadding, 
             6, //fTextHeight
             eAlignHoriz.Center, //justHoriz, 
             eAlignVert.Center, //justVert, 
             6, //charsPerLine
             eFonts.Miramonte_Bold, //font
             MsgListType.Normal); //type

        /// <summary>
        /// Debug preset: 5000 ms in, 1500 ms out, left and top aligned, 20 characters per line and
        /// type DebugOnly.
        /// </summary>
        public static MsgListSettings MsgDebugSettings = new MsgListSettings
            (5000, //iMessageTransitionInDurationMS
             1500, //iMessageTransitionOutDurationMS
             new Vector2(-50, -40), //vShadowOffset
             0f, //fInterlinePadding
             4, //fTextHeight
             eAlignHoriz.Left, //justHoriz
             eAlignVert.Top, //justVert
             20, //charsPerLine
             eFonts.Miramonte_Bold, //font
             MsgListType.DebugOnly
             ); //type

        
        /// <summary>
        /// The three offsets share x = -25 and step y by 5 (5, 10, 15), which places the counters
        /// one above another.
        /// </summary>
        public static readonly Vector2 vOffsetFromTopRight_FramerateCounter = new Vector2(-25, 5);
        public static readonly Vector2 vOffsetFromTopRight_GCCounter = new Vector2(-25, 10);
        public static readonly Vector2 vOffsetFromTopRight_AudioData = new Vector2(-25, 15);

        /// <summary>
        /// Lists three characters.
        /// </summary>
        public static readonly char[] cCharsWithBrokenKerning = new char[] { 'ä', '©', 'ó' };



        /// <summary>
        /// Read once when GLOBALSETTINGS is first initialized; the readonly field keeps that
        /// reference even if SharedGraphics.m_TriangleUp is reassigned later, and stays null if it
        /// was null at that moment.
        /// </summary>
        public static readonly Microsoft.Xna.Framework.Graphics.Texture2D texMenuUpMarker = SharedGraphics.m_TriangleUp;
        public static readonly Microsoft.Xna.Framework.Graphics.Texture2D texMenuDownMarker = SharedGraphics.m_TriangleDown;

#region LawyerScreen
        /// <summary>
        /// Tab characters separate the lines, and a double tab leaves a gap between paragraphs.
        /// </summary>
        public static readonly string szLawyerPopup = "Sorry to spoil the mood; lawyers made me put this in!\t\t" +
            "Some photos used in this application are licensed under\t" +
            "The Creative Commons Attribution 2.0 Generic License\t" +
            "and their use is subject to that license. More information\t" +
            "about the license is at\t" +
            "http://creativecommons.org/licenses/by/2.0/\t" +
            "Photo/license info for a scene is available by pressing\t" +
            "the start button while viewing that particular scene.\t\t" +
            "All photos in this application are the property and\t" +
            "copyright © of their respective owners. ";
        public const float fLawyerPopupSize = 5;
        public const int iLawyerPopupDuration = 2000;
        public const float fRTScaleToBlur = .1f;
        public const float fBlurInitialDistance = .016f;
        public const int iBlurNumSamples = 10;
        public const float fBlurMult = 1.3f;
        public const float fBuyStringHeight = 5;
        public const string szBuyText = "Purchase app to unlock blurred scenes!";
        public const string szGameName = "Avatar Planking";
        public static readonly Color cBuyText = Color.Red;
#endregion

#region AnimationCinemaStuff
        //instance stuff
        public const int iDefaultSpriteFPS = 60;
        public const float fDefaultVolumeSound = .5f;
        /// <summary>
        /// The default music volume, .25, is half the default sound volume, .5.
        /// </summary>
        public const float fDefaultVolumeMusic = .25f;

        //general
        public const float fCharacterScale = 6.0f;
        //this should be the number of bones in an Avatar;
        //otherwise, things may break when any unassigned bone expects it to be the Identity
        public const int iAssumedBones = 71;
        /// <summary>
        /// Constant false; as a const, any code testing it is fixed at compile time.
        /// </summary>
        public const bool bDrawHitGrids = false;

        //file origins
        public const string szFullAnimationsFile = @"Content\XML\Cinema\Animations.XML";
        public static readonly string szFullAnimationContentRootPath = "Avatars";

        //lighting
        public static readonly Vector3 vcDefaultAvatarAmbColor = new Vector3(.55f, .55f, .55f);
        public static readonly Vector3 vcDefaultAvatarDirColor = new Vector3(.4f, .4f, .4f);
        /// <summary>
        /// Its length is √(.25 + .3749 + .3749) ≈ 0.99995, so the direction is very nearly unit
        /// length.
        /// </summary>
        public static readonly Vector3 vDefaultAvatarLightSource = new Vector3(-.5f, -.6123f, -.6123f);
        /// <summary>
        /// All three components are -20, far outside the 0 to 1 range of the default ambient and
        /// directional colors above.
        /// </summary>
        public static readonly Vector3 vcSuperBlack = new Vector3(-20f, -20f, -20f);

        //general animationmanager/animationtrack stuff
        public const float fDefaultFadeInMS = 0f; // zero, because default animations aren't stored in a database, so they should be starting directly from "sitting flat"
        /// <summary>
        /// AvatarAnimationManager.StartAnimation uses this as the default fade-out; a one-shot clip
        /// shorter than twice this (400 ms) has both fades cut to a quarter of its length.
        /// </summary>
        public const float fDefaultFadeOutMS = 200;
        /// <summary>
        /// Each of the four tracks in AvatarAnimationManager is built with this cross-fade time.
        /// </summary>
        public const float fCrossFadeMS = 200;

        //spring stuff for animation tracks
        public const float fDefaultSpringStrength = 4;
        public const float fDefaultSpringRandomImpulseRange = .005f;
        public const float fDefaultSpringDampening = .5f;
        /// <summary>
        /// Focused springs keep the default strength (4) and dampening (.5) but set the random
        /// impulse range to 0, with the head version at .03.
        /// </summary>
        public const float fFocusedSpringStrength = 4;
        public const float fFocusedSpringRandomImpulseRange = 0f;
        public const float fFocusedSpringDampening = .5f;
        public const float fFocusedHeadSpringRandomImpulseRange = .03f;


        //scene icons
        public static readonly Vector3 vDefaultPosition = new Vector3(0, 0, 20);
        public static readonly Vector3 vDefaultAvatarRotation = new Vector3(-1.5f, .28f, -.64f);
        public const float fDefaultFOV = 45f;


        //AvatarEditor
        public const float fCounterTextStart = 5f;
        public const float fCounterTextHeight = 5f;
        /// <summary>
        /// The editing color range runs from -5 up to 1.
        /// </summary>
        public const float fEditingColorMin = -5;
        public const float fEditingColorMax = 1;

        //AnimationCinemaScreen
        public const int iSquirmStartTime = 500;
        public const int iSquirmMaxTime = 5000;
        public const int iGroanDelay = 500;
        public const int iRumbleMax = 5000;
        public const int iRecoveryDuration = 200;
        public const float fAvatarHeadFactorUp = .3f; //roughly equals 24 degrees
        public const float fAvatarHeadFactorDown = .8f;
        public const int iBlinkDurationMS = 80;
        /// <summary>
        /// The minimum blink gap (200) is below the maximum (5000), and both exceed the 80 ms blink
        /// duration.
        /// </summary>
        public const int iMinTimeBetweenBlinks = 200;
        public const int iMaxTimeBetweenBlinks = 5000;


        public const float fTitleHeight = 5f;
        public const float fAuthorHeight = 5f;
        public const float fLicenseHeight = 5f;
        public const float fURLHeight = 5f;
        public const float fSpacingHeight = 5f;
        public const float fDisclaimerHeight = 5;
        public const float fSoundAuthorHeight = 5;
        public const float fSoundHeight = 5;
        public const float fSoundSpacingHeight = 5f;

        //TextListComponent
        public const float m_fVerticalInset = 9f;
        public const float m_fExtraLineSpacing = .5f;
        public const float m_fHorizInset = 3f;
        public const float fBlankSpaceHeight = 5f;
        public const int iLineSplitThreshhold = 60;
        #endregion
        
        //lighting
        public const eLightingColor DefaultLightingColor = eLightingColor.White;
        public const eLightingStyle DefaultLightingStyle = eLightingStyle.Normal;
        /// <summary>
        /// The default speed (80) and default intensity (60) lie inside the 1 to 100 ranges set by
        /// the min and max constants below.
        /// </summary>
        public const int DefaultLightingSpeed = 80;
        public const int iDefaultLightingIntensity = 60;
        public const int iMinLightingSpeed = 1;
        public const int iMaxLightingSpeed = 100;
        public const int iMinLightingIntensity = 1;
        public const int iMaxLightingIntensity = 100;
        public const bool bDefaultLightingProcessModelsSeparately = true;
        /// <summary>
        /// Three increasing step sizes: .01, .1 and .25.
        /// </summary>
        public const float fSmallAmount = .01f;
        public const float fLargeAmount = .1f;
        public const float fHugeAmount = .25f;

         #endregion
    }
}
