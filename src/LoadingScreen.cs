/*
 * Runs the startup loading screen. LoadContent builds the progress bar and starts a background
 * thread. That thread loads animations, shared textures, avatars, sprites, effects, menu buttons,
 * license tables, scene descriptions and scene textures in a fixed order, naming each weighted
 * stage on a LoadProgressManager before the stage starts. Update and Draw run on the game thread
 * and only read what the loading thread publishes: Draw turns TotalPercentage into the bar
 * position, and Update waits for m_bContentLoaded, then pushes a StartScreen built from the loaded
 * scenes, licenses and avatar group and exits. Meanwhile the screen shows a warning image and
 * sound until a button press switches it to the controller diagram.
 */
using System;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.IO.IsolatedStorage;

namespace Plank
{
    class LoadingScreen : GameScreen
    {
        /// <summary>
        /// Written by the loading thread as its last step and polled by Update on the game thread.
        /// </summary>
        private bool m_bContentLoaded;
        private SceneDescriptor[] m_SceneDescriptors;
        private Dictionary<string, LicenseDescriptor> m_licenseDescriptors;
        private AvatarGroup m_AvatarGroup;
        /// <summary>
        /// Stage indices assigned to LoadProgressManager.CurrentItem; their order matches the order
        /// of the weights passed in LoadingThreadProc.
        /// </summary>
        private enum LoadableItems
        {
            Animations,
            Graphics,
            Avatars,
            SoundLicenses,
            PicLicenses,
            Scenes,
            SceneTextures,
            MAX
        }

        private LoadProgressManager m_LoadProgressManager;
        private ProgressBar m_ProgressBar;
        private enum State
        {
            Warning,
            Transition,
            Controller
        }
        /// <summary>
        /// Starts as Warning, the first enum member and so the field's default value.
        /// </summary>
        private State m_State;
        /// <summary>
        /// Its LerpValue drives the slide offsets in Draw during Transition; Update drops it once
        /// IsDone reports true.
        /// </summary>
        private MoveBase m_StateTransition;
        /// <summary>
        /// Created in Draw on the first frame that shows the skull, then stopped and cleared either
        /// by a button press or when loading ends.
        /// </summary>
        private IPlayableSound m_Warning;

        public LoadingScreen()
        {
        }

        public override void HandleInput(InputState input)
        {
            // Input is handled here only in the warning state, where any of the six listed buttons
            // jumps straight to Controller without passing through Transition; every other state
            // passes input to the base screen.
            if (m_State == State.Warning)
            {
                if(input.IsNewButtonPress(Buttons.X)
                    || input.IsNewButtonPress(Buttons.Y)
                    || input.IsNewButtonPress(Buttons.B)
                    || input.IsNewButtonPress(Buttons.A)
                    || input.IsNewButtonPress(Buttons.Start)
                    || input.IsNewButtonPress(Buttons.Back))
                {
                    m_State = State.Controller;
                    // m_Warning stays null until Draw has shown the skull, so a press before that
                    // changes state without playing the cutoff sound.
                    if (m_Warning != null)
                    {
						GLOBALOBJECTS.Sounds.PlayOnce("Cutoff", 0.3f);
                        m_Warning.StopAndDelete();
                        m_Warning = null;
                    }
                }
            }
            else
                base.HandleInput(input);
        }

