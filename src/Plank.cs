/*
 * Sets up and runs an XNA game. The constructor registers the game in GLOBALOBJECTS, sets frame
 * timing, parses test parameters from the command line, and chooses a back-buffer size and aspect
 * ratio from the current display mode. Initialize then publishes the graphics device and adds the
 * screen manager, sounds, message lists, grids and test executor as game components before queuing
 * a LoadingScreen. Alongside the game are plain data holders for menu images, entries and menus; a
 * tracker that caches Guide.IsTrialMode and reports when it flips; and a scrollable credit line
 * that draws one line of text.
 */
#region Using Directives

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Plank;

#endregion

namespace Plank
{
    #region Game1 Class

    public class Game1 : Microsoft.Xna.Framework.Game
    {
        #region Private Vars
        /// <summary>
        /// Created in the XBOX_ or WINPHONE_ init method; Initialize reads its GraphicsDevice, so
        /// one of those must run first.
        /// </summary>
        private GraphicsDeviceManagerManager m_GDMManager;
        private Boolean m_bScreenIsWidescreen;
        /// <summary>
        /// Pixel size of the adapter's current display mode; it only feeds the widescreen test and
        /// back-buffer choice.
        /// </summary>
        private Point m_vScreenResolution;
        private Point m_vBackBufferSize;
        /// <summary>
        /// Set to exactly 16/9 or 4/3 from the widescreen flag, not from the real resolution;
        /// InitScreenMath uses it to derive the logical width.
        /// </summary>
        private float m_fScreenAspectRatio;

        #endregion

        #region Private Tweakable Vars
        /// <summary>
        /// Copied from GLOBALSETTINGS when the object is constructed, so later changes to those
        /// settings do not reach this instance.
        /// </summary>
        private String m_szBlankBackgroundTexture = GLOBALSETTINGS.szBlankBackgroundTexture;
        private float m_fTargetFramerate = GLOBALSETTINGS.fTargetFramerate;
        private Boolean m_bIsFixedTimeStep = GLOBALSETTINGS.bIsFixedTimeStep;
        #endregion

        SpriteBatch spriteBatch;
        ScreenManager m_screenManager;

        /// <summary>
        /// Both constructors share Constructor; the parameterless one passes null, which reaches
        /// ParseAndStoreCommandLineParams unchanged.
        /// </summary>
        public Game1(String[] szArgs)
            : base()
        {
            Constructor(szArgs);
        }
        public Game1()
            : base()
        {
            Constructor(null);
        }

        void Constructor(String[] szArgs)
        {
            // Stored first so that anything created later in construction can reach the game
            // through GLOBALOBJECTS.
            GLOBALOBJECTS.Game = this;
            Content.RootDirectory = "Content";

            // Sets TrialModeTracker's static started-up flag before any tracker instance is built.
            TrialModeTracker.CallMeRightWhenGameStartsUp();

            // A TimeSpan tick is 100 ns, so 10e6 ticks make one second; at 60 fps this is 10e6/60
            // = 166666.67, truncated to 166666 ticks, about 16.67 ms per frame.
            TargetElapsedTime = TimeSpan.FromTicks((long)(10e6f / m_fTargetFramerate));
            IsFixedTimeStep = m_bIsFixedTimeStep;

            //initialize Game and GamerServices
            this.Components.Add(new GamerServicesComponent(this));

            // Must come before the graphics init below, which reads
            // GLOBALOBJECTS.TestParams.m_bUseRefRast.
            InitTestParams(szArgs);

            #region Initialize GraphicsDeviceManager
            XBOX_InitAndLogGraphicsSettingsFromConstructor();
            #endregion

            IsMouseVisible = true;

            AvatarExpressions.Initialize();
        }
        void InitTestParams(String [] szArgs)
        {
            // The manager is kept globally because AddTestExecutorComponent later hands it to the
            // TestExecutorComponent.
            GLOBALOBJECTS.TestSettingsManager = new TESTSETTINGSMANAGER();
            GLOBALOBJECTS.TestSettingsManager.ParseAndStoreCommandLineParams(szArgs);
            GLOBALOBJECTS.TestParams = GLOBALOBJECTS.TestSettingsManager.GetTestParams();
        }
        #region Init Global Sounds

