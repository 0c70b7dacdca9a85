/*
 * Checks screen transitions, popup and cover rules, menu navigation, held-input repeats, sprite
 * sheet cells, progress bar drawing, sound volume and deletion, loaded content and test command
 * execution on a running game. GameHost comes from the xUnit "Game" collection, so one host serves
 * every test here and each test starts back at the title screen. Actions go through m_Host.Run,
 * frames advance with Tick, TickUntil and Wait, and private members are read through Peek.Field or
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Plank.Tests
{
    /// <summary>
    /// The rules of screens, menus, sounds, content and test commands, on the running game.
    /// </summary>
    [Collection("Game")]
    public class ScreenRuleTests
    {
        /// <summary>
        /// A single collection fixture instance, shared with the other tests in the "Game"
        /// collection.
        /// </summary>
        readonly GameHost m_Host;

        public ScreenRuleTests(GameHost host)
        {
            m_Host = host;
            // Returning to the title first keeps screens or selections left by an earlier test
            // from changing this one.
            m_Host.BackToTitle();
        }

        /// <summary>
        /// A screen that only counts the input it gets.
        /// </summary>
        class CountingScreen : GameScreen
        {
            /// <summary>
            /// Counts HandleInput calls, so a test can tell which screen got the frame's input.
            /// </summary>
            public int InputCount;

            public CountingScreen(double fOnSeconds, double fOffSeconds, bool bPopup)
            {
                TransitionOnTime = TimeSpan.FromSeconds(fOnSeconds);
                TransitionOffTime = TimeSpan.FromSeconds(fOffSeconds);
                IsPopup = bPopup;
            }

            public override void HandleInput(InputState input)
            {
                InputCount++;
            }
        }

        /// <summary>
        /// A menu that has no entries.
        /// </summary>
        class EmptyMenu : MenuScreen
        {
            public EmptyMenu()
                : base("", 0, 0, eAlignHoriz.Left, MenuVerticalAlignment.Top, null)
            {
            }
        }

        [Fact]
        public void ScreensTransitionOnAndOffOverTheirTimes()
        {
            // With 0.3 s each way, one tick leaves the screen part way in, with alpha below 255;
            // alpha reaches 255 once it is Active.
            CountingScreen screen = new CountingScreen(0.3, 0.3, false);
            m_Host.Run(() => m_Host.Screens.AddScreen(screen, null));
            m_Host.Tick(1);
            Assert.Equal(ScreenState.TransitionOn, screen.ScreenState);
            Assert.True(screen.TransitionAlpha < 255);

            m_Host.TickUntil(() => screen.ScreenState == ScreenState.Active);
            Assert.Equal(255, screen.TransitionAlpha);

            // ExitScreen starts TransitionOff, and the screen stays in the manager's list until
            // that transition completes.
            m_Host.Run(() => screen.ExitScreen());
            m_Host.Tick(1);
            Assert.Equal(ScreenState.TransitionOff, screen.ScreenState);
            Assert.Contains(screen, m_Host.Screens.GetScreens());
            m_Host.TickUntil(() => !m_Host.Screens.GetScreens().Contains(screen));

            // With zero transition times, ExitScreen removes the screen within the same Run,
            // before any tick.
            CountingScreen instant = new CountingScreen(0, 0, false);
            m_Host.Run(() => m_Host.Screens.AddScreen(instant, null));
            m_Host.Run(() => instant.ExitScreen());
            Assert.DoesNotContain(instant, m_Host.Screens.GetScreens());
        }

        [Fact]
        public void APopupLeavesTheScreenBelowShownAndAFullScreenHidesIt()
        {
            // Under a popup the title stays Active, so it is still drawn, but IsActive turns
            // false, so it gets no input.
            CountingScreen popup = new CountingScreen(0, 0, true);
            m_Host.Run(() => m_Host.Screens.AddScreen(popup, null));
            m_Host.Tick(2);
            Assert.Equal(ScreenState.Active, m_Host.Title.ScreenState);
            Assert.False(m_Host.Title.IsActive);

            // A full screen on top hides both the title and the popup below it.
            CountingScreen full = new CountingScreen(0, 0, false);
            m_Host.Run(() => m_Host.Screens.AddScreen(full, null));
            m_Host.TickUntil(() => m_Host.Title.ScreenState == ScreenState.Hidden);
            Assert.Equal(ScreenState.Hidden, popup.ScreenState);

            // Only the topmost active screen gets the frame's input.
            Assert.True(full.InputCount > 0);
            // Further ticks must not raise the popup's count, because only the topmost active
            // screen gets input.
            int iPopupInput = popup.InputCount;
            m_Host.Tick(3);
            Assert.Equal(iPopupInput, popup.InputCount);
        }

        [Fact]
        public void MenuHighlightWrapsAtBothEnds()
        {
            // Reads the private selectedEntry and menuEntries fields, since the menu shows neither
            // publicly.
            Func<int> selected = () => Peek.Field<int>(m_Host.Title, "selectedEntry");
            int iCount = Peek.Field<List<MenuEntry>>(m_Host.Title, "menuEntries").Count;
            Assert.Equal(0, selected());

            // Up from entry 0 wraps to the last entry, and DPadDown from the last wraps to 0, so
            // keyboard and gamepad both drive the highlight.
            m_Host.Input(m_Host.Title, MadeInput.Press(Keys.Up));
            Assert.Equal(iCount - 1, selected());
            m_Host.Input(m_Host.Title, MadeInput.Press(Buttons.DPadDown));
            Assert.Equal(0, selected());

            // A page move clamps instead.
            m_Host.Input(m_Host.Title, MadeInput.Press(Keys.PageDown));
            // PageDown stops at the last entry and PageUp at the first instead of wrapping.
            Assert.Equal(iCount - 1, selected());
            m_Host.Input(m_Host.Title, MadeInput.Press(Keys.PageUp));
            Assert.Equal(0, selected());

            // A menu with no entries takes the moves and still draws.
            EmptyMenu empty = new EmptyMenu();
            // Up and Down on a menu with zero entries, then two frames of drawing, must finish
            // without an exception.
            m_Host.Run(() => m_Host.Screens.AddScreen(empty, null));
            m_Host.Input(empty, MadeInput.Press(Keys.Up));
            m_Host.Input(empty, MadeInput.Press(Keys.Down));
            m_Host.Tick(2);
        }

        [Fact]
        public void ADirectionHeldLongerThanTheDelayRepeatsEvenPastASecond()
        {
            // DPadLeft is pressed with a 1000 ms repeat delay, and its held time is backdated by
            // 2.5 s.
            InputState input = MadeInput.Press(Buttons.DPadLeft);
            input.SetDelay(1000);
            // Held since two and a half seconds ago.
            Peek.Field<DateTime[]>(input, "dtLastDPadLeftHeld")[0] = DateTime.Now.AddSeconds(-2.5);
            // 2500 ms exceeds the 1000 ms delay, so slot 0 must report the direction as held.
            input.UpdateProcessHolds();
            Assert.True(input.bDPadLeftHeld[0]);
        }

        [Fact]
        public void SpritesFindTheirCellInTheSheetAndAnEndedOneStaysOnItsLastFrame()
        {
            // GetCurrentRectangle is private, so it is reached by reflection and invoked on each
            // sprite.
            MethodInfo cell = typeof(AnimatableSprite).GetMethod("GetCurrentRectangle", BindingFlags.NonPublic | BindingFlags.Instance);
            m_Host.Run(() =>
            {
                // Four 16-pixel cells in a row, at ten frames a second.
                using (Texture2D sheet = new Texture2D(m_Host.Game.GraphicsDevice, 64, 16))
                {
                    // A single-sheet sprite with four 16×16 cells, played without looping.
                    AnimatableSprite single = new AnimatableSprite(sheet, new Point(16, 16), 4, 10);
                    single.Play(false);
                    single.Update(new GameTime());
                    // At 10 frames a second, 1 s covers 10 frames, more than the 4 available, so
                    // the sprite ends on its last cell at x = 3 × 16 = 48.
                    single.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1)));
                    Assert.Equal(SpriteAnimationStatus.Ended, single.Status);
                    Assert.Equal(new Rectangle(48, 0, 16, 16), (Rectangle)cell.Invoke(single, null));

                    AnimatableSprite multi = new AnimatableSprite(new Point(16, 16));
                    // A named animation added to a sprite built only from a cell size, played with
                    // looping.
                    multi.Add(sheet, 4, "Walk", 10);
                    multi.Play(true);
                    multi.Update(new GameTime());
                    // 250 ms at 10 frames a second is 2.5 frames, which falls on frame 2, so the
                    // cell starts at x = 2 × 16 = 32.
                    multi.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(250)));
                    Assert.Equal(new Rectangle(32, 0, 16, 16), (Rectangle)cell.Invoke(multi, null));
                }
            });
        }

        [Fact]
        public void AProgressBarWithoutAFillDrawsInEitherOrder()
        {
            m_Host.Run(() =>
            {
                // No fill texture is given between the background and the knob.
                ProgressBar bar = new ProgressBar(SharedGraphics.m_ProgressBarBG, null, SharedGraphics.m_ProgressKnob);
                bar.SetBGPosAndHeight(Vector2.Zero, 5);
                bar.SetIndicatorHeight(5);
                bar.CurrentProgress = 50;
                SpriteBatch batch = m_Host.Screens.SpriteBatch;
                // Draws once in each order inside its own Begin and End; the test passes if
                // neither draw throws.
                foreach (ProgressBarDrawOrder order in new[] { ProgressBarDrawOrder.StaticOnBottom, ProgressBarDrawOrder.StaticOnTop })
                {
                    bar.DrawOrder = order;
                    batch.Begin();
                    bar.Draw(batch, Color.White);
                    batch.End();
                }
            });
        }

        [Fact]
        public void SoundsPlayStopAndTakeLocalTimesGlobalVolume()
        {
            SoundCollection sounds = GLOBALOBJECTS.Sounds;
            m_Host.Run(() =>
            {
                IPlayableSound music = sounds.GetPlayableSound("ItalianSong");
                music.IsLooped = true;
                music.VolumeLocal = 0.5f;
                music.Play();
                // The instance's volume is local times global: 0.5 × 0.5 = 0.25, compared to three
                // decimal places.
                sounds.VolumeGlobal = 0.5f;
                Assert.Equal(SoundState.Playing, music.State);
                Assert.Equal(0.25f, Peek.Field<SoundEffectInstance>(music, "m_SEInstance").Volume, 3);

                // AlwaysMuteMusic forces the instance volume to 0, and clearing it restores 0.25,
                // so muting keeps the local and global values.
                sounds.AlwaysMuteMusic = true;
                Assert.Equal(0f, Peek.Field<SoundEffectInstance>(music, "m_SEInstance").Volume);
                sounds.AlwaysMuteMusic = false;
                Assert.Equal(0.25f, Peek.Field<SoundEffectInstance>(music, "m_SEInstance").Volume, 3);
                // Global volume goes back to 1 so the shared sound collection does not carry this
                // test's setting into later tests.
                sounds.VolumeGlobal = 1f;

                music.Stop();
                Assert.Equal(SoundState.Stopped, music.State);

                // Deleted too: a sound that never played, even once pausing made its instance.
                IPlayableSound unplayed = sounds.GetPlayableSound("ItalianSong");
                unplayed.PauseLocal = true;
                // Both deletions take effect on the next sounds.Update, after which the total must
                // drop by exactly 2.
                int iSounds = sounds.TotalSounds;
                music.StopAndDelete();
                unplayed.StopAndDelete();
                sounds.Update(new GameTime());
                Assert.Equal(iSounds - 2, sounds.TotalSounds);
            });
        }

        [Fact]
        public void EveryAssetTheGameLoadsCameFromTheBuiltContent()
        {
            // Every public static Texture2D field of SharedGraphics must be loaded, and the field
            // name labels any failure.
            foreach (FieldInfo field in typeof(SharedGraphics).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(Texture2D)))
            {
                Assert.True(field.GetValue(null) != null, field.Name);
            }
            Assert.All(SharedFonts.m_Fonts, Assert.NotNull);
            // Text with "©" is drawn in the no-kerning font, whose space must have a width.
            Assert.True(SharedFonts.m_Fonts[(int)eFonts.Miramonte_Bold_NK].MeasureString(" ").X > 0);
            // Effect parameters are looked up by name, so a missing parameter shows up here as
            // null.
            Assert.NotNull(SharedEffects.m_SpriteEffect.Parameters["MatrixTransform"]);
            foreach (string szParameter in new[] { "fBlur", "iNumSamples", "fMult", "MatrixTransform" })
            {
                Assert.NotNull(SharedEffects.m_Blur.Parameters[szParameter]);
            }
            // Every sound name that Game1 registers, numbered ones included.
            Assert.Equal(90, Peek.Field<System.Collections.IDictionary>(GLOBALOBJECTS.Sounds, "m_Dictionary").Count);
        }

        [Fact]
        public void TestCommandsRunOneAfterAnotherAsTheirConditionsAreMet()
        {
            TESTSETTINGSMANAGER manager = new TESTSETTINGSMANAGER();
            // Of these five arguments, three commands remain after ExecuteAndRemoveImmediateTasks,
            // and the final index of 3 means all three have run.
            manager.ParseAndStoreCommandLineParams(new[] { "Sleep:200", "loggingenableall:x", "NoSuchCommand:1", "ScreenSelect:Credits", "Sleep:0" });

            TestExecutorComponent executor = m_Host.Run(() =>
            {
                TestExecutorComponent created = new TestExecutorComponent(m_Host.Game, manager);
                created.ExecuteAndRemoveImmediateTasks();
                created.Initialize();
                return created;
            });
            Assert.Equal(3, manager.GetTestCommandList().Count);

            // Menu screens take the entry to select from the game's executor.
            TestExecutorComponent gameExecutor = GLOBALOBJECTS.TestExecutorComponent;
            // The test's executor is swapped in because menu screens ask
            // GLOBALOBJECTS.TestExecutorComponent which entry to select; the finally block puts
            // the game's own executor back.
            GLOBALOBJECTS.TestExecutorComponent = executor;
            try
            {
                // Two updates within the 200 ms sleep leave the index at 0, and the title stays on
                // top.
                m_Host.Run(() => executor.Update(new GameTime()));
                m_Host.Run(() => executor.Update(new GameTime()));
                Assert.Equal(0, Peek.Field<int>(executor, "m_iCurrentCommand"));
                m_Host.Tick(2);
                Assert.NotNull(m_Host.Top<StartScreen>());

                // Once the sleep is over, the title selects Credits on its next frame.
                m_Host.Wait(250);
                for (int i = 0; i < 8 && Peek.Field<int>(executor, "m_iCurrentCommand") < 3; i++)
                {
                    m_Host.Wait(10);
                    m_Host.Run(() => executor.Update(new GameTime()));
                }
                Assert.Equal(3, Peek.Field<int>(executor, "m_iCurrentCommand"));
                // The Credits screen is now on top, chosen through the executor, with no input
                // from the test.
                Assert.NotNull(m_Host.Top<CreditsScreen>());
            }
            finally
            {
                GLOBALOBJECTS.TestExecutorComponent = gameExecutor;
            }
        }
    }
}