        /// <summary>
        /// Runs on the loading thread with the ContentManager passed to Thread.Start; the as-cast
        /// yields null for any other argument.
        /// </summary>
        void LoadingThreadProc(object obj)
        {
            ContentManager content = obj as ContentManager;
            // The weights are listed in LoadableItems order and add up to 100.
            m_LoadProgressManager = new LoadProgressManager(
                3f, //Animations
                3f, //Graphics
                55f, //Avatars
                1f, //SoundLicenses
                1f, //PicLicenses
                1f, //Scenes
                36f //SceneTextures
                );
            ILoadProgressCurrentItem loadProgressCurrentItem = m_LoadProgressManager;

            // Each CurrentItem assignment comes before the stage it names, so progress reported by
            // the loader that follows is counted toward that stage.
            m_LoadProgressManager.CurrentItem = (int)LoadableItems.Animations;
            GLOBALOBJECTS.SharedAnimations = new SharedAnimations(content, GLOBALSETTINGS.szFullAnimationContentRootPath, GLOBALSETTINGS.szFullAnimationsFile, this.ScreenManager, false, loadProgressCurrentItem);
            m_LoadProgressManager.CurrentItem = (int)LoadableItems.Graphics;
            SharedGraphics.LoadContent(content, loadProgressCurrentItem);
            m_LoadProgressManager.CurrentItem = (int)LoadableItems.Avatars;
            // Only the avatar group gets the progress sink here; the sprites, effects and menu
            // buttons loaded after it report nothing and run under the Avatars stage.
            m_AvatarGroup = new AvatarGroup(32, loadProgressCurrentItem);
            SharedSprites.LoadContent(content);
            SharedEffects.LoadContent(content);
            // Initialize builds its images from SharedGraphics.m_MenuPlank, so it must follow
            // SharedGraphics.LoadContent.
            SharedMUBs.Initialize();

            m_LoadProgressManager.CurrentItem = (int)LoadableItems.SoundLicenses;
            LoadSoundLicenses(loadProgressCurrentItem);
            m_LoadProgressManager.CurrentItem = (int)LoadableItems.PicLicenses;
            LoadLicenses(loadProgressCurrentItem);
            m_LoadProgressManager.CurrentItem = (int)LoadableItems.Scenes;
            LoadScenes(loadProgressCurrentItem);
            m_LoadProgressManager.CurrentItem = (int)LoadableItems.SceneTextures;
            LoadSceneTextures(content, loadProgressCurrentItem);
            // Reads both the license dictionary and the scene array, so it has to follow
            // LoadLicenses and LoadScenes.
            VerifyLicenses();
            // Set last, so Update gives the results to StartScreen only after every stage, scene
            // textures included, has run.
            m_bContentLoaded = true;
        }

        public override void LoadContent(ContentManager Content)
        {
            // The bar's textures are loaded on the game thread before the loading thread starts,
            // so Draw can show the bar from the first frame.
            m_ProgressBar = new ProgressBar("Bitmaps\\Other\\ProgressBarBG", "Bitmaps\\Other\\ProgressBarFG", "Bitmaps\\Other\\ProgressKnob", Content);
            m_ProgressBar.SetBGPosAndHeight(GLOBALSETTINGS.vLoadingBarPos, GLOBALSETTINGS.fLoadingBarHeight);
            m_ProgressBar.SetIndicatorHeight(5);
            m_ProgressBar.Direction = GLOBALSETTINGS.LoadingBarDirection;
            m_ProgressBar.CurrentProgress = 0;
            ParameterizedThreadStart startThreadProc = new ParameterizedThreadStart(LoadingThreadProc);
            Thread loadingThread = new Thread(startThreadProc);
            loadingThread.Name = "Loading thread";
            // The thread is never joined; the only sign that it has finished is m_bContentLoaded.
            loadingThread.Start(Content);
        }

        private void LoadLicenses(ILoadProgressCurrentItem loadProgressCurrentItem)
        {
            Timer timer = new Timer();
            string szFile = GLOBALSETTINGS.szXMLLicenses;
            HELPSTORAGE.FileExists(szFile);
            // Reads the license table through HELPSTORAGE; each Row element becomes one
            // LicenseDescriptor.
            XElement licenses = XElement.Load(HELPSTORAGE.FileOpen(szFile));
            IEnumerable<XElement> licensesXML =

                from el in licenses.Elements("Row")
                select el;

            // Keyed by asset name; a later row for the same asset replaces the earlier one.
            m_licenseDescriptors = new Dictionary<string, LicenseDescriptor>(licensesXML.Count());
            int i = 0;
            foreach (XElement current in licensesXML)
            {
                LicenseDescriptor candidate = new LicenseDescriptor(current);
                m_licenseDescriptors[candidate.szAsset] = candidate;
                // The index is reported before it is incremented, so four rows give the calls 0,
                // 1, 2 and 3 out of 4.
                loadProgressCurrentItem.CurrentItemCompleted(i++, licensesXML.Count());
            }
        }