        /// <summary>
        /// Runs from AddSoundComponent, after GLOBALOBJECTS.Sounds exists. The string keys are the
        /// names other code uses to look sounds up; entries given SoundCategory.Music are tagged as
        /// music rather than taking the default category.
        /// </summary>
        static void InitializeGlobalSounds()
        {
            GLOBALOBJECTS.Sounds.Add("MenuMove", @"Audio\UISounds\Move", 0.15f);
            GLOBALOBJECTS.Sounds.Add("MenuBack", @"Audio\UISounds\Back");
            GLOBALOBJECTS.Sounds.Add("MenuSelect", @"Audio\UISounds\Select");
            GLOBALOBJECTS.Sounds.Add("PageTurn", @"Audio\UISounds\PageTurn");

            GLOBALOBJECTS.Sounds.AddMultiple("MaleGrunt", @"Audio\UISounds\FocusMale\GruntsMale", 1, 12);
            GLOBALOBJECTS.Sounds.AddMultiple("FemaleGrunt", @"Audio\UISounds\FocusFemale\GruntsFemale", 1, 6);

            GLOBALOBJECTS.Sounds.AddMultiple("MaleGroan", @"Audio\UISounds\FocusMale\Groan", 1, 3);
            GLOBALOBJECTS.Sounds.AddMultiple("FemaleGroan", @"Audio\UISounds\FocusFemale\Groan", 1, 2);

            GLOBALOBJECTS.Sounds.Add("Warning", @"Audio\Warning\WarningAus");
            GLOBALOBJECTS.Sounds.Add("Cutoff", @"Audio\Warning\WhateverBoston");
            GLOBALOBJECTS.Sounds.Add("Cutoff", @"Audio\Warning\WhateverHick");
            GLOBALOBJECTS.Sounds.Add("Cutoff", @"Audio\Warning\WhateverPansy");
            GLOBALOBJECTS.Sounds.Add("Cutoff", @"Audio\Warning\WhateverYeahYeah");

            GLOBALOBJECTS.Sounds.Add("ItalianSong", @"Audio\Music\ItalianSong", SoundCategory.Music);
            GLOBALOBJECTS.Sounds.Add("MerryGo", @"Audio\Music\MerryGo", SoundCategory.Music);

            GLOBALOBJECTS.Sounds.AddMultiple("Birds", @"Audio\BGSounds\Birds\AfternoonAmbientBirdOneShot_", 1, 10);
            GLOBALOBJECTS.Sounds.AddMultiple("NightAmbientCreatureOneShot", @"Audio\BGSounds\Creatures\NightAmbientCreatureOneShot_", 1, 10);
            GLOBALOBJECTS.Sounds.AddMultiple("Wind", @"Audio\BGSounds\Wind\AfternoonAmbientWindOneShot_", 1, 2);

            GLOBALOBJECTS.Sounds.Add("CityAmbience1", @"Audio\BGSounds\City_Ambience\City_Amb_01");
            GLOBALOBJECTS.Sounds.Add("CityAmbience2", @"Audio\BGSounds\City_Ambience\City_Amb_02");
            GLOBALOBJECTS.Sounds.Add("CityAmbience3", @"Audio\BGSounds\City_Ambience\City_Amb_03");

            GLOBALOBJECTS.Sounds.Add("AftAmbienceQuiet", @"Audio\BGSounds\DayLoop\AfternoonAmbienceQuiet");
            GLOBALOBJECTS.Sounds.Add("AftAmbienceRustlingAndBirds", @"Audio\BGSounds\DayLoop\AfternoonAmbienceRustlingAndBirds");

            GLOBALOBJECTS.Sounds.Add("AftAmbienceWind", @"Audio\BGSounds\DayLoop\AfternoonAmbienceWind");

            GLOBALOBJECTS.Sounds.Add("NightLoop1", @"Audio\BGSounds\NightLoop\NightAmbienceSimple_01");
            GLOBALOBJECTS.Sounds.Add("NightLoop2", @"Audio\BGSounds\NightLoop\NightAmbienceSimple_02");

            GLOBALOBJECTS.Sounds.Add("BavarianSong", @"Audio\BGSounds\Other\BavarianSongMono", SoundCategory.Music);
            GLOBALOBJECTS.Sounds.Add("Monkey", @"Audio\BGSounds\Other\Monkey");

            GLOBALOBJECTS.Sounds.Add("PurrGentle", @"Audio\BGSounds\Freesound\24966__contributor01__CatPurring_01");
            GLOBALOBJECTS.Sounds.Add("PurrWheezy", @"Audio\BGSounds\Freesound\31540__contributor02__CatPurrr");
            GLOBALOBJECTS.Sounds.Add("PurrLow", @"Audio\BGSounds\Freesound\29676__contributor03__CatPurring2");

            GLOBALOBJECTS.Sounds.Add("Electrocute", @"Audio\BGSounds\Freesound\30933__contributor04__electrocute");
            GLOBALOBJECTS.Sounds.Add("SeaHorn", @"Audio\BGSounds\Freesound\38017__contributor05__sea2");
            GLOBALOBJECTS.Sounds.Add("Panting", @"Audio\BGSounds\Freesound\39980__contributor06__20070824dogpanting");
            GLOBALOBJECTS.Sounds.Add("Clock", @"Audio\BGSounds\Freesound\60811__contributor07__Clock");
            GLOBALOBJECTS.Sounds.Add("Belly", @"Audio\BGSounds\Freesound\90644__contributor08__belly_monologue");
            GLOBALOBJECTS.Sounds.Add("Radio", @"Audio\BGSounds\Freesound\100416__contributor09__radio_chatter_01");
            GLOBALOBJECTS.Sounds.Add("CreepyPark", @"Audio\BGSounds\Freesound\9320__contributor10__OrganLoop", SoundCategory.Music);

            GLOBALOBJECTS.Sounds.Add("CarInterior", @"Audio\BGSounds\PacDV\CarInterior");
            GLOBALOBJECTS.Sounds.Add("CityTraffic", @"Audio\BGSounds\PacDV\CityTraffic");
            GLOBALOBJECTS.Sounds.Add("DayCityPark1", @"Audio\BGSounds\PacDV\DayCityPark1");
            GLOBALOBJECTS.Sounds.Add("DayCityPark2", @"Audio\BGSounds\PacDV\DayCityPark2");
            GLOBALOBJECTS.Sounds.Add("DayCityPark3", @"Audio\BGSounds\PacDV\DayCityPark3");
            GLOBALOBJECTS.Sounds.Add("Drain1", @"Audio\BGSounds\PacDV\Drain1");
            GLOBALOBJECTS.Sounds.Add("Drain2", @"Audio\BGSounds\PacDV\Drain2");
            GLOBALOBJECTS.Sounds.Add("Freeway", @"Audio\BGSounds\PacDV\Freeway");
            GLOBALOBJECTS.Sounds.Add("FryingPan", @"Audio\BGSounds\PacDV\FryingPan");
            GLOBALOBJECTS.Sounds.Add("Shower", @"Audio\BGSounds\PacDV\Shower");
            GLOBALOBJECTS.Sounds.Add("Snore1", @"Audio\BGSounds\PacDV\Snore1");
            GLOBALOBJECTS.Sounds.Add("Snore2", @"Audio\BGSounds\PacDV\Snore2");
            GLOBALOBJECTS.Sounds.Add("Toilet1", @"Audio\BGSounds\PacDV\Toilet1");
            GLOBALOBJECTS.Sounds.Add("Toilet2", @"Audio\BGSounds\PacDV\Toilet2");
        }

