/*
 * Drives the slideshow through the shared GameHost fixture, one fresh slideshow per test. xUnit
 * builds a new instance for each test, so the constructor returns to the title, picks Start,
 * accepts the not-signed-in question and ticks until a SlideShow is on top. Tests then feed
 * made-up input to that screen or choose its menu entries. They check the outcome by reading
 * private fields by name through Peek.Field. The game is shared by the "Game" collection, so a
 * test that redirects the console or turns on category logging puts both back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Plank.Tests
{
    /// <summary>
    /// What the slideshow does, started from the title screen as a player who is not signed in.
    /// </summary>
    [Collection("Game")]
    public class SlideShowTests
    {
        readonly GameHost m_Host;
        /// <summary>
        /// The slideshow captured by the constructor; every helper and test that reads fields reads
        /// them from this screen.
        /// </summary>
        readonly SlideShow m_SlideShow;

        public SlideShowTests(GameHost host)
        {
            m_Host = host;
            m_SlideShow = StartFromTheTitle();
        }

        SlideShow StartFromTheTitle()
        {
            m_Host.BackToTitle();
            m_Host.Choose(m_Host.Title, "Start");
            // With no player signed in, Start raises a Yes/No question, and Enter accepts it;
            // without this step the slideshow never appears.
            m_Host.Input(m_Host.Top<MessageBoxScreenYesNo>(), MadeInput.Press(Keys.Enter));
            // The move from title to slideshow takes several frames, so the host ticks until a
            // SlideShow is on top.
            m_Host.TickUntil(() => m_Host.Top<SlideShow>() != null);
            return m_Host.Top<SlideShow>();
        }

        int SceneIndex
        {
            // Fields are found by name at run time, so renaming them in SlideShow breaks these
            // tests only when they run.
            get { return Peek.Field<int>(m_SlideShow, "m_iSceneIndex"); }
        }

        ActiveScene Scene
        {
            get { return Peek.Field<ActiveScene>(m_SlideShow, "m_ActiveScene"); }
        }

        void Press(params Buttons[] buttons)
        {
            m_Host.Input(m_SlideShow, MadeInput.Press(buttons));
            // Two ticks after the input give the screen frames to act on it before any field is
            // read.
            m_Host.Tick(2);
        }

        [Fact]
        public void ShouldersStepThroughTheScenesAndWrapAround()
        {
            Assert.Equal(0, SceneIndex);
            Assert.Equal("Rooftop", Scene.m_CurrentSceneDescriptor.szBG);
            // The first scene starts with two background sound players.
            Assert.Equal(2, Peek.Field<SoundGroupPlayer[]>(Scene, "m_BackgroundSounds").Length);

            Press(Buttons.RightShoulder);
            Assert.Equal(1, SceneIndex);
            Assert.Equal("ParkBench", Scene.m_CurrentSceneDescriptor.szBG);

            // Left shoulder steps back from 1 to 0, then the left trigger wraps backward from 0 to
            // 7.
            Press(Buttons.LeftShoulder);
            Press(Buttons.LeftTrigger);
            Assert.Equal(7, SceneIndex);

            // The right trigger wraps forward from 7 to 0, so the test takes 7 as the last scene
            // index.
            Press(Buttons.RightTrigger);
            Assert.Equal(0, SceneIndex);
        }

        [Fact]
        public void PlayPausesAndYHidesTheMenu()
        {
            // The Play entry turns auto-advance on, and the Pause entry then turns it off again.
            m_Host.Choose(m_SlideShow, "Play Slideshow");
            Assert.True(Peek.Field<SlideShowState>(m_SlideShow, "m_SlideShowState").AutoAdvance);
            m_Host.Choose(m_SlideShow, "Pause Slideshow");
            Assert.False(Peek.Field<SlideShowState>(m_SlideShow, "m_SlideShowState").AutoAdvance);

            Press(Buttons.Y);
            Assert.Equal(MenuVisibilityState.Invisible, Peek.Field<MENUVISIBILITYSTATE>(m_SlideShow, "m_MenuVisibilityState").GetState());
        }

        [Fact]
        public void HoldingStillInTrialEndsAfterItsLimitWithTheBuyMessage()
        {
            // Its focus states are logged, category first once a test command turns that on.
            TESTSETTINGSMANAGER manager = new TESTSETTINGSMANAGER();
            // The test command turns on category-prefixed logging, and the executor runs it at
            // once so it holds for the X press below.
            manager.ParseAndStoreCommandLineParams(new[] { "loggingenableprependcategory:6" });
            new TestExecutorComponent(m_Host.Game, manager).ExecuteAndRemoveImmediateTasks();
            StringWriter console = new StringWriter();
            TextWriter stdout = Console.Out;
            // Console output is captured so the test can find the focus-timer log line; the
            // finally block restores stdout and turns category logging off for the tests that
            // follow.
            Console.SetOut(console);
            try
            {
                m_Host.Input(m_SlideShow, MadeInput.Press(Buttons.X));
                m_Host.Tick(1);
            }
            finally
            {
                Console.SetOut(stdout);
                LOGGING.DisableCategoryLogging();
            }
            Assert.Contains("HelpSt: Start() has been called", console.ToString());
            // The X press started a trial focus timer, which stays set while X is held.
            Assert.NotNull(Peek.Field<MoveBase>(m_SlideShow, "m_TrialFocusTimer"));

            // 3100 ms passes the hold limit; the next input lets the screen act on it.
            m_Host.Wait(3100);
            InputState held = MadeInput.Press(Buttons.X);
            // Copying the current pad state into the last one makes X read as held, not newly
            // pressed.
            held.LastGamePadStates[0] = held.CurrentGamePadStates[0];
            m_Host.Input(m_SlideShow, held);

            // Once the limit has passed, the timer is cleared and the buy message component gets
            // the no-hold-still message.
            Assert.Null(Peek.Field<MoveBase>(m_SlideShow, "m_TrialFocusTimer"));
            Assert.Contains(GLOBALSETTINGS.szNoHoldStillMsg[0], Peek.Field<string[]>(GLOBALOBJECTS.BuyMsgComponent, "m_szDebugMessages"));
        }

        [Fact]
        public void StartShowsThePhotoInfoOfTheSceneAndBackShowsHelp()
        {
            // Stepping to scene 1, ParkBench, makes the licence screen show that scene's photo
            // title.
            Press(Buttons.RightShoulder);
            m_Host.Input(m_SlideShow, MadeInput.Press(Buttons.Start));
            LicenseScreen licence = m_Host.Top<LicenseScreen>();
            Assert.NotNull(licence);
            Assert.Contains("\"Bench in the Park\"", Peek.Field<string[]>(licence, "m_szColumn1Values"));

            // The licence screen is now on top, so a fresh slideshow is started, and Back on it
            // opens the help screen.
            m_Host.Input(StartFromTheTitle(), MadeInput.Press(Buttons.Back));
            Assert.NotNull(m_Host.Top<HelpScreen>());
        }

        [Fact]
        public void BAsksAndYesGoesBackToTheTitleWithItsMusic()
        {
            Press(Buttons.B);
            MessageBoxScreenYesNo question = m_Host.Top<MessageBoxScreenYesNo>();
            Assert.NotNull(question);

            // A answers yes; the title's background music is then checked as playing again.
            m_Host.Input(question, MadeInput.Press(Buttons.A));
            m_Host.TickUntil(() => m_Host.Top<StartScreen>() != null);
            Assert.Equal(SoundState.Playing, Peek.Field<IPlayableSound>(m_Host.Title, "m_BackgroundMusic").State);
        }

        [Fact]
        public void ChosenMusicComesBackToTheSlideShowAndPlays()
        {
            m_Host.Choose(m_SlideShow, "Choose Music");
            MusicChoices choices = m_Host.Top<MusicChoices>();
            Assert.NotNull(choices);

            // Choosing a track returns to the slideshow, stores it in the options and starts its
            // music.
            m_Host.Choose(choices, "Happy");
            m_Host.TickUntil(() => m_Host.Top<SlideShow>() != null);
            Assert.Equal(BackgroundMusic.Happy, Peek.Field<OPTIONS>(m_SlideShow, "m_Options").BGM);
            IPlayableSound music = Peek.Field<IPlayableSound>(m_SlideShow, "m_BackgroundMusic");
            Assert.Equal(SoundState.Playing, music.State);

            m_Host.Choose(m_SlideShow, "Choose Music");
            m_Host.Choose(m_Host.Top<MusicChoices>(), "Off");
            // Choosing Off leaves the slideshow with no background music object at all.
            Assert.Null(Peek.Field<IPlayableSound>(m_SlideShow, "m_BackgroundMusic"));
        }

        [Fact]
        public void KeptOptionsComeBackToTheSlideShow()
        {
            m_Host.Choose(m_SlideShow, "Options");
            OptionsMenuScreen options = m_Host.Top<OptionsMenuScreen>();
            Assert.NotNull(options);

            // Each entry's text shows its current value, so choosing "<No>" turns auto-advance on
            // and choosing "<On>" turns sound effects off.
            m_Host.Choose(options, "Auto Advance: <No>");
            m_Host.Choose(options, "Sound Effects: <On>");
            m_Host.Choose(options, "Keep Settings And Exit");

            OPTIONS kept = Peek.Field<OPTIONS>(m_SlideShow, "m_Options");
            Assert.True(kept.bAutoAdvance);
            Assert.False(kept.bAudio);
            // Keeping the settings applies them to the slideshow state, the scene's background
            // sounds and the play/pause entry, which now offers Pause.
            Assert.True(Peek.Field<SlideShowState>(m_SlideShow, "m_SlideShowState").AutoAdvance);
            Assert.False(Scene.BackgroundSoundsEnabled);
            Assert.Equal("Pause Slideshow", Peek.Field<MenuEntry>(m_SlideShow, "meSlideshowPlayPause").Text);
        }
    }
}