        private void LoadSoundLicenses(ILoadProgressCurrentItem loadProgressCurrentItem)
        {
            Timer timer = new Timer();

            string szFile = GLOBALSETTINGS.szXMLSoundLicenses;
            HELPSTORAGE.FileExists(szFile);
            XElement licenses = XElement.Load(HELPSTORAGE.FileOpen(szFile));
            IEnumerable<XElement> licensesXML =

                from el in licenses.Elements("Row")
                select el;
            // Sized to the row count, with each descriptor stored at its row's position in the
            // file; the progress calls follow the same 0 to count - 1 pattern as LoadLicenses.
            GLOBALOBJECTS.m_SoundLicenseDescriptors = new SoundLicenseDescriptor[licensesXML.Count()];

            int iCurrIndex = 0;
            foreach (XElement current in licensesXML)
            {
                GLOBALOBJECTS.m_SoundLicenseDescriptors[iCurrIndex] = new SoundLicenseDescriptor(current);
                loadProgressCurrentItem.CurrentItemCompleted(iCurrIndex, licensesXML.Count());
                ++iCurrIndex;
            }
        }

        /// <summary>
        /// Checks which licenses are used by the scenes.
        /// </summary>
        private void VerifyLicenses()
        {
            List<LicenseDescriptor> UsedLicenses = new List<LicenseDescriptor>(m_licenseDescriptors.Count);
            LicenseDescriptor scratchLicense;
            // Gathers the license entry keyed by each scene's background name. Scenes whose
            // background has no license row add nothing, and two scenes with the same background
            // add that license twice.
            foreach (SceneDescriptor scene in m_SceneDescriptors)
            {
                if (m_licenseDescriptors.TryGetValue(scene.szBG, out scratchLicense))
                {
                    UsedLicenses.Add(scratchLicense);
                }
            }
            foreach (LicenseDescriptor license in m_licenseDescriptors.Values)
            {
                UsedLicenses.Contains(license);
            }
        }

        /// <summary>
        /// Reads every SCENE element of the developer scene file, in file order, into the array
        /// used by LoadSceneTextures, VerifyLicenses and StartScreen.
        /// </summary>
        private void LoadScenes(ILoadProgressCurrentItem loadProgressCurrentItem)
        {
            Timer timer = new Timer();
            List<SceneDescriptor> scenes = new List<SceneDescriptor>();
            string szFile = GLOBALSETTINGS.szXMLScenesDeveloper;
            HELPSTORAGE.FileExists(szFile);
            XElement sceneDescriptors = XElement.Load(HELPSTORAGE.FileOpen(szFile));
            int currSceneIndex = 0;
            IEnumerable<XElement> sceneDescriptorsXML =

                from el in sceneDescriptors.Elements("SCENE")
                select el;
            foreach (XElement currentScene in sceneDescriptorsXML)
            {
                scenes.Add(new SceneDescriptor(currentScene));
                loadProgressCurrentItem.CurrentItemCompleted(currSceneIndex++, sceneDescriptorsXML.Count());
            }

            m_SceneDescriptors = scenes.ToArray();
        }

        private void LoadSceneTextures(ContentManager Content, ILoadProgressCurrentItem loadProgressCurrentItem)
        {
            Timer timer = new Timer();
            // Keyed by asset name. Scenes that share a background or foreground share its entry.
            GLOBALOBJECTS.TextureDictionary = new Dictionary<string, Texture2D>(m_SceneDescriptors.Length);
            int i = 0;
            foreach (SceneDescriptor currentScene in m_SceneDescriptors)
            {
                // Loaded from the Backgrounds content folder but stored under the bare szBG name,
                // which is the key other code looks up.
                Texture2D scratchTexture = Content.Load<Texture2D>("Backgrounds\\" + currentScene.szBG);
                GLOBALOBJECTS.TextureDictionary[currentScene.szBG] = scratchTexture;

                // A null szFG means the scene has no foreground layer, so only its background is
                // loaded.
                if (currentScene.szFG != null)
                {
                    scratchTexture = Content.Load<Texture2D>("Backgrounds\\" + currentScene.szFG);
                    GLOBALOBJECTS.TextureDictionary[currentScene.szFG] = scratchTexture;
                }
                loadProgressCurrentItem.CurrentItemCompleted(i++, m_SceneDescriptors.Length);
            }
        }