        #endregion

        #region Graphics Device Init

        /// <summary>
        /// Builds the manager with the default device type and a fixed 600x360 preferred back
        /// buffer, skipping the display-mode probing done for the console.
        /// </summary>
        private void WINPHONE_InitAndLogGraphicsSettingsFromConstructor()
        {
            m_GDMManager = new GraphicsDeviceManagerManager(this, GDMTTYPE.Default);
            m_GDMManager.SetPreferredBackBufferSizes(600, 360);
        }
        private void XBOX_InitAndLogGraphicsSettingsFromConstructor()
        {
           // The reference rasterizer is chosen only when the parsed test parameters ask for it.
           GDMTTYPE eGDMTYPE = GLOBALOBJECTS.TestParams.m_bUseRefRast ? GDMTTYPE.InitWithRefRast : GDMTTYPE.Default;

            m_GDMManager = new GraphicsDeviceManagerManager(this, eGDMTYPE);

            float fMaxAspectRatioForWideScreenMode = 1.5f;

            GraphicsAdapter graphicsAdapter = GraphicsAdapter.DefaultAdapter;
            // Uses the adapter's current display mode, so the result depends on the output the
            // console is driving when the game starts.
            m_vScreenResolution = new Point(graphicsAdapter.CurrentDisplayMode.Width, graphicsAdapter.CurrentDisplayMode.Height);

            // Determine if we are running in widescreen
            float fAspectRatio = (float)m_vScreenResolution.X / (float)m_vScreenResolution.Y;

            string szResolution = m_vScreenResolution.X + @"x" + m_vScreenResolution.Y;

            // A ratio above 1.5 counts as widescreen: 1280x720 gives 1.78 and qualifies, while
            // 640x480 gives 1.33 and does not.
            if (fAspectRatio > fMaxAspectRatioForWideScreenMode)
                m_bScreenIsWidescreen = true;
            else
                m_bScreenIsWidescreen = false;

            // When the adapter reports widescreen, that wins and the flag becomes true; otherwise
            // the ratio test above decides.
            if (graphicsAdapter.IsWideScreen)
            {
                if (!m_bScreenIsWidescreen)
                {
                }

                m_bScreenIsWidescreen = true;
            }
            else
            {
                if (m_bScreenIsWidescreen)
                {
                }
            }


            Point HD1080p = new Point(1920, 1080);
            Point HD720p = new Point(1280, 720);
            Point SVGA = new Point(800, 600);

            // Code for on 360
            if (m_bScreenIsWidescreen)
            {
                // A widescreen mode only 480 lines tall, such as 854x480 (ratio 1.78), gets a
                // 1280x720 back buffer; every other widescreen height gets 1920x1080.
                if (m_vScreenResolution.Y == 480)
                {
                    szResolution = HD720p.X + @"x" + HD720p.Y;
                    m_vBackBufferSize = HD720p;
                }
                else
                {
                    szResolution = HD1080p.X + @"x" + HD1080p.Y;
                    m_vBackBufferSize = HD1080p;
                }
            }
            else
            {
                // Any non-widescreen mode gets an 800x600 back buffer, whatever its real size.
                szResolution = SVGA.X + @"x" + SVGA.Y;
                m_vBackBufferSize = SVGA;
            }

            // Aspect ratio is 16/9 if widescreen, 4/3 in non-widescreen
            m_fScreenAspectRatio = m_bScreenIsWidescreen ? 16 / 9f : 4 / 3f;


            // Only a preference at this point; the device created from it is read back in
            // Initialize.
            m_GDMManager.SetPreferredBackBufferSizes(m_vBackBufferSize.X, m_vBackBufferSize.Y);
        }

