/*
 * Runs a slideshow screen that shows one scene at a time from an array of scene descriptors, with
 * the player's avatar placed in each scene, over a menu of slideshow actions. SlideShowState
 * decides which slide is current. Update advances it, and CheckForUpdatedScene rebuilds the
 * ActiveScene whenever that slide index differs from m_iSceneIndex, then moves the progress bar
 * and sets the music volume for the new scene. Playback settings live in m_Options and reach the
 * slideshow state and the music through UpdateSlideShowWithOptions, which the constructor calls
 * and which also runs when the options and music screens call back. Trial mode blurs scenes not
 * marked available in trial, limits how long X can be held, and adds a Purchase entry. Leaving
 * always goes through a yes/no message box before LeaveScreen tears the scene and music down.
 */
#region Using Statements
using System;
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace Plank
{
    /// <summary>
    /// Menu screen that owns the current ActiveScene, the slideshow timing state, the background
    /// music instance and the per-player options. Input, Update and Draw all act on whichever
    /// ActiveScene is current, and that object is replaced each time the slide changes.
    /// </summary>
    internal class SlideShow : MenuScreen
    {
        /// <summary>
        /// Fade-in length in milliseconds; the constructor turns it into TransitionOnTime.
        /// </summary>
        private const int iDefaultFadeInTime = 500;

        TrialModeTracker m_TrialModeTracker;
        SceneDescriptor[] m_SceneDescriptors;
        /// <summary>
        /// Indexed by the same scene index as m_SceneDescriptors: pressing Start reads
        /// m_LicenseDescriptorArrayInOrder[m_iSceneIndex], so this array needs at least as many
        /// entries as there are scenes.
        /// </summary>
        private readonly LicenseDescriptor[] m_LicenseDescriptorArrayInOrder;
        /// <summary>
        /// Set when X is first pressed and cleared by StopFocus. While it is true, the small and
        /// large light-editing handlers step all three vector components at once instead of only
        /// the tagged one.
        /// </summary>
        private bool m_bAffectAllVectorElements = false;


        #region Menu Entries
        MenuEntry mePurchase;
        MenuEntry meSlideshowPlayPause;



        #endregion
        /// <summary>
        /// Index of the scene m_ActiveScene was built from. It starts at 0, and each active Update
        /// compares it with m_SlideShowState.CurrentSlide to detect a slide change.
        /// </summary>
        int m_iSceneIndex;
        AvatarFrame m_AvatarFrame;
        ActiveScene m_ActiveScene;

        MenuVisibilityState m_LastMenuVisibilityState;

        PlayerIndex m_PlayerIndex;
        SlideShowState m_SlideShowState;

        /// <summary>
        /// Replaced wholesale when the options screen returns. The music screen changes only its
        /// BGM field.
        /// </summary>
        OPTIONS m_Options = new OPTIONS();
        IPlayableSound m_BackgroundMusic;

        GuideWatcher m_GuideWatcher;

        public event EventHandler<MenuActionEventArgs<NO_TAG>> ExitHandler;

        /// <summary>
        /// Non-null only in trial mode while X is held. Update ticks it, and once IsDone reports
        /// true HandleInputSummary shows a message and calls StopFocus, which nulls it again so the
        /// message appears once per press.
        /// </summary>
        MoveBase m_TrialFocusTimer = null;

        /// <summary>
        /// True unless the avatar's display name equals HELPGENERIC.NotSignedInString. Update
        /// watches for sign-out only while it is true, and clears it after reacting so the sign-out
        /// message box is added once.
        /// </summary>
        bool m_bIsSignedInPlayer;

        static string[] szRGB = { "Red", "Green", "Blue" };
        static string[] szXYZ = { "X", "Y", "Z" };

        static float fMenuEntryHeight = GLOBALSETTINGS.fSlideshowMenuEntryHeight;

        /// <summary>
        /// Top-left anchor of the progress bar. DrawBuyText also uses it, shifted down by 3, so the
        /// buy text lines up with the bar.
        /// </summary>
        readonly Vector2 m_vSlideShowBar;
        ProgressBar m_ProgressBar;

        #region Initialization

        /// <summary>
        /// The order matters here. The first scene is built before the menu, the play/pause entry
        /// must exist before SetMenuEntryText runs, and UpdateSlideShowWithOptions(true) runs last
        /// so the slideshow timing and music follow the default options.
        /// </summary>
        public SlideShow( PlayerIndex playerIndex, AVATARTOADD avatarToAdd, SceneDescriptor[] sceneDescriptors, LicenseDescriptor[] licenseDescriptorArrayInOrder, INFOGLYPHS[] glyphs )
            : base( "", 6.0f, fMenuEntryHeight, eAlignHoriz.Left, MenuVerticalAlignment.Center, glyphs )
        {
            // TimeSpan(days, hours, minutes, seconds, milliseconds) with 500 in the last slot
            // gives a 0.5 second fade-in.
            TransitionOnTime = new TimeSpan(0, 0, 0, 0, SlideShow.iDefaultFadeInTime );
            m_TrialModeTracker = new TrialModeTracker();

            m_SceneDescriptors = sceneDescriptors;
            m_LicenseDescriptorArrayInOrder = licenseDescriptorArrayInOrder;
            m_PlayerIndex = playerIndex;
            m_bIsSignedInPlayer = (avatarToAdd.szDisplayName == HELPGENERIC.NotSignedInString) ? false : true;

            m_AvatarFrame = new AvatarFrame(avatarToAdd);

            // m_iSceneIndex is still 0 here, so the first descriptor is shown. An empty
            // sceneDescriptors array would make this index out of range.
            m_ActiveScene = new ActiveScene( m_SceneDescriptors[m_iSceneIndex], m_AvatarFrame, m_PlayerIndex );
            m_ActiveScene.ResetExpression();

            // Create a image slideshow for a collection of resource image names.
            m_SlideShowState = new SlideShowState(m_SceneDescriptors.Length);
            // Looping is set and the slideshow's own transitions are turned off. Scene changes are
            // picked up each frame by CheckForUpdatedScene comparing CurrentSlide with
            // m_iSceneIndex.
            m_SlideShowState.Looping = true;
            m_SlideShowState.TransitionsEnabled = false;
            // Start the slideshow.
            m_SlideShowState.Start(0);

            #region Create menu entries
            // The label given here is overwritten by SetMenuEntryText further down, before the
            // first draw, so it always reads "Play Slideshow" or "Pause Slideshow" to match
            // bAutoAdvance.
            meSlideshowPlayPause =
                    CreateMenuEntry( "ERROR!", "Play or pause the slideshow",
                                                        new EventHandler<MenuActionEventArgs<NO_TAG>>(meSlideshowPlayPauseSelected));


            CreateMenuEntry("Choose Music", "Groove it up or sit in awkward silence",
                                                        new EventHandler<MenuActionEventArgs<NO_TAG>>(meMusicSelected));


            CreateMenuEntry("Options", "Adjust anything you want, man",
                                                        new EventHandler<MenuActionEventArgs<NO_TAG>>(meOptionsSelected));

            
            CreateMenuEntry("Help", "Ye olde controller diagram",
                                                        new EventHandler<MenuActionEventArgs<NO_TAG>>(meHelpSelected));


            // The Purchase entry exists only when the screen is built in trial mode; otherwise
            // mePurchase stays null. GuideExitHandler removes it again if trial mode ends while
            // the screen is open.
            if (m_TrialModeTracker.IsTrialMode)
            {
                mePurchase = CreateMenuEntry("Purchase", "Hook it up!",
                                                        new EventHandler<MenuActionEventArgs<NO_TAG>>(mePurchaseSelected));
            }

            CreateMenuEntry("Main Menu", "Let another player plank",
                                                        new EventHandler<MenuActionEventArgs<NO_TAG>>(meMainMenuSelected));

            #endregion
            // The menu starts visible with auto fade-out on. Pressing Y in HandleInputSummary sets
            // the visibility to Invisible.
            m_MenuVisibilityState.SetState(MenuVisibilityState.Visible);
            AutoFadeOut = true;

            m_LastMenuVisibilityState = m_MenuVisibilityState.GetState();

            SetMenuEntryText();

            // Each of these buttons is acted on directly by HandleInputSummary (slide stepping,
            // exit, help, license, expressions), and they are registered here so the base menu
            // screen leaves them alone.
            AddIgnoredButton(Buttons.LeftShoulder);
            AddIgnoredButton(Buttons.RightShoulder);
            AddIgnoredButton(Buttons.LeftTrigger);
            AddIgnoredButton(Buttons.RightTrigger);
            AddIgnoredButton(Buttons.B);
            AddIgnoredButton(Buttons.Back);
            AddIgnoredButton(Buttons.Start);
            AddIgnoredButton(Buttons.RightStick);
            AddIgnoredButton(Buttons.LeftStick);

            // The bar has no fill texture, only a background and a knob. It sits 1.5 below the top
            // of the safe area and points right, and its progress starts at 0 to match scene 0.
            m_ProgressBar = new ProgressBar(SharedGraphics.m_ProgressBarBG, null, SharedGraphics.m_ProgressKnob);
            m_vSlideShowBar = new Vector2(0, ScreenMath.TopOfSafeArea + 1.5f);
            m_ProgressBar.SetBGPosAndHeight(m_vSlideShowBar, GLOBALSETTINGS.fSlideShowBarHeight);
            m_ProgressBar.SetIndicatorHeight(GLOBALSETTINGS.fSlideShowBarIndicatorHeight);
            m_ProgressBar.Direction = ProgressBarDirection.Right;
            m_ProgressBar.IndicatorRangeScale = GLOBALSETTINGS.vSlideshowIndicatorRangeScale;
            m_ProgressBar.CurrentProgress = 0;

            SetMUB(SharedMUBs.MUBSlideshowLeft);

            // Passing true makes the music match the default BGM choice right away.
            UpdateSlideShowWithOptions( true );

            // Exit is confirmed on a separate screen, so don't respawn the menu on return
            ShowMenuOnRegainingFocus = false;
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Shows the action the entry will perform: "Pause Slideshow" while auto-advance is on,
        /// "Play Slideshow" while it is off. Every handler that touches bAutoAdvance or m_Options
        /// calls this afterwards.
        /// </summary>
        private void SetMenuEntryText()
        {
            meSlideshowPlayPause.Text = (m_Options.bAutoAdvance ? "Pause" : "Play") + " Slideshow";
        }


        #region Light Handlers

        /// <summary>
        /// Each light handler reads the sending MenuEntry's Tag as the vector component index (0 to
        /// 2), so the sender must be a MenuEntry whose Tag holds an int or the cast throws. The
        /// change is made on m_ActiveScene's field through ref, with the bounds passed to
        /// HELPMATH.UpdateVector3.
        /// </summary>
        void meAmbColorSmallIncrease(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            int iSelected = (int)(sender as MenuEntry).Tag;
            if (m_bAffectAllVectorElements)
            {
                // While X is held, all three components get the same step, for example brightening
                // R, G and B together.
                for (int i = 0; i < 3; i++)
                {
                    HELPMATH.UpdateVector3(ref m_ActiveScene.vcAmbLight, i, GLOBALSETTINGS.fSmallAmount, GLOBALSETTINGS.fEditingColorMin, GLOBALSETTINGS.fEditingColorMax);
                }
            }
            else
            {
                HELPMATH.UpdateVector3(ref m_ActiveScene.vcAmbLight, iSelected, GLOBALSETTINGS.fSmallAmount, GLOBALSETTINGS.fEditingColorMin, GLOBALSETTINGS.fEditingColorMax);
            }
            SetMenuEntryText();
        }

        void meAmbColorSmallDecrease(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            int iSelected = (int)(sender as MenuEntry).Tag;
            if (m_bAffectAllVectorElements)
            {
                for (int i = 0; i < 3; i++)
                {
                    HELPMATH.UpdateVector3(ref m_ActiveScene.vcAmbLight, i, -GLOBALSETTINGS.fSmallAmount, GLOBALSETTINGS.fEditingColorMin, GLOBALSETTINGS.fEditingColorMax);
                }
            }
            else
            {
                HELPMATH.UpdateVector3(ref m_ActiveScene.vcAmbLight, iSelected, -GLOBALSETTINGS.fSmallAmount, GLOBALSETTINGS.fEditingColorMin, GLOBALSETTINGS.fEditingColorMax);
            }
            SetMenuEntryText();
        }

        /// <summary>
        /// This variant passes fixed bounds of 0 and 1, where the other ambient handlers pass
        /// GLOBALSETTINGS.fEditingColorMin and fEditingColorMax.
        /// </summary>
        void meAmbColorLargeIncrease(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            int iSelected = (int)(sender as MenuEntry).Tag;
            if (m_bAffectAllVectorElements)
            {
                for (int i = 0; i < 3; i++)
                {
                    HELPMATH.UpdateVector3(ref m_ActiveScene.vcAmbLight, i, GLOBALSETTINGS.fLargeAmount, 0.0f, 1.0f);
                }
            }
            else
            {
                HELPMATH.UpdateVector3(ref m_ActiveScene.vcAmbLight, iSelected, GLOBALSETTINGS.fLargeAmount, 0.0f, 1.0f);
            }
            SetMenuEntryText();
        }

        void meAmbColorLargeDecrease(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            int iSelected = (int)(sender as MenuEntry).Tag;
            if (m_bAffectAllVectorElements)
            {
                for (int i = 0; i < 3; i++)
                {
                    HELPMATH.UpdateVector3(ref m_ActiveScene.vcAmbLight, i, -GLOBALSETTINGS.fLargeAmount, GLOBALSETTINGS.fEditingColorMin, GLOBALSETTINGS.fEditingColorMax);
                }
            }
            else
            {
                HELPMATH.UpdateVector3(ref m_ActiveScene.vcAmbLight, iSelected, -GLOBALSETTINGS.fLargeAmount, GLOBALSETTINGS.fEditingColorMin, GLOBALSETTINGS.fEditingColorMax);
            }
            SetMenuEntryText();
        }

        /// <summary>
        /// The huge steps ignore m_bAffectAllVectorElements and always change only the tagged
        /// component.
        /// </summary>
        void meAmbColorHugeIncrease(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            int iSelected = (int)(sender as MenuEntry).Tag;
            HELPMATH.UpdateVector3(ref m_ActiveScene.vcAmbLight, iSelected, GLOBALSETTINGS.fHugeAmount, GLOBALSETTINGS.fEditingColorMin, GLOBALSETTINGS.fEditingColorMax);
            SetMenuEntryText();
        }

        void meAmbColorHugeDecrease(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            int iSelected = (int)(sender as MenuEntry).Tag;
            HELPMATH.UpdateVector3(ref m_ActiveScene.vcAmbLight, iSelected, -GLOBALSETTINGS.fHugeAmount, GLOBALSETTINGS.fEditingColorMin, GLOBALSETTINGS.fEditingColorMax);
            SetMenuEntryText();
        }

        void meDirColorSmallIncrease(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            int iSelected = (int)(sender as MenuEntry).Tag;
            if (m_bAffectAllVectorElements)
            {
                for (int i = 0; i < 3; i++)
                {
                    HELPMATH.UpdateVector3(ref m_ActiveScene.vcDirLight, i, GLOBALSETTINGS.fSmallAmount, GLOBALSETTINGS.fEditingColorMin, GLOBALSETTINGS.fEditingColorMax);
                }
            }
            else
            {
                HELPMATH.UpdateVector3(ref m_ActiveScene.vcDirLight, iSelected, GLOBALSETTINGS.fSmallAmount, GLOBALSETTINGS.fEditingColorMin, GLOBALSETTINGS.fEditingColorMax);
            }
            SetMenuEntryText();
        }

        void meDirColorSmallDecrease(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            int iSelected = (int)(sender as MenuEntry).Tag;
            if (m_bAffectAllVectorElements)
            {
                for (int i = 0; i < 3; i++)
                {
                    HELPMATH.UpdateVector3(ref m_ActiveScene.vcDirLight, i, -GLOBALSETTINGS.fSmallAmount, GLOBALSETTINGS.fEditingColorMin, GLOBALSETTINGS.fEditingColorMax);
                }
            }
            else
            {
                HELPMATH.UpdateVector3(ref m_ActiveScene.vcDirLight, iSelected, -GLOBALSETTINGS.fSmallAmount, GLOBALSETTINGS.fEditingColorMin, GLOBALSETTINGS.fEditingColorMax);
            }
            SetMenuEntryText();
        }

        /// <summary>
        /// The large and huge directional-colour steps change only the tagged component, even while
        /// X is held.
        /// </summary>
        void meDirColorLargeIncrease(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            int iSelected = (int)(sender as MenuEntry).Tag;
            HELPMATH.UpdateVector3(ref m_ActiveScene.vcDirLight, iSelected, GLOBALSETTINGS.fLargeAmount, GLOBALSETTINGS.fEditingColorMin, GLOBALSETTINGS.fEditingColorMax);
            SetMenuEntryText();
        }

        void meDirColorLargeDecrease(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            int iSelected = (int)(sender as MenuEntry).Tag;
            HELPMATH.UpdateVector3(ref m_ActiveScene.vcDirLight, iSelected, -GLOBALSETTINGS.fLargeAmount, GLOBALSETTINGS.fEditingColorMin, GLOBALSETTINGS.fEditingColorMax);
            SetMenuEntryText();
        }

        void meDirColorHugeIncrease(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            int iSelected = (int)(sender as MenuEntry).Tag;
            HELPMATH.UpdateVector3(ref m_ActiveScene.vcDirLight, iSelected, GLOBALSETTINGS.fHugeAmount, GLOBALSETTINGS.fEditingColorMin, GLOBALSETTINGS.fEditingColorMax);
            SetMenuEntryText();
        }

        void meDirColorHugeDecrease(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            int iSelected = (int)(sender as MenuEntry).Tag;
            HELPMATH.UpdateVector3(ref m_ActiveScene.vcDirLight, iSelected, -GLOBALSETTINGS.fHugeAmount, GLOBALSETTINGS.fEditingColorMin, GLOBALSETTINGS.fEditingColorMax);
            SetMenuEntryText();
        }

        /// <summary>
        /// The light-source direction components are stepped within -1 to 1. Only the small steps
        /// honour m_bAffectAllVectorElements.
        /// </summary>
        void meDirLightSourceSmallIncrease(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            int iSelected = (int)(sender as MenuEntry).Tag;           
            if (m_bAffectAllVectorElements)
            {
                for (int i = 0; i < 3; i++)
                {
                    HELPMATH.UpdateVector3(ref m_ActiveScene.vDirLightSource, i, GLOBALSETTINGS.fSmallAmount, -1.0f, 1.0f);
                }
            }
            else
            {
                HELPMATH.UpdateVector3(ref m_ActiveScene.vDirLightSource, iSelected, GLOBALSETTINGS.fSmallAmount, -1.0f, 1.0f);
            }
            
            SetMenuEntryText();
        }

        void meDirLightSourceSmallDecrease(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            int iSelected = (int)(sender as MenuEntry).Tag;
            if (m_bAffectAllVectorElements)
            {
                for (int i = 0; i < 3; i++)
                {
                    HELPMATH.UpdateVector3(ref m_ActiveScene.vDirLightSource, i, -GLOBALSETTINGS.fSmallAmount, -1.0f, 1.0f);
                }
            }
            else
            {
                HELPMATH.UpdateVector3(ref m_ActiveScene.vDirLightSource, iSelected, -GLOBALSETTINGS.fSmallAmount, -1.0f, 1.0f);
            }
            SetMenuEntryText();
        }

        void meDirLightSourceLargeIncrease(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            int iSelected = (int)(sender as MenuEntry).Tag;
            HELPMATH.UpdateVector3(ref m_ActiveScene.vDirLightSource, iSelected, GLOBALSETTINGS.fLargeAmount, -1.0f, 1.0f);
            SetMenuEntryText();
        }

        void meDirLightSourceLargeDecrease(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            int iSelected = (int)(sender as MenuEntry).Tag;
            HELPMATH.UpdateVector3(ref m_ActiveScene.vDirLightSource, iSelected, -GLOBALSETTINGS.fLargeAmount, -1.0f, 1.0f);
            SetMenuEntryText();
        }

        void meDirLightSourceHugeIncrease(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            int iSelected = (int)(sender as MenuEntry).Tag;
            HELPMATH.UpdateVector3(ref m_ActiveScene.vDirLightSource, iSelected, GLOBALSETTINGS.fHugeAmount, -1.0f, 1.0f);
            SetMenuEntryText();
        }

        void meDirLightSourceHugeDecrease(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            int iSelected = (int)(sender as MenuEntry).Tag;
            HELPMATH.UpdateVector3(ref m_ActiveScene.vDirLightSource, iSelected, -GLOBALSETTINGS.fHugeAmount, -1.0f, 1.0f);
            SetMenuEntryText();
        }

        /// <summary>
        /// Restores all three lighting vectors of the current scene to the global defaults. This
        /// does not change the scene descriptor.
        /// </summary>
        void meResetLightingSelected(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            m_ActiveScene.vcAmbLight = GLOBALSETTINGS.vcDefaultAvatarAmbColor;
            m_ActiveScene.vcDirLight = GLOBALSETTINGS.vcDefaultAvatarDirColor;
            m_ActiveScene.vDirLightSource = GLOBALSETTINGS.vDefaultAvatarLightSource;
            SetMenuEntryText();
        }

        /// <summary>
        /// Restores avatar position and rotation to the global defaults for the current scene only.
        /// </summary>
        void meResetPositionSelected(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            m_ActiveScene.vAvatarPosition = GLOBALSETTINGS.vDefaultPosition;
            m_ActiveScene.vAvatarRotation = GLOBALSETTINGS.vDefaultAvatarRotation;
            SetMenuEntryText();
        }

        #endregion

        /// <summary>
        /// Callback from OptionsMenuScreen. BGM is compared before m_Options is replaced so the
        /// music restarts only when a different song was picked; changes to other options keep the
        /// current track playing.
        /// </summary>
        void OptionsScreenReturned(object sender, OPTIONS returnValueOptions)
        {
            bool bSongChanged = m_Options.BGM != returnValueOptions.BGM;
            m_Options = new OPTIONS(returnValueOptions);
                        
            UpdateSlideShowWithOptions(bSongChanged);
            SetMenuEntryText();
        }

        void meOptionsSelected(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            // The options screen gets the current options plus this callback, and reports back
            // through OptionsScreenReturned.
            GameScreen options = new OptionsMenuScreen(m_Options, new System.EventHandler<OPTIONS>(this.OptionsScreenReturned));
            
            screenManager.AddScreen(options, e.PlayerIndex);
        }

        /// <summary>
        /// Callback from MusicChoices. A null args means the screen closed without a selection, so
        /// the current music is left as is.
        /// </summary>
        void MusicScreenReturned(object sender, MenuActionEventArgs<NO_TAG> args)
        {
            if (args == null)
            {
                // The screen was cancelled via another means (not from pressing a button)
                // We can simply exit.
                return;
            }

            // The selection index is cast straight to BackgroundMusic, so the order of
            // MusicChoices' entries must match the enum's numbering. The index is compared before
            // BGM is assigned so that bSongChanged reflects the old value.
            bool bSongChanged = (int)m_Options.BGM != args.MenuSelection;
            m_Options.BGM = (BackgroundMusic)args.MenuSelection;

            UpdateSlideShowWithOptions(bSongChanged);


        }

        void meMusicSelected(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            GameScreen musicselection = new MusicChoices(m_Options.BGM, new EventHandler<MenuActionEventArgs<NO_TAG>> (MusicScreenReturned));

            screenManager.AddScreen(musicselection, e.PlayerIndex);
        }

        /// <summary>
        /// Toggles auto-advance and passes false so the current song keeps playing.
        /// SetMenuEntryText then flips the label between Play and Pause.
        /// </summary>
        void meSlideshowPlayPauseSelected(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            m_Options.bAutoAdvance = !m_Options.bAutoAdvance;

            UpdateSlideShowWithOptions(false);

            SetMenuEntryText();
        }

        /// <summary>
        /// The selection is moved to the first entry before Purchase is removed, so the selected
        /// index cannot point past the end of the shortened menu.
        /// </summary>
        private void RemoveTrialModeOnlyMenuEntries()
        {
            selectedEntry = 0;
            MenuEntries.Remove(mePurchase);
        }

        /// <summary>
        /// Runs when the marketplace guide closes. If the trial state changed, the trial-only
        /// Purchase entry is removed. The watcher is then dropped so Update stops polling it.
        /// </summary>
        void GuideExitHandler(object sender, EventArgs e)
        {
            if (m_TrialModeTracker.CheckIfTrialModeChanged())
            {
                this.RemoveTrialModeOnlyMenuEntries();
            }

            m_GuideWatcher = null;
        }

        /// <summary>
        /// Trial mode is checked again before the marketplace opens, so a purchase made elsewhere
        /// does not open it a second time.
        /// </summary>
        void mePurchaseSelected(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            GLOBALOBJECTS.Sounds.PlayOnce("MenuSelect");

            // check if trial mode before purchase
            // if in got back to real mode, don't show purchase screen

            if (m_TrialModeTracker.IsTrialMode)
            {
                m_GuideWatcher = HELPGENERIC.TryToShowMarketplace(ScreenManager, e.PlayerIndex, GuideExitHandler);
            }
        }


        void meHelpSelected(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            GLOBALOBJECTS.Sounds.PlayOnce("MenuSelect");
            ScreenManager.AddScreen(new HelpScreen(), null);
        }

        void meMainMenuSelected(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            GLOBALOBJECTS.Sounds.PlayOnce("MenuSelect");
            BeginExitScreenProcess();
        }

        private void Write(string sz)
        {
        }

        /// <summary>
        /// Conditional("EDITING") removes calls to this method unless the EDITING symbol is
        /// defined. It writes each scene descriptor through Write in an XML layout and leaves out
        /// optional elements at their default values: no foreground, no mute, volume 1.0, delays
        /// equal to UNSPECIFIED, pans of 0 and no looping.
        /// </summary>
        [Conditional("EDITING")]
        void PrintSceneDescriptors()
        {
            Write("<root>");

            Write( "<!--==================== SCENE DESCRIPTORS (" + m_SceneDescriptors.Length + ") =======================-->" );

            foreach (SceneDescriptor descriptor in m_SceneDescriptors)
            {
                Write("<!--................... " + descriptor.szBG + "...........................-->");
                string szTrial = ( descriptor.bAvailInTrial ? " trial=\"yes\""  : "" );
                Write("<SCENE" + szTrial + ">");

                Write("  <BACKGROUND>" + descriptor.szBG + "</BACKGROUND>");
                if( descriptor.szFG != null )
                {
                    Write("  <FOREGROUND>" + descriptor.szFG + "</FOREGROUND>");
                }
                if( descriptor.bMuteMusic )
                {
                    Write ( "  <MUTEMUSIC>true</MUTEMUSIC>" );
                }
                foreach (AudioDescriptor audioDescriptor in descriptor.AudioDescriptors)
                {
                    Write ( "  <AUDIO>" );
                    Write ( "    <NAME>" + audioDescriptor.szName + "</NAME>");
                    if( audioDescriptor.fVolume != 1.0f )
                    {
                        Write ( "    <VOLUME>" + audioDescriptor.fVolume + "</VOLUME>");
                    }
                    if( audioDescriptor.iAudioMinDelay != AudioDescriptor.UNSPECIFIED )
                    {
                        Write ( "    <AUDIOMINDELAY>" + audioDescriptor.iAudioMinDelay + "</AUDIOMINDELAY>" );
                    }
                    if( audioDescriptor.iAudioMaxDelay != AudioDescriptor.UNSPECIFIED )
                    {
                        Write ( "    <AUDIOMAXDELAY>" + audioDescriptor.iAudioMaxDelay + "</AUDIOMAXDELAY>" );
                    }
                    if( audioDescriptor.fAudioMinPan != 0f )
                    {
                        Write ( "    <AUDIOMINPAN>" + audioDescriptor.fAudioMinPan + "</AUDIOMINPAN>" );
                    }
                    if( audioDescriptor.fAudioMaxPan != 0f )
                    {
                        Write ( "    <AUDIOMAXPAN>" + audioDescriptor.fAudioMaxPan + "</AUDIOMAXPAN>" );
                    }
                    if( audioDescriptor.bLooping )
                    {
                        Write ( "    <LOOPING>true</LOOPING>" );
                    }
                    Write ( "  </AUDIO>" );
                }
                Write("  <FOV>" + descriptor.fFOV + "</FOV>");
                Write("  <ANGLE>");
                Write("    <X>" + descriptor.vAvatarRotation.X + "</X>");
                Write("    <Y>" + descriptor.vAvatarRotation.Y + "</Y>");
                Write("    <Z>" + descriptor.vAvatarRotation.Z + "</Z>");
                Write("  </ANGLE>");
                Write("  <POSITION>");
                Write("    <X>" + descriptor.vAvatarPosition.X + "</X>");
                Write("    <Y>" + descriptor.vAvatarPosition.Y + "</Y>");
                Write("    <Z>" + descriptor.vAvatarPosition.Z + "</Z>");
                Write("  </POSITION>");

                Write("  <LIGHTDIRECTION>");
                Write("    <X>" + descriptor.vDirLightSource.X + "</X>");
                Write("    <Y>" + descriptor.vDirLightSource.Y + "</Y>");
                Write("    <Z>" + descriptor.vDirLightSource.Z + "</Z>");
                Write("  </LIGHTDIRECTION>");
                Write("  <LIGHTCOLORDIRECTIONAL>");
                Write("    <R>" + descriptor.vcDirLight.X + "</R>");
                Write("    <G>" + descriptor.vcDirLight.Y + "</G>");
                Write("    <B>" + descriptor.vcDirLight.Z + "</B>");
                Write("  </LIGHTCOLORDIRECTIONAL>");
                Write("  <LIGHTCOLORAMBIENT>");
                Write("    <R>" + descriptor.vcAmbLight.X + "</R>");
                Write("    <G>" + descriptor.vcAmbLight.Y + "</G>");
                Write("    <B>" + descriptor.vcAmbLight.Z + "</B>");
                Write("  </LIGHTCOLORAMBIENT>");
                Write("</SCENE>");
            }

            Write("</root>");
        }

        /// <summary>
        /// Respond to user input, changing menu selection.
        /// </summary>
        public override void HandleInputSummary(InputSummary inputSummary)
        {
            // Reads the pad of ControllingPlayer through a nullable cast, so ControllingPlayer
            // must have a value whenever input reaches this screen.
            InputState input = inputSummary.InputState;
            GamePadState gamePadState = input.CurrentGamePadStates[(int)ControllingPlayer];

            // The base menu handles navigation first; the buttons this screen registered as
            // ignored are handled below.
            base.HandleInputSummary(inputSummary);
            // Guitar controllers skip head aiming. On a pad, a full right-stick X of 1 turns the
            // head by pi/2, about 1.57. Full up (Y = 1) scales to 0.3, about 0.47 rad, and is
            // passed negated. Full down (Y = -1) scales to -0.8 and is passed as +0.8 times pi/2,
            // about 1.26 rad.
            if (!input.IsGuitar((int)ControllingPlayer))
            {            
                float fRight = gamePadState.ThumbSticks.Right.Y;
                if (fRight > 0.0f)
                {
                    fRight *= 0.3f;  // angle looking straight down
                }
                else
                {
                    fRight *= 0.8f;  // limit angle looking straight up
                }
                m_ActiveScene.SetAdditionalHeadRotation(gamePadState.ThumbSticks.Right.X * (float)(Math.PI / 2.0f),
                                                         -fRight * (float)(Math.PI / 2.0f));
            }

            // Pressing X starts focus on the scene and switches the light handlers to
            // all-component mode. In trial mode it also starts the hold-limit timer. Releasing X
            // undoes all of this through StopFocus.
            if (input.IsNewButtonPress(Buttons.X, ControllingPlayer))
            {
                if (m_TrialModeTracker.IsTrialMode)
                {
                    m_TrialFocusTimer = new MoveBase(3000);
                }
                m_ActiveScene.FocusButtonDown();
                m_bAffectAllVectorElements = true;
            }
            else if (input.IsNewButtonRelease(Buttons.X, ControllingPlayer))
            {
                StopFocus();
            }

            // When the trial hold limit runs out, the message is shown and focus is released as if
            // X had been let go. Nulling the timer keeps this from repeating each frame.
            if ((m_TrialFocusTimer != null) && (m_TrialFocusTimer.IsDone))
            {
                GLOBALOBJECTS.BuyMsgComponent.AddDebugMessages(GLOBALSETTINGS.szNoHoldStillMsg);
                StopFocus();
            }

            // Holding X or the right trigger keeps resetting the slide timer, so auto-advance
            // cannot change the slide while the player is holding either one.
            if ( gamePadState.IsButtonDown(Buttons.X) || gamePadState.IsButtonDown(Buttons.RightTrigger) )
            {
                m_SlideShowState.ResetSlideTimer();
            }
            if (input.IsNewButtonPress(Buttons.Y, ControllingPlayer))
            {
                // +++++++++++++++++++++++++
                // Hide menu
                // +++++++++++++++++++++++++
                m_MenuVisibilityState.SetState(MenuVisibilityState.Invisible);
            }
            if (input.IsNewButtonPress(Buttons.B, ControllingPlayer))
            {
                // +++++++++++++++++++++++++
                // Exit to main menu
                // +++++++++++++++++++++++++
                BeginExitScreenProcess();
            }
            if (input.IsNewButtonPress(Buttons.Back, ControllingPlayer))
            {
                // +++++++++++++++++++++++++
                // Show help
                // +++++++++++++++++++++++++
                StopFocus();
                ScreenManager.AddScreen(new HelpScreen(), null);
            }
            // Start shows the license of the current scene, taken by m_iSceneIndex. Because the
            // slide-stepping branches below are chained with else, a Start press in the same frame
            // blocks a slide change for that frame.
            if (input.IsNewButtonPress(Buttons.Start, ControllingPlayer))
            {

                StopFocus();
                string szBGFileNameOnly = HELPGENERIC.FileNameFromFullPath(m_ActiveScene.m_CurrentSceneDescriptor.szBG);
                LicenseDescriptor licenseDescriptor = m_LicenseDescriptorArrayInOrder[m_iSceneIndex];
                ScreenManager.AddScreen(new LicenseScreen(licenseDescriptor, eFonts.Miramonte_Bold), null);
            }
            // +++++++++++++++++++++++++
            // Next background
            // +++++++++++++++++++++++++
            else if (input.IsNewButtonPress(Buttons.RightShoulder, ControllingPlayer) || input.IsNewButtonPress(Buttons.RightTrigger, ControllingPlayer))
            {
                // The sound plays at 0.02. GoNext only moves SlideShowState; the visible scene
                // changes on the next active Update, in CheckForUpdatedScene.
                GLOBALOBJECTS.Sounds.PlayOnce("PageTurn", 0.02f);
                m_SlideShowState.GoNext();
            }
            // +++++++++++++++++++++++++
            // Previous background
            // +++++++++++++++++++++++++
            else if (input.IsNewButtonPress(Buttons.LeftShoulder, ControllingPlayer) || input.IsNewButtonPress(Buttons.LeftTrigger, ControllingPlayer))
            {
                GLOBALOBJECTS.Sounds.PlayOnce("PageTurn", 0.02f);
                m_SlideShowState.GoPrev();
            }
            // Clicking the left or right stick steps the avatar's expression backwards or
            // forwards; left takes priority if both are clicked in one frame.
            if( input.IsNewButtonPress(Buttons.LeftStick, ControllingPlayer) )
            {
                m_ActiveScene.PreviousExpression();
            }
            else if (input.IsNewButtonPress(Buttons.RightStick, ControllingPlayer))
            {
                m_ActiveScene.NextExpression();
            }
        }

        /// <summary>
        /// Builds the leave confirmation with B labelled "No" in the lower right and A labelled
        /// "Yes" in the lower left. Only Accepted leads to LeaveScreen; Cancelled runs an empty
        /// handler. Focus is stopped so a held X does not stay active behind the dialog.
        /// </summary>
        void BeginExitScreenProcess()
        {
            INFOGLYPHS[] glyphs = new INFOGLYPHS[2];
            glyphs[0] = new INFOGLYPHS(GLOBALSETTINGS.DefaultIGLowerRight);
            glyphs[0].Add(SharedGraphics.m_texButtonB, "No");
            glyphs[1] = new INFOGLYPHS(GLOBALSETTINGS.DefaultIGLowerLeft);
            glyphs[1].Add(SharedGraphics.m_texButtonA, "Yes");

            MessageBoxScreenYesNo yesNoScreen = new MessageBoxScreenYesNo(GLOBALSETTINGS.szLeavingSlideshow, GLOBALSETTINGS.LeavingSlideshowFont, GLOBALSETTINGS.fMsgBoxLeavingSlideshowHeight, glyphs);
            yesNoScreen.Accepted += this.MsgBoxChoseYes;
            yesNoScreen.Cancelled += this.MsgBoxChoseNo;
            ScreenManager.AddScreen(yesNoScreen, ControllingPlayer);

            StopFocus();

        }

        void MsgBoxChoseYes(object sender, PlayerIndexEventArgs args)
        {
            LeaveScreen();
        }

        void MsgBoxChoseNo(object sender, PlayerIndexEventArgs args)
        {
        }

        /// <summary>
        /// Undoes everything an X press set up: clears the trial timer, releases scene focus and
        /// returns the light handlers to single-component mode. It can be called when no focus is
        /// active.
        /// </summary>
        void StopFocus()
        {
            m_TrialFocusTimer = null;
            m_ActiveScene.FocusButtonUp();
            m_bAffectAllVectorElements = false;
        }


        /// <summary>
        /// Tears down in this order: scene, then music, then the ExitHandler event, then the screen
        /// itself. The event is invoked with no null check, so it needs at least one subscriber.
        /// </summary>
        void LeaveScreen()
        {
            m_ActiveScene.Exit();
            StopMusic();
            ExitHandler(null, null);
            ExitScreen();
        }

        /// <summary>
        /// The old scene is exited before the new one replaces it. Background sounds and music
        /// volume are then reapplied, because they depend on m_Options and on the new descriptor's
        /// bMuteMusic.
        /// </summary>
        void CheckForUpdatedScene()
        {
            if (m_iSceneIndex != m_SlideShowState.CurrentSlide)
            {
                m_ActiveScene.Exit();

                m_iSceneIndex = m_SlideShowState.CurrentSlide;

                m_ActiveScene = new ActiveScene(m_SceneDescriptors[m_iSceneIndex], m_AvatarFrame, ControllingPlayer.Value);
                m_ActiveScene.BackgroundSoundsEnabled = m_Options.bAudio;
                SetMusicVolumeBasedOnScene();
                // Progress runs from 0 to 100 across the scenes. With 5 scenes, index 2 gives 100
                // * 2 / 4 = 50, and the last index gives 100.
                m_ProgressBar.CurrentProgress = 100f * (float)m_iSceneIndex / (float)(m_SceneDescriptors.Length - 1);
            }
        }

        /// <summary>
        /// Does nothing when no music is playing. Otherwise a scene with bMuteMusic set silences
        /// the track without stopping it, and any other scene restores the default music volume.
        /// </summary>
        void SetMusicVolumeBasedOnScene()
        {
            if (m_BackgroundMusic != null && m_ActiveScene != null)
            {
                if (m_ActiveScene.m_CurrentSceneDescriptor.bMuteMusic)
                {
                    m_BackgroundMusic.VolumeLocal = 0f;
                }
                else
                {
                    m_BackgroundMusic.VolumeLocal = GLOBALSETTINGS.fDefaultVolumeMusic;
                }
            }
        }

        /// <summary>
        /// The previous instance is stopped first so only one background track plays. Looping and
        /// volume are set before Play so the track starts at the right level for the current scene.
        /// </summary>
        void StartMusic(string szSoundGroup)
        {
            StopMusic();
            
            m_BackgroundMusic = GLOBALOBJECTS.Sounds.GetPlayableSound(szSoundGroup);
            m_BackgroundMusic.IsLooped = true;
            SetMusicVolumeBasedOnScene();
            m_BackgroundMusic.Play();
        }

        /// <summary>
        /// Deletes the sound instance and clears the field, so later volume updates and stops skip
        /// it.
        /// </summary>
        void StopMusic()
        {             
            if (m_BackgroundMusic != null)
            {
                m_BackgroundMusic.StopAndDelete();
                m_BackgroundMusic = null;
            }
        }

        /// <summary>
        /// Copies auto-advance and slide length into the slideshow state, converting seconds to
        /// milliseconds, so 4.5 seconds becomes 4500. Choosing off always stops the music; the two
        /// songs start only when bRestartBGMusic is true, so unrelated option changes do not
        /// restart a song. Other BGM values change nothing.
        /// </summary>
        void UpdateSlideShowWithOptions( bool bRestartBGMusic )
        {
            m_SlideShowState.AutoAdvance = m_Options.bAutoAdvance;
            m_SlideShowState.SlideDuration = (int)(m_Options.fSecondsPerSlide * 1000.0f);

            switch( m_Options.BGM )
            {
                case BackgroundMusic.off:
                    StopMusic();
                    break;
                case BackgroundMusic.Happy:
                    if( bRestartBGMusic )
                    {
                        StartMusic("MerryGo");
                    }
                    break;
                case BackgroundMusic.Classical:
                    if( bRestartBGMusic )
                    {
                        StartMusic("ItalianSong");
                    }
                    break;
            }

            m_ActiveScene.BackgroundSoundsEnabled = m_Options.bAudio;
        }

        /// <summary>
        /// Adds the D-pad and left-stick directions to the buttons the base menu ignores;
        /// RespectEditingButtons removes the same eight again.
        /// </summary>
        void IgnoreEditingButtons()
        {
            AddIgnoredButton(Buttons.DPadDown);
            AddIgnoredButton(Buttons.DPadLeft);
            AddIgnoredButton(Buttons.DPadRight);
            AddIgnoredButton(Buttons.DPadUp);
            AddIgnoredButton(Buttons.LeftThumbstickDown);
            AddIgnoredButton(Buttons.LeftThumbstickUp);
            AddIgnoredButton(Buttons.LeftThumbstickLeft);
            AddIgnoredButton(Buttons.LeftThumbstickRight);

        }

        void RespectEditingButtons()
        {
            RemoveIgnoredButton(Buttons.DPadDown);
            RemoveIgnoredButton(Buttons.DPadLeft);
            RemoveIgnoredButton(Buttons.DPadRight);
            RemoveIgnoredButton(Buttons.DPadUp);
            RemoveIgnoredButton(Buttons.LeftThumbstickDown);
            RemoveIgnoredButton(Buttons.LeftThumbstickUp);
            RemoveIgnoredButton(Buttons.LeftThumbstickLeft);
            RemoveIgnoredButton(Buttons.LeftThumbstickRight);

        }

        /// <summary>
        /// Conditional("EDITING") removes calls to this method unless EDITING is defined. It writes
        /// the live scene's field of view, avatar pose and lighting back into the descriptor at
        /// m_iSceneIndex, copying only the fields that differ.
        /// </summary>
        [Conditional("EDITING")]
        void SaveActiveSceneToDescriptor()
        {
            if( m_SceneDescriptors[m_iSceneIndex].fFOV != m_ActiveScene.fFOV )
            {           
                m_SceneDescriptors[m_iSceneIndex].fFOV = m_ActiveScene.fFOV;
            }
            if( m_SceneDescriptors[m_iSceneIndex].vAvatarPosition != m_ActiveScene.vAvatarPosition )
            {
                m_SceneDescriptors[m_iSceneIndex].vAvatarPosition = m_ActiveScene.vAvatarPosition;
            }
            if( m_SceneDescriptors[m_iSceneIndex].vAvatarRotation != m_ActiveScene.vAvatarRotation )
            {
                m_SceneDescriptors[m_iSceneIndex].vAvatarRotation = m_ActiveScene.vAvatarRotation;
            }
            if( m_SceneDescriptors[m_iSceneIndex].vcAmbLight != m_ActiveScene.vcAmbLight )
            {
                m_SceneDescriptors[m_iSceneIndex].vcAmbLight = m_ActiveScene.vcAmbLight;
            }
            if( m_SceneDescriptors[m_iSceneIndex].vcDirLight != m_ActiveScene.vcDirLight )
            {
                m_SceneDescriptors[m_iSceneIndex].vcDirLight = m_ActiveScene.vcDirLight;
            }
            if( m_SceneDescriptors[m_iSceneIndex].vDirLightSource != m_ActiveScene.vDirLightSource )
            {
                m_SceneDescriptors[m_iSceneIndex].vDirLightSource = m_ActiveScene.vDirLightSource;
            }
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// The guide watcher and the trial timer are ticked every frame, even while another screen
        /// has focus. The slideshow advances, and the scene can change, only while this screen is
        /// active, so dialogs and help screens pause the slides.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen )
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (m_GuideWatcher != null)
            {
                m_GuideWatcher.Update();
            }

            if (m_TrialFocusTimer != null)
            {
                m_TrialFocusTimer.Update(gameTime);
            }

            if (IsActive)
            {
                m_SlideShowState.Update(gameTime);
                CheckForUpdatedScene();
            }
            if( m_bIsSignedInPlayer )
            {
                // A null result from IsPlayerSignedIn is taken as a sign-out. The message box is
                // added before LeaveScreen, so it remains after this screen exits.
                if( HELPGENERIC.IsPlayerSignedIn( (int)ControllingPlayer ) == null )
                {
                    screenManager.AddScreen(new MessageBoxScreen(GLOBALSETTINGS.szSignedOutDuringSlideshow, eFonts.Miramonte_Bold, 12), ControllingPlayer);
                    LeaveScreen();

                    m_bIsSignedInPlayer = false;
                }
            }
            // The current scene is updated every frame, including the frame in which LeaveScreen
            // ran.
            m_ActiveScene.Update(gameTime);

        }

        /// <summary>
        /// Overlay that prints the current avatar position, rotation, field of view, background
        /// name and background size. The field of view is shown with four decimals, for example
        /// 0.7854.
        /// </summary>
        public void DrawSceneData(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            TextDrawer d = new TextDrawer(spriteBatch, eFonts.Miramonte_Bold, ScreenMath.SafeArea.UpperLeft, 5f,
                                          eAlignHoriz.Left,
                                          eAlignVert.Top);
            d.DrawLine("vPos = " + HELPGENERIC.String(m_ActiveScene.vAvatarPosition));
            d.DrawLine("vAng = " + HELPGENERIC.String(m_ActiveScene.vAvatarRotation));
            d.DrawLine("FOV = " + m_ActiveScene.fFOV.ToString("F04"));
            d.DrawLine("Scene = " + m_ActiveScene.m_CurrentSceneDescriptor.szBG);
            d.DrawLine("Dims = (" + m_ActiveScene.m_texBG.Width + "x" + m_ActiveScene.m_texBG.Height + ")");

            spriteBatch.End();
        }

        /// <summary>
        /// The progress bar is tinted with the menu's alpha, so it fades along with the menu.
        /// </summary>
        public void DrawSlideNumber( SpriteBatch spriteBatch )
        {
            spriteBatch.Begin( SpriteSortMode.Deferred, BlendState.NonPremultiplied );
            m_ProgressBar.Draw(spriteBatch, ColorWithMenuAlpha( Color.White ));
            spriteBatch.End();
        }

        /// <summary>
        /// Draws the buy text only for scenes that are blurred, 3 units below the top of the
        /// progress bar.
        /// </summary>
        void DrawBuyText(SpriteBatch spriteBatch, bool bBlurScene)
        {
            if (bBlurScene)
            {
                spriteBatch.Begin();
                Vector2 vSlideShowBarPosFixed = m_vSlideShowBar;
                vSlideShowBarPosFixed.Y += 3.0f;
                SharedFonts.DrawString(spriteBatch, eFonts.Miramonte_Bold, GLOBALSETTINGS.szBuyText, vSlideShowBarPosFixed, GLOBALSETTINGS.cBuyText, GLOBALSETTINGS.fBuyStringHeight, eAlignHoriz.Center, eAlignVert.Top, false);
                spriteBatch.End();
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            DrawDefault(spriteBatch);

        }

        /// <summary>
        /// A scene is blurred only in trial mode and only when its descriptor is not marked
        /// bAvailInTrial. The scene is drawn first and the base menu over it. The progress bar and
        /// buy text appear only while this screen is active.
        /// </summary>
        void DrawDefault(SpriteBatch spriteBatch)
        {
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 3 / 3);
            bool bBlurScene;
            Color tintColor = ColorWithTransitionAlpha(Color.White);
            bBlurScene = !m_ActiveScene.m_CurrentSceneDescriptor.bAvailInTrial && m_TrialModeTracker.IsTrialMode;
            m_ActiveScene.Draw(spriteBatch, bBlurScene, IsActive, tintColor);
            base.Draw(spriteBatch);
            if (IsActive)
            {
                DrawSlideNumber(spriteBatch);
                DrawBuyText(spriteBatch, bBlurScene);
            }
        }

        /// <summary>
        /// Same blur rule and layering as DrawDefault, but calls the scene's avatar-only draw and
        /// adds no progress bar or buy text.
        /// </summary>
        void DrawAvatarsOnly(SpriteBatch spriteBatch)
        {
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 3 / 3);
            bool bBlurScene;
            Color tintColor = ColorWithTransitionAlpha(Color.White);
            bBlurScene = !m_ActiveScene.m_CurrentSceneDescriptor.bAvailInTrial && m_TrialModeTracker.IsTrialMode;
            m_ActiveScene.DrawAvatarsOnly(spriteBatch, bBlurScene, IsActive, tintColor);
            base.Draw(spriteBatch);
        }


        #endregion
    }
}