        public override void UnloadContent()
        {
        }


        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                   bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Created on the first update after the loading thread has set m_texButtonA; until
            // then the screen draws without it.
            if(TiledSpriteBackground == null)
                if (SharedGraphics.m_texButtonA != null)
                {
                    TiledSpriteBackground = new TiledSpriteBackground(SharedGraphics.m_texButtonA, 10f, Vector2.Zero);
                }

            // The warning is stopped here too, because loading can finish while the warning state
            // is still showing.
            if (m_bContentLoaded)
            {
                StartScreen start = new StartScreen(m_SceneDescriptors, m_licenseDescriptors, m_AvatarGroup);
                ScreenManager.AddScreen(start, null);
                if (m_Warning != null)
                {
                    m_Warning.StopAndDelete();
                    m_Warning = null;
                }
                this.ExitScreen();
            }
            else
            {
                if (m_State == State.Transition)
                {
                    // After IsDone the move is dropped, so in Controller state nothing may read
                    // m_StateTransition.
                    if (m_StateTransition.IsDone)
                    {
                        m_State = State.Controller;
                        m_StateTransition = null;
                    }
                }
                // While loading continues, each update blocks the game thread for 30 ms.
                Thread.Sleep(30);
            }
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            // m_LoadProgressManager is created by the loading thread, so a frame drawn before it
            // exists shows no progress.
            float percentage = (m_LoadProgressManager == null) ? 0 : m_LoadProgressManager.TotalPercentage;
            spriteBatch.Begin();