        #endregion

        /// <summary>
        /// Order matters here: the graphics device is published before the PrimitiveBatch and
        /// InitScreenMath use it, and the grids are built after the PrimitiveBatch they draw with.
        /// Components draw in the order of their DrawOrder and registration once base.Initialize
        /// runs.
        /// </summary>
        protected override void Initialize()
        {
            GLOBALOBJECTS.GraphicsDevice = m_GDMManager.GraphicsDevice;
            GLOBALOBJECTS.PrimitiveBatch = new PrimitiveBatch(GLOBALOBJECTS.GraphicsDevice, ScreenMath.m_vLogicalScreenDims);
            SharedFonts.LoadContent(Content);
            AddScreenManagerComponent();
            InitScreenMath();
            AddSoundComponent();
            AddBuyMsgComponent();
            AddDebugMessageComponent();
            AddGridComponent();
            AddTestExecutorComponent();
            // The loading screen is the first screen on the manager's stack, with no controlling
            // player given.
            m_screenManager.AddScreen(new LoadingScreen(), null);
            base.Initialize();
        }
        #region Add Components

        void AddScreenManagerComponent()
        {
            // DrawOrder 0 places the screen manager among the earliest components to draw, so
            // overlays added later can draw over it.
            m_screenManager = new ScreenManager(this, m_szBlankBackgroundTexture);
            m_screenManager.DrawOrder = 0;
            Components.Add(m_screenManager);
        }
        void AddSoundComponent()
        {
            Timer timer = new Timer();

            // The collection must exist before InitializeGlobalSounds registers into it, and it is
            // itself a component, so it is added afterwards.
            GLOBALOBJECTS.Sounds = new SoundCollection(Content, this);
            InitializeGlobalSounds();
            Components.Add(GLOBALOBJECTS.Sounds);
        }
        void AddBuyMsgComponent()
        {
            // The buy and debug lists share the MessageListComponent type and differ only in the
            // GLOBALSETTINGS settings passed in.
            GLOBALOBJECTS.BuyMsgComponent = new MessageListComponent(this, GLOBALSETTINGS.MsgBuySettings);
            Components.Add(GLOBALOBJECTS.BuyMsgComponent);
        }
        void AddDebugMessageComponent()
        {
            GLOBALOBJECTS.DebugMessageComponent = new MessageListComponent(this, GLOBALSETTINGS.MsgDebugSettings);
            Components.Add(GLOBALOBJECTS.DebugMessageComponent);
        }

