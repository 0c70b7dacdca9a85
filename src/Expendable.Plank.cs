/*
 * Runs the title screen and a reusable auto-scrolling screen. ScrollingScreen holds Scrollable
 * items, each placed by a centre position and a height. Adding an item recomputes the scroll
 * limits and restarts scrolling; Update advances the offset by elapsed time and wraps it at either
 * limit, and Draw shifts and culls each item. StartScreen builds its menu, glyph sets, looping
 * music and background collage in its constructor, and it shows a one-time legal popup on its
 * first visible Update, ignoring input until then. It pushes slideshow, credits, marketplace and
 * yes/no message-box screens, stops the music while a slideshow runs, and rechecks trial status
 * when a slideshow or the guide returns.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Plank
{
    //----------------
    // Summary: Base class for scrolling lists
    internal abstract class Scrollable
    {
        //-------------
        // SECTION: FIELDS
        private Vector2 vPos; 
        /// <summary>
        /// Full height of the item. ScrollingScreen treats VPos.Y as the item's centre, so half of
        /// this height lies on each side of it when scroll limits and culling are worked out.
        /// </summary>
        private float fHeight;
        //-------------------
        // Summary:
        // Subclasses implement this to draw themselves at the given position
        public abstract void Draw(SpriteBatch spriteBatch, Vector2 vPos);
        //----------------
        // SECTION: INITIALIZATION
        public Scrollable(Vector2 p_vPos, float p_fHeight)
        {
            vPos = p_vPos;
            fHeight = p_fHeight;
        }
        public float Height { get { return fHeight; } }
        public Vector2 VPos { get { return vPos; } }
    }
    //----------------
    // Summary: For scrolling screen that might show panels, etc
    internal class ScrollingScreen : MenuScreen
    {
        /// <summary>
        /// Items to scroll. Each addition triggers Recalculate, so the limits below always cover
        /// the whole list.
        /// </summary>
        private List<Scrollable> m_List = new List<Scrollable>();

        /// <summary>
        /// Scroll speed in logical units per second. Positive values move items down the screen,
        /// because Draw adds the offset to each item's Y; subclasses change it through
        /// ScrollPerSecond.
        /// </summary>
        private float m_fScrollPerSecond = 1f;
        private float m_fTotalHeight;
        /// <summary>
        /// Wrap limits for m_fCurrentScroll, set by Recalculate. When the offset leaves the range
        /// on one side, it jumps to the limit on the other side.
        /// </summary>
        private float m_fMinScroll;
        private float m_fMaxScroll;
        private float m_fCurrentScroll;
        /// <summary>
        /// Height of the tallest item. It widens both the scroll limits and the culling band, so
        /// items are still drawn while partly on screen.
        /// </summary>
        private float m_fLargestHeight = 0;
        private bool m_bThrewWarning = false;
        private bool m_bStartAtBottomOfScreen = false;


        /// <summary>
        /// No title, zero title and entry heights, and top-left alignment; the only glyph set is
        /// the one passed in.
        /// </summary>
        public ScrollingScreen(INFOGLYPHS infoGlyphs)
            : base("", 0, 0, eAlignHoriz.Left, MenuVerticalAlignment.Top, new INFOGLYPHS[] { infoGlyphs })
        {

        }

        /// <summary>
        /// Each call rescans the whole list and resets the scroll to its start, so adding items
        /// while the screen is running restarts the scroll.
        /// </summary>
        public void AddScrollable(Scrollable scrollable)
        {
            m_List.Add(scrollable);
            Recalculate();
        }

        /// <summary>
        /// The largest Y and the largest height are taken independently and need not come from the
        /// same item; fLargestYPos starts at 0, so negative Y values never lower it. Example: items
        /// at Y 0 and 900 with heights 200 and 100 give largest Y 900 and largest height 200, so
        /// min = -900 - 100 = -1000; on a logical screen 720 high, max = 720 + 100 = 820. An empty
        /// list gives min 0 and max equal to the screen height.
        /// </summary>
        private void Recalculate()
        {
            m_fLargestHeight = 0;
            float fLargestYPos = 0f;
            foreach (Scrollable scrollable in m_List)
            {
                if (scrollable.VPos.Y > fLargestYPos)
                {
                    fLargestYPos = scrollable.VPos.Y;
                }
                if (scrollable.Height > m_fLargestHeight)
                {
                    m_fLargestHeight = scrollable.Height;
                }
            }
            m_fMinScroll = -fLargestYPos - (m_fLargestHeight/2f);
            m_fMaxScroll = ScreenMath.m_vLogicalScreenDims.Y + (m_fLargestHeight/2f);

            ResetScrollingToStart();
        }
        /// <summary>
        /// Start offset is the max limit when StartAtBottomOfScreen is set. Otherwise it is 0,
        /// which draws each item at its own VPos.Y below TopOfScreen.
        /// </summary>
        private void ResetScrollingToStart()
        {
            if (m_bStartAtBottomOfScreen)
            {
                m_fCurrentScroll = m_fMaxScroll;
            }
            else
            {
                m_fCurrentScroll = 0;
                if (-m_fMinScroll >= ScreenMath.m_vLogicalScreenDims.Y)
                {
                    if (!m_bThrewWarning)
                    {
                        m_bThrewWarning = true;
                    }
                }
            }
        }

        /// <summary>
        /// Adds speed times elapsed seconds; for example, 60 units per second over a 0.5 s frame
        /// adds 30. Wrapping assigns the opposite limit instead of carrying the overshoot over, so
        /// each pass restarts exactly at a limit.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            m_fCurrentScroll += m_fScrollPerSecond * (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (m_fCurrentScroll > m_fMaxScroll)
            {
                m_fCurrentScroll = m_fMinScroll;
            }
            else if (m_fCurrentScroll < m_fMinScroll)
            {
                m_fCurrentScroll = m_fMaxScroll;
            }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // Items are drawn only while the screen is active or transitioning on, but base.Draw
            // runs in every state.
            if (ScreenState == Plank.ScreenState.Active || ScreenState == Plank.ScreenState.TransitionOn)
            {
                // Culling band reaching the tallest item's height past each screen edge.
                float fTopOfScreen = ScreenMath.TopOfScreen - m_fLargestHeight;
                float fBottomOfScreen = ScreenMath.BottomOfScreen + m_fLargestHeight;
                foreach (Scrollable scrollable in m_List)
                {
                    Vector2 vPos = scrollable.VPos;
                    // Screen Y is the item's own Y plus the top edge plus the current offset; X is
                    // left as given.
                    vPos.Y += (ScreenMath.TopOfScreen + m_fCurrentScroll);
                    // An item is drawn only when its whole height, measured from its centre, lies
                    // inside the widened band.
                    if ((vPos.Y + (scrollable.Height / 2f) <= fBottomOfScreen) && (vPos.Y - (scrollable.Height / 2f) >= fTopOfScreen))
                    {
                        scrollable.Draw(spriteBatch, vPos);
                    }
                }
            }
            base.Draw(spriteBatch);
        }

        protected float ScrollPerSecond
        {
            get { return m_fScrollPerSecond; }
            set { m_fScrollPerSecond = value; }
        }

        /// <summary>
        /// Setting this restarts the scroll at once. With the bottom start and a positive speed,
        /// the first Update passes max and wraps straight to min; a negative speed instead scrolls
        /// items upward from max toward min.
        /// </summary>
        protected bool StartAtBottomOfScreen
        {
            get { return m_bStartAtBottomOfScreen; }
            set 
            { 
                m_bStartAtBottomOfScreen = value;
                ResetScrollingToStart();
            }
        }
    }


    //-------------
    // SECTION: Title menu
    internal class StartScreen : MenuScreen
    {
        /// <summary>
        /// Static, so the legal popup appears once per process across all StartScreen instances.
        /// Update clears it on the first visible frame, and HandleInputSummary ignores all input
        /// until then.
        /// </summary>
        private static bool bStillNeedToShowLawyerScreen = true;

        /// <summary>
        /// Decides whether the Purchase entry exists, and reports trial-status changes after a
        /// slideshow or the guide closes.
        /// </summary>
        private TrialModeTracker m_TrialModeTracker;

        private SceneDescriptor[] m_SceneDescriptors;

        /// <summary>
        /// Null unless the screen was built in trial mode.
        /// </summary>
        private MenuEntry mePurchase;

        /// <summary>
        /// Set while the marketplace guide is open, polled in Update, and cleared by
        /// GuideExitHandler.
        /// </summary>
        private GuideWatcher m_GuideWatcher;

        private AvatarGroup m_AvatarGroup;

        private IPlayableSound m_BackgroundMusic;
        /// <summary>
        /// License entries indexed like m_SceneDescriptors and looked up by each scene's background
        /// key; they are handed to slideshows and to credits.
        /// </summary>
        private readonly LicenseDescriptor[] m_LicenseDescriptorArrayInOrder;

        private readonly INFOGLYPHS m_glyphsBottomRight;
        private readonly INFOGLYPHS m_glyphsTopRight;
        private readonly INFOGLYPHS m_glyphsTopLeft;
        /// <summary>
        /// Bottom-right, top-right and top-left glyph sets, handed to every slideshow.
        /// </summary>
        private readonly INFOGLYPHS[] m_glyphsArray;

        /// <summary>
        /// Shared by the not-signed-in box and the exit yes/no box: B for No at lower right, A for
        /// Yes at lower left.
        /// </summary>
        private readonly INFOGLYPHS[] m_StandardMsgBoxGlyphs;
        private PlayerIndex m_PlayerIndexTemp;

        //-------------
        // SECTION: Ken Burns array textures
        private TEXSET[] m_WidescreenTextures;
        //-------------
        // SECTION: Background stuff
        private ScrollingSpriteCollage m_ScrollingSpriteCollage;

        //--------------
        // SECTION: Menu
        public StartScreen(SceneDescriptor[] sceneDescriptors, Dictionary<string, LicenseDescriptor> licenseDescriptors, AvatarGroup avatarGroup)
            : base("", GLOBALSETTINGS.fStartMenuTitleHeight, GLOBALSETTINGS.fDefaultMenuEntryHeight, eAlignHoriz.Center, MenuVerticalAlignment.Center, null)
        {
            
            m_TrialModeTracker = new TrialModeTracker();
            

            m_SceneDescriptors = sceneDescriptors;

            m_AvatarGroup = avatarGroup;
            m_LicenseDescriptorArrayInOrder = new LicenseDescriptor[sceneDescriptors.Length];
            for (int i = 0; i < sceneDescriptors.Length; i++)
			{
			    // The dictionary indexer throws KeyNotFoundException if a scene's background key
			    // has no license entry, so every scene needs one.
			    m_LicenseDescriptorArrayInOrder[i] = licenseDescriptors[sceneDescriptors[i].szBG];
			}


            AutoFadeOut = false;
            CreateMenuEntry("Start", "Take your avatar on a planking adventure!", meSlideShowSelected);
            CreateMenuEntry("Credits", "Peeps who contributed", meCreditsSelected);
            // Purchase is added only in trial mode; RemoveTrialModeOnlyMenuEntries removes it once
            // the tracker reports a change.
            if (m_TrialModeTracker.IsTrialMode)
            {
                mePurchase = CreateMenuEntry("Purchase", "Unleash your planking potential", mePurchaseSelected);
            }
            CreateMenuEntry("Exit", "Return to your societal norms", meExitSelected);

            //-----------
            // MUB
            SetMUB(SharedMUBs.MUBMenuPlank);

            //----------------
            // Music
            m_BackgroundMusic = GLOBALOBJECTS.Sounds.GetPlayableSound("MerryGo");
            // Music starts as soon as the screen is constructed, before it is shown.
            PlayMusic();


            //---------
            // Info Glyphs
            InfoGlyphSettings relatedSettings = GLOBALSETTINGS.DefaultIGLowerRight;
            relatedSettings.m_vOffset = new Vector2(0, -5f);
            m_glyphsBottomRight = new INFOGLYPHS(relatedSettings);
            m_glyphsTopRight = new INFOGLYPHS(GLOBALSETTINGS.DefaultIGUpperRight);
            m_glyphsTopLeft = new INFOGLYPHS(GLOBALSETTINGS.DefaultIGUpperLeft);
            m_glyphsBottomRight.Add(SharedGraphics.m_texButtonY, "Hide Menu");
            m_glyphsBottomRight.Add(SharedGraphics.m_texButtonXHold, "Hold Still");
            m_glyphsBottomRight.Add(SharedGraphics.m_texButtonStart, "Photo Info");
            m_glyphsTopRight.Add(SharedGraphics.m_texButtonRightShoulder, "Next");
            m_glyphsTopLeft.Add(SharedGraphics.m_texButtonLeftShoulder, "Prev");
            //--//
            m_glyphsArray = new INFOGLYPHS[] {m_glyphsBottomRight, m_glyphsTopRight, m_glyphsTopLeft};
         
            //---------------
            // MsgBox glyphs
            m_StandardMsgBoxGlyphs = new INFOGLYPHS[2];
            m_StandardMsgBoxGlyphs[0] = new INFOGLYPHS(GLOBALSETTINGS.DefaultIGLowerRight);
            m_StandardMsgBoxGlyphs[0].Add(SharedGraphics.m_texButtonB, "No");
            m_StandardMsgBoxGlyphs[1] = new INFOGLYPHS(GLOBALSETTINGS.DefaultIGLowerLeft);
            m_StandardMsgBoxGlyphs[1].Add(SharedGraphics.m_texButtonA, "Yes");


            // Reads m_SceneDescriptors, so it must run after that field is assigned above.
            CreateBackgroundTextureArray();
        }

        /// <summary>
        /// Builds the popup fresh with a single Accept glyph; Update calls this at most once per
        /// process.
        /// </summary>
        private void ShowLawyerPopup()
        {
            INFOGLYPHS glyphsForLawyerPopup = new INFOGLYPHS(GLOBALSETTINGS.DefaultIGLowerRight);
            glyphsForLawyerPopup.Add(SharedGraphics.m_texButtonA, "Accept");

            MessageBoxScreenLawyer messageBoxLawyer = new MessageBoxScreenLawyer(GLOBALSETTINGS.szLawyerPopup, eFonts.Miramonte_Bold, GLOBALSETTINGS.fLawyerPopupSize, new INFOGLYPHS[] { glyphsForLawyerPopup });
            this.ScreenManager.AddScreen(messageBoxLawyer, null);
        }
        /// <summary>
        /// Builds one TEXSET per scene, in scene order, and hands them to the scrolling collage.
        /// </summary>
        private void CreateBackgroundTextureArray()
        {
            List<TEXSET> backgroundTexList = new List<TEXSET>();
            foreach (SceneDescriptor scene in m_SceneDescriptors)
            {
                TEXSET textureSet = new TEXSET();

                // Background texture is required: the indexer throws if the key is missing.
                textureSet.BG = GLOBALOBJECTS.TextureDictionary[scene.szBG];
                textureSet.FG = null;
                if (scene.szFG != null)
                {
                    // Foreground is optional. A null key or a missing texture leaves FG null,
                    // since TryGetValue writes the default value on failure.
                    GLOBALOBJECTS.TextureDictionary.TryGetValue(scene.szFG, out textureSet.FG);
                }

                backgroundTexList.Add(textureSet);
            }

            m_WidescreenTextures = backgroundTexList.ToArray();
            backgroundTexList = null; //-- shouldn't need this beyond init


            m_ScrollingSpriteCollage = new ScrollingSpriteCollage(m_WidescreenTextures, GLOBALSETTINGS.iNumRows, GLOBALSETTINGS.fTopAndBottomMargins, GLOBALSETTINGS.fSpacing, GLOBALSETTINGS.fScrollSpeed, true, true);

        }
        /// <summary>
        /// Plays the music at 0.3 local volume, looping. It is called at construction and each time
        /// a slideshow exits.
        /// </summary>
        private void PlayMusic()
        {
            m_BackgroundMusic.VolumeLocal = 0.3f;
            m_BackgroundMusic.IsLooped = true;
            m_BackgroundMusic.Play();
        }

        private void StopMusic()
        {
            m_BackgroundMusic.Stop();
        }


        private void MsgBoxNotSignedInChoseYes(object sender, PlayerIndexEventArgs args)
        {
            StartSlideShow(args.PlayerIndex); //-- note that args.PlayerIndex is essentially the same as the player index from the input state
        }
        private void MsgBoxNotSignedInChoseNo(object sender, PlayerIndexEventArgs args)
        {
            //do nothing, wait it out
        }
        /// <summary>
        /// Runs when a slideshow closes: trial status is checked again, and the music that
        /// StartSlideShow stopped resumes.
        /// </summary>
        private void SlideshowExitHandler(Object sender, MenuActionEventArgs<NO_TAG> e)
        {
            CheckIfTrialModeChanged();
            PlayMusic();
        }

        /// <summary>
        /// Creates the slideshow for the selecting player, with that player's avatar, the scenes
        /// and their licenses, then stops the menu music. SlideshowExitHandler restarts it.
        /// </summary>
        private void StartSlideShow(PlayerIndex playerIndex)
        {
            AVATARTOADD avatarToAdd = HELPGENERIC.GetAvatarToAdd(playerIndex);
            SlideShow slideShow = new SlideShow(playerIndex, avatarToAdd, m_SceneDescriptors, m_LicenseDescriptorArrayInOrder, m_glyphsArray);
            slideShow.ExitHandler += SlideshowExitHandler;
            ScreenManager.AddScreen(slideShow, playerIndex);
            StopMusic();
        }

        
        
        private void meSlideShowSelected(Object sender, MenuActionEventArgs<NO_TAG> e)
        {
            GLOBALOBJECTS.Sounds.PlayOnce("MenuSelect");
            // A player who is not signed in gets a yes/no box first. Yes still starts the
            // slideshow, and No leaves the menu as it was.
            if (HELPGENERIC.IsPlayerSignedIn(e.PlayerIndex) == null)
            {
                MessageBoxScreenYesNo messageBoxExit = new MessageBoxScreenYesNo(
                    GLOBALSETTINGS.szNotSignedIn, GLOBALSETTINGS.NotSignedInFont, GLOBALSETTINGS.fMsgBoxNotSignedInHeight, m_StandardMsgBoxGlyphs);
                messageBoxExit.Accepted += MsgBoxNotSignedInChoseYes;
                messageBoxExit.Cancelled += MsgBoxNotSignedInChoseNo;
                m_PlayerIndexTemp = e.PlayerIndex;
                this.ScreenManager.AddScreen(messageBoxExit, e.PlayerIndex);
            }
            else
            {
                PlayerIndex playerIndex = e.PlayerIndex;
                StartSlideShow(playerIndex);
            }
        }
        private void meOptionsSelected(Object sender, MenuActionEventArgs<NO_TAG> e)
        {
            GLOBALOBJECTS.Sounds.PlayOnce("MenuSelect");
            ExampleMenuReturnInfo optionsSubMenu = new ExampleMenuReturnInfo();
            optionsSubMenu.MenuItemChosenHandler += new EventHandler<MenuActionEventArgs<String>>(ReturnInfoSelectionHandler);

            this.ScreenManager.AddScreen(optionsSubMenu, e.PlayerIndex);
        }
        private void ReturnInfoSelectionHandler(Object sender, MenuActionEventArgs<String> e)
        {
            GLOBALOBJECTS.DebugMessageComponent.AddDebugMessage("Base menu received this message from submenu: " + e.Tag.ToString());
        }
        /// <summary>
        /// Opens the credits from the XML file with scene and sound licenses, passing the button
        /// array and showing exit and scroll glyphs.
        /// </summary>
        private void meCreditsSelected(Object sender, MenuActionEventArgs<NO_TAG> e)
        {
            Buttons[] ScrollingGlyphs = new Buttons[] {
				Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Start, Buttons.Back 
			};
            GLOBALOBJECTS.Sounds.PlayOnce("MenuSelect");
            INFOGLYPHS infoGlyphs = new INFOGLYPHS(GLOBALSETTINGS.DefaultIGCredits, SharedGraphics.m_GlyphBackground, GLOBALSETTINGS.vIGAddDefault);
            infoGlyphs.Add(SharedGraphics.m_texButtonB, "Exit");
            infoGlyphs.Add(SharedGraphics.m_StickUp, "Scroll Fast");
            infoGlyphs.Add(SharedGraphics.m_StickDown, "Scroll Back");
            CreditsScreen credits = new CreditsScreen("Content\\XML\\Credits.xml", eFonts.Miramonte_Bold, Color.White, m_LicenseDescriptorArrayInOrder, GLOBALOBJECTS.m_SoundLicenseDescriptors, ScrollingGlyphs, infoGlyphs);
            this.ScreenManager.AddScreen(credits, null);
        }
        private void mePurchaseSelected(Object sender, MenuActionEventArgs<NO_TAG> e)
        {
            GLOBALOBJECTS.Sounds.PlayOnce("MenuSelect");

            // Trial status is checked again when the entry is selected. The returned watcher is
            // kept so Update can poll it until GuideExitHandler fires.
            if (m_TrialModeTracker.IsTrialMode)
            {
                m_GuideWatcher = HELPGENERIC.TryToShowMarketplace(ScreenManager, e.PlayerIndex, GuideExitHandler);
            }
        }
        /// <summary>
        /// Exit asks for confirmation; only Yes ends the game, and No just closes the box.
        /// </summary>
        private void meExitSelected(Object sender, MenuActionEventArgs<NO_TAG> e)
        {
            MessageBoxScreenYesNo messageBoxExit = new MessageBoxScreenYesNo(
                GLOBALSETTINGS.szLeavingApp, GLOBALSETTINGS.LeavingAppFont, GLOBALSETTINGS.fMsgBoxLeavingAppHeight, m_StandardMsgBoxGlyphs);
            messageBoxExit.Accepted += MsgBoxExitChoseYes;
            messageBoxExit.Cancelled += MsgBoxExitChoseNo;
            m_PlayerIndexTemp = e.PlayerIndex;
            this.ScreenManager.AddScreen(messageBoxExit, e.PlayerIndex);
        }

        private void MsgBoxExitChoseYes(object sender, PlayerIndexEventArgs args)
        {
            GLOBALOBJECTS.Game.Exit();
        }
        private void MsgBoxExitChoseNo(object sender, PlayerIndexEventArgs args)
        {
        }

        private void RemoveTrialModeOnlyMenuEntries()
        {
            // Selection returns to the first entry before the removal, so it cannot point past the
            // shortened list.
            selectedEntry = 0;
            MenuEntries.Remove(mePurchase);
        }
        private void CheckIfTrialModeChanged()
        {
            // The trial-only entry is removed only when the tracker reports a change.
            if (m_TrialModeTracker.CheckIfTrialModeChanged())
            {
                RemoveTrialModeOnlyMenuEntries();
            }
        }


        /// <summary>
        /// Runs when the guide closes: it rechecks trial status and drops the watcher, so Update
        /// stops polling it.
        /// </summary>
        private void GuideExitHandler(Object sender, EventArgs e)
        {
            CheckIfTrialModeChanged();
            m_GuideWatcher = null;
        }

        public override void HandleInputSummary(InputSummary inputSummary)
        {
            if (!bStillNeedToShowLawyerScreen)
            {
                PlayerIndex unusedPlayerIndex;
                for (int i = 0; i < inputSummary.InputActions.Count; i++)
                {
                    InputAction inputAction = inputSummary.InputActions[i];
                    // Back actions are marked processed before base handling sees the summary.
                    if (inputAction.InputActionType == InputActionType.Back)
                    {
                        inputAction.bProcessedFlag = true;
                    }
                }

                InputState inputState = inputSummary.InputState;

                // The shoulder buttons here toggle the logical grid overlay and post a test debug
                // message.
                if (inputState.IsNewButtonPress(Buttons.LeftShoulder, ControllingPlayer, out unusedPlayerIndex))
                {
                    GLOBALOBJECTS.GridComponent[GLOBALSETTINGS.GRID_INDEX_LOGICAL].bDrawGrid = !GLOBALOBJECTS.GridComponent[GLOBALSETTINGS.GRID_INDEX_LOGICAL].bDrawGrid;
                }
                if (inputState.IsNewButtonPress(Buttons.RightShoulder, ControllingPlayer, out unusedPlayerIndex))
                {
                    GLOBALOBJECTS.DebugMessageComponent.AddDebugMessage("Test message");
                }
                base.HandleInputSummary(inputSummary);
            }
        }

        public override void LoadContent(Microsoft.Xna.Framework.Content.ContentManager Content)
        {
        }

        
        public override void UnloadContent()
        {
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Base update runs first. The rest runs only while the screen is not hidden, so the
            // collage and avatars pause while it is hidden.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (ScreenState != Plank.ScreenState.Hidden)
            {
                if (bStillNeedToShowLawyerScreen)
                {
                    // Clearing the static flag before pushing the popup means the popup is pushed
                    // once, and it also unblocks HandleInputSummary.
                    bStillNeedToShowLawyerScreen = false;
                    ShowLawyerPopup();
                }
                if (m_GuideWatcher != null)
                {
                    m_GuideWatcher.Update();
                }

                m_ScrollingSpriteCollage.Update(gameTime);
                m_AvatarGroup.Update(gameTime);
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (ScreenState == ScreenState.Hidden)
            {
                return;
            }
            //-------
            // draw background stuff behind the menu
            spriteBatch.Begin();
            // Layers go collage, then avatars, then the menu via base.Draw, then the logo. Each
            // layer has its own Begin/End pair, so base.Draw can manage its own batch.
            m_ScrollingSpriteCollage.Draw(spriteBatch, Color.White);
            spriteBatch.End();

            spriteBatch.Begin();
            m_AvatarGroup.Draw(spriteBatch);
            spriteBatch.End();

            base.Draw(spriteBatch);
            spriteBatch.Begin();
            // The black copy is drawn at the shadow position first, so the white logo drawn next
            // sits on top of it.
            HELPSPRITE.DrawSpriteH(spriteBatch, SharedGraphics.m_TitleLogo, GLOBALSETTINGS.fTitleLogoHeight, GLOBALSETTINGS.vTitleLogoShadowPosition, GLOBALSETTINGS.fTitleLogoRotation, SpriteEffects.None, Color.Black);
            HELPSPRITE.DrawSpriteH(spriteBatch, SharedGraphics.m_TitleLogo, GLOBALSETTINGS.fTitleLogoHeight, GLOBALSETTINGS.vTitleLogoPosition, GLOBALSETTINGS.fTitleLogoRotation, SpriteEffects.None, Color.White);
            spriteBatch.End();
        }


    }
}