            Vector2 v2LeftFly = new Vector2(100, 0);
            Vector2 v2RightFly = new Vector2(-100f, 0);
            // In Transition the skull and warning text slide left by LerpValue times 100 pixels,
            // so a LerpValue of 0.5 gives an offset of (-50, 0); in Warning the product with
            // Vector2.Zero leaves them in place.
            if (m_State == State.Warning || m_State == State.Transition)
            {
                // The skull texture comes from the loading thread, so until it exists neither the
                // warning nor its sound appears.
                if (SharedGraphics.m_Skull != null)
                {
                    Vector2 v2RightShift;
                    if (m_State == State.Warning)
                        v2RightShift = v2RightFly * Vector2.Zero;
                    else
                        v2RightShift = v2RightFly * (new Vector2(m_StateTransition.LerpValue));

                    Vector2 v2FramePos = GLOBALSETTINGS.vLoadingWarningPos + v2RightShift;
                    HELPSPRITE.DrawSpriteH(spriteBatch, SharedGraphics.m_Skull, GLOBALSETTINGS.fLoadingWarningHeight,
                        v2FramePos, 0, SpriteEffects.None, Color.White);
                    Vector2 pos = v2FramePos + GLOBALSETTINGS.vWarningOffsetFromDiagram;
                    pos.Y += 20f;
                    pos.Y += 6;
                    SharedFonts.DrawString(spriteBatch, eFonts.Miramonte_Bold, GLOBALSETTINGS.szWarning,
                        pos, Color.White, GLOBALSETTINGS.fWarningTextHeight, eAlignHoriz.Center, eAlignVert.Center, false);
                    // The handle is kept so the sound starts only once, not on every frame.
                    if (m_Warning == null)
                    {
                        m_Warning = GLOBALOBJECTS.Sounds.GetPlayableSound("Warning");
                        m_Warning.Play();
                    }
                }
            }
            // The diagram's offset is (100, 0) times 1 - LerpValue, so it slides in from the right
            // as the skull leaves; a LerpValue of 0.5 gives (50, 0), and in Controller it sits at
            // vLoadingControllerPos.
            if (m_State == State.Controller || m_State == State.Transition)
            {
                if (SharedGraphics.m_ControllerDiagram != null)
                {
                    Vector2 v2LeftShift;
                    if (m_State == State.Controller)
                        v2LeftShift = v2LeftFly * Vector2.Zero;
                    else
                        v2LeftShift = v2LeftFly * (new Vector2(1f - m_StateTransition.LerpValue));

                    HELPSPRITE.DrawSpriteH(spriteBatch, SharedGraphics.m_ControllerDiagram, GLOBALSETTINGS.fLoadingControllerHeight,
                        GLOBALSETTINGS.vLoadingControllerPos + v2LeftShift, 0, SpriteEffects.None, Color.White);
                }
            }
            // Copied every frame whatever the state, so the bar keeps advancing during the warning
            // as well.
            m_ProgressBar.CurrentProgress = percentage;
            m_ProgressBar.Draw(spriteBatch, Color.White);
            SharedFonts.DrawString(spriteBatch, eFonts.Miramonte_Bold, "Loading", GLOBALSETTINGS.vLoadingTextPos, Color.White, GLOBALSETTINGS.fLoadingTextHeight, eAlignHoriz.Center, eAlignVert.Center, false);
            spriteBatch.End();
        }
    }












    /// <summary>
    /// Static holder for three MUB objects built from the menu plank texture; the properties return
    /// null until Initialize has run.
    /// </summary>
    public static class SharedMUBs
    {
        private static MUB m_MUBStart;
        private static MUB m_MUBSlideshowLeft;
        private static MUB m_MUBSSOptionsCenter;
        private static bool m_bInitialized = false;

        public static void Initialize()
        {
            Vector2 v2 = new Vector2(0.5f);
            Vector2 v2Selected = new Vector2(1.3f, 1.1f);
            Vector2 v2Deselected = new Vector2(1.3f, 1.1f);
            Vector2 v2POff = new Vector2(-2f, 0f);
            // The begin image is passed as the fourth argument to two of the MUBs, so both share
            // one instance.
            MEBImage begin = new MEBImage(SharedGraphics.m_MenuPlank, MEBSizeType.Variable, v2Selected, Vector2.Zero);
            MEBImage go = new MEBImage(SharedGraphics.m_MenuPlank, MEBSizeType.Variable, new Vector2(2f, 1f), Vector2.Zero * 2);
            MEBImage back = new MEBImage(SharedGraphics.m_MenuPlank, MEBSizeType.Variable, new Vector2(2f, 1f), Vector2.Zero * 2);
            // Both images use size (2, 1) and zero offsets, since Vector2.Zero * 2 is still zero.
            m_MUBStart = new MUB
                (go, back, MEBOrder.SelectedOnTop);


            MEBImage left = new MEBImage(SharedGraphics.m_MenuPlank, MEBSizeType.Variable, v2Selected, v2POff);
            MEBImage right = new MEBImage(SharedGraphics.m_MenuPlank, MEBSizeType.Variable, v2Selected, v2POff);
            m_MUBSlideshowLeft = new MUB(left, right, MEBOrder.SelectedOnTop, begin);

            MEBImage ss = new MEBImage(SharedGraphics.m_MenuPlank, MEBSizeType.Variable, v2Selected, Vector2.Zero);
            MEBImage cp = new MEBImage(SharedGraphics.m_MenuPlank, MEBSizeType.Variable, v2Selected, Vector2.Zero);
            m_MUBSSOptionsCenter = new MUB(ss, cp, MEBOrder.SelectedOnTop, begin);

            m_bInitialized = true;
        }

        public static MUB MUBMenuPlank { get { return m_MUBStart; } }
        public static MUB MUBSlideshowLeft { get { return m_MUBSlideshowLeft; } }
        public static MUB MUBSSOptionsCenter { get { return m_MUBSSOptionsCenter; } }
    }
}