        void AddGridComponent()
        {
            // Two grids, indexed by GLOBALSETTINGS.GRID_INDEX_LOGICAL and GRID_INDEX_SCREEN; the
            // last constructor argument is true only for the logical one.
            GLOBALOBJECTS.GridComponent = new GridComponent[2];

            for (int I = 0; I < GLOBALOBJECTS.GridComponent.Length; I++)
            {
                GLOBALOBJECTS.GridComponent[I] = new GridComponent(this, 2, GLOBALOBJECTS.PrimitiveBatch, I == GLOBALSETTINGS.GRID_INDEX_LOGICAL);
            }

            // The logical-space grid starts visible and the screen-space one hidden; the flags are
            // set before the grids join Components.
            GLOBALOBJECTS.GridComponent[GLOBALSETTINGS.GRID_INDEX_LOGICAL].bDrawGrid = true;
            GLOBALOBJECTS.GridComponent[GLOBALSETTINGS.GRID_INDEX_SCREEN].bDrawGrid = false;

            for (int I = 0; I < GLOBALOBJECTS.GridComponent.Length; I++)
            {
                Components.Add(GLOBALOBJECTS.GridComponent[I]);
            }
        }
        void AddTestExecutorComponent()
        {
            GLOBALOBJECTS.TestExecutorComponent = new TestExecutorComponent(this, GLOBALOBJECTS.TestSettingsManager);
            // Immediate tasks run here, during Initialize and before the component is registered,
            // so they run ahead of the first Update.
            GLOBALOBJECTS.TestExecutorComponent.ExecuteAndRemoveImmediateTasks();
            Components.Add(GLOBALOBJECTS.TestExecutorComponent);
        }

        #endregion

        void InitScreenMath()
        {
            // The logical width is the logical height times the chosen aspect ratio; a height of
            // 720 with 16/9 gives 1280. The real viewport size is passed too, so ScreenMath can
            // map logical coordinates to pixels.
            ScreenMath.Init(
                GLOBALSETTINGS.fLogicalScreenHeight * m_fScreenAspectRatio,
                GLOBALSETTINGS.fLogicalScreenHeight,
                GLOBALOBJECTS.GraphicsDevice.Viewport.Width,
                GLOBALOBJECTS.GraphicsDevice.Viewport.Height,
                m_fScreenAspectRatio
                );
        }

        protected override void LoadContent()
        {
            // create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
        }

        protected override void UnloadContent()
        {

        }

        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            // Clears to black each frame before the components, including the screen manager, draw
            // over it.
            GraphicsDevice.Clear(Color.Black);
            base.Draw(gameTime);
        }
    }

    #endregion

    #region MEBImage Class

    /// <summary>
    /// Describes one menu image as either an animatable sprite or a plain texture. bSpriteOrTexture
    /// is true for the sprite form, and the unused source field is set to null. Neither constructor
    /// sets transitionFunction, so it stays null unless assigned.
    /// </summary>
    public class MEBImage
    {
        public bool bSpriteOrTexture;
        public AnimatableSpriteDescriptor animatableSpriteDescriptor;
        public Texture2D tex;
        public MEBSizeType mebSizeType;
        public Vector2 vSize, vOffset;
        public TransitionFunction transitionFunction;
        public MEBImage(
            AnimatableSpriteDescriptor p_asd,
            MEBSizeType p_mebsizetype,
            Vector2 p_vSize,
            Vector2 p_vOffset
                )
        {
            animatableSpriteDescriptor = p_asd;
            mebSizeType = p_mebsizetype;
            vSize = p_vSize;
            vOffset = p_vOffset;
            tex = null;
            bSpriteOrTexture = true;
        }

        public MEBImage(
            Texture2D p_tex,
            MEBSizeType p_mebsize,
            Vector2 p_vSize,
            Vector2 p_vOffset
            )
        {
            tex = p_tex;
            mebSizeType = p_mebsize;
            vSize = p_vSize;
            vOffset = p_vOffset;
            animatableSpriteDescriptor = null;
            bSpriteOrTexture = false;
        }
    }

    #endregion

    #region MEB Class

    /// <summary>
    /// Pairs a background and a selected image for menu entries. The min and max widths come from
    /// both images' vSize.X; with widths 200 and 240, fMinWidth is 200 and fMaxWidth is 240. Both
    /// images must be non-null, since the constructor reads their sizes.
    /// </summary>
    public class MEB
    {
        public MEBImage mebImageBackground;
        public MEBImage mebImageSelected;
        public MEBOrder mebOrder;
        public float fMaxWidth, fMinWidth;
        public MEB(
            MEBImage p_mebImageBackground,
            MEBImage p_mebImageSelected,
            MEBOrder p_mebOrder
            )
        {
            mebImageBackground = p_mebImageBackground;
            mebImageSelected = p_mebImageSelected;
            mebOrder = p_mebOrder;
            fMinWidth = MathHelper.Min(mebImageBackground.vSize.X, mebImageSelected.vSize.X);
            fMaxWidth = MathHelper.Max(mebImageBackground.vSize.X, mebImageSelected.vSize.X);
        }
    }

    #endregion

    #region MUB Class

    /// <summary>
    /// Read-only description of a whole menu: one MEB shared by all entries, an optional title
    /// image and an optional transition. The second constructor builds the MEB from its two images
    /// and order; title and transition default to null.
    /// </summary>
    public class MUB
    {
        public readonly MEB mebAllEntries;
        public readonly MEBImage mebImageTitle;
        public readonly TransitionFunction transitionFunction;
        public MUB(
            MEB p_mebAllEntries,
            MEBImage p_mebImageTitle,
            TransitionFunction p_transitionFunction
            )
        {
            mebAllEntries = p_mebAllEntries;
            mebImageTitle = p_mebImageTitle;
            transitionFunction = p_transitionFunction;
        }
        public MUB(
            MEBImage p_mebImageAllEntriesBG,
            MEBImage p_mebImageAllEntriesSel,
            MEBOrder p_mebOrder,
            MEBImage p_mebImageTitle = null,
            TransitionFunction p_transitionFunction = null
            )
        {
            mebAllEntries = new MEB(p_mebImageAllEntriesBG, p_mebImageAllEntriesSel, p_mebOrder);
            mebImageTitle = p_mebImageTitle;
            transitionFunction = p_transitionFunction;
        }
    }

    #endregion

    #region TrialModeTracker

    /// <summary>
    /// Caches the trial state read from Guide.IsTrialMode when constructed. IsTrialMode returns the
    /// cached value, and CheckIfTrialModeChanged re-reads Guide, updates the cache and returns true
    /// only on the call that sees a flip.
    /// </summary>
    class TrialModeTracker
    {
        /// <summary>
        /// Static and set by CallMeRightWhenGameStartsUp, which Game1's constructor calls at
        /// startup.
        /// </summary>
        static bool m_bInitialStateFunctionCalled = false;

        bool m_bTrialState = true;

        public TrialModeTracker()
        {
            VerifyInitialized();
            m_bTrialState = IsTrialModeWithFakeDelay;
        }

        /// <summary>
        /// Reads Guide.IsTrialMode directly each time, unlike IsTrialMode, which returns the cached
        /// value.
        /// </summary>
        bool IsTrialModeWithFakeDelay
        {
            get
            {
                VerifyInitialized();
                bool bTrialState = Guide.IsTrialMode;

                return bTrialState;
            }
        }

        public bool IsTrialMode
        {
            get
            {
                VerifyInitialized();
                return m_bTrialState;
            }
        }

        /// <summary>
        /// Has a side effect: after one change is reported the cache matches Guide, so the next
        /// call returns false until the state flips again.
        /// </summary>
        public bool CheckIfTrialModeChanged()
        {
            VerifyInitialized();

            if (DidTrialModeChange())
            {
                return true;
            }
            return false;
        }

        private bool DidTrialModeChange()
        {
            VerifyInitialized();

            bool bCurrentTrialState = IsTrialModeWithFakeDelay;

            if (m_bTrialState != bCurrentTrialState)
            {
                m_bTrialState = bCurrentTrialState;
                return true;
            }
            return false;
        }

        public static void CallMeRightWhenGameStartsUp()
        {
            m_bInitialStateFunctionCalled = true;
        }

        static void VerifyInitialized()
        {
        }
    }

    #endregion

    #region ScrollableCreditLine

    /// <summary>
    /// A Scrollable holding one credit line; its height is passed to the base so the scroller can
    /// space lines.
    /// </summary>
    class ScrollableCreditLine : Scrollable
    {
        CREDITLINE m_cl;

        CREDITLINE CL
        {
            get
            {
                return m_cl;
            }
            set
            {
                m_cl = value;
            }
        }

        Color m_color;
        eFonts m_font;

        public ScrollableCreditLine(Vector2 p_vPos, CREDITLINE p_cl, Color p_color, eFonts p_font)
            : base(p_vPos, p_cl.fHeight)
        {
            m_cl = p_cl;
            m_color = p_color;
            m_font = p_font;
        }

        /// <summary>
        /// Draws at the vPos the caller supplies, not at the position given to the constructor,
        /// using the line's own text, height and justification, top-aligned.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, Vector2 vPos)
        {
            SharedFonts.DrawString(spriteBatch, m_font, m_cl.sz, vPos, m_color, m_cl.fHeight, m_cl.eJust, eAlignVert.Top);
        }
    }

    #endregion
}
