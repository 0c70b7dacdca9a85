/*
 * Exercises the title screen and its menu on the running game, with the constructor sending the
 * host back to the title before every test. The tests cover the notice screen, the looping music,
 * the avatar animation, toggling the grid (measured through graphics draw metrics), starting
 * signed in or not, credits, purchase in trial and exit. Some tests change shared state: sign-in,
 * trial mode, visibility of the guide and the game's exit flag. Each of these tests undoes the
 * change in a finally block or inline before it ends, because the other tests use the same game.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Plank.Tests
{
    /// <summary>
    /// What the title screen and its menu do, run on the real game the way a player runs them.
    /// </summary>
    [Collection("Game")]
    public class TitleAndMenuTests
    {
        readonly GameHost m_Host;

        public TitleAndMenuTests(GameHost host)
        {
            m_Host = host;
            m_Host.BackToTitle();
        }

        [Fact]
        public void TitleShowsTheNoticeOnceAndItsAvatarsPlankToLoopingMusic()
        {
            // The host recorded that the notice ignored input that came too early; 300 ms later
            // the notice is no longer on top.
            Assert.True(m_Host.LawyerIgnoredEarlyInput);
            m_Host.Wait(300);
            Assert.Null(m_Host.Top<MessageBoxScreenLawyer>());

            IPlayableSound music = Peek.Field<IPlayableSound>(m_Host.Title, "m_BackgroundMusic");
            Assert.True(music.IsLooped);
            Assert.Equal(SoundState.Playing, music.State);

            AvatarFrame avatar = Peek.Field<AvatarFrame[]>(Peek.Field<AvatarGroup>(m_Host.Title, "m_AvatarGroup"), "m_AvatarFrames")[0];
            // Bone data is read on the game thread; a different root height 600 ms later shows the
            // avatar's animation is moving.
            float fRootHeight = m_Host.Run(() => avatar.GetBoneList_IList()[0].Translation.Y);
            m_Host.Wait(600);
            Assert.NotEqual(fRootHeight, m_Host.Run(() => avatar.GetBoneList_IList()[0].Translation.Y));
        }

        [Fact]
        public void ShouldersToggleTheGridAndAddADebugMessage()
        {
            GridComponent grid = GLOBALOBJECTS.GridComponent[0];
            // What the logical grid puts on the screen in a frame: lines, and a label on each.
            System.Func<GraphicsMetrics> drawn = () => m_Host.Run(() =>
            {
                // The graphics metrics are counted from the start of the game, so a single grid
                // draw is measured as after minus before.
                GraphicsMetrics before = m_Host.Game.GraphicsDevice.Metrics;
                grid.Draw(new GameTime());
                return m_Host.Game.GraphicsDevice.Metrics - before;
            });
            bool bGrid = grid.bDrawGrid;
            m_Host.Input(m_Host.Title, MadeInput.Press(Buttons.LeftShoulder));
            Assert.NotEqual(bGrid, grid.bDrawGrid);
            GraphicsMetrics toggled = drawn();
            m_Host.Input(m_Host.Title, MadeInput.Press(Buttons.LeftShoulder));
            // Which measurement is shown depends on the start: if the grid began on, the first
            // toggle hid it, so toggled is the hidden one and the second draw is the shown one.
            GraphicsMetrics shown = bGrid ? drawn() : toggled;
            GraphicsMetrics hidden = bGrid ? toggled : drawn();
            // Shown: the lines come on top of the labels' two triangles each. Hidden: nothing.
            Assert.True(shown.SpriteCount > 0);
            Assert.True(shown.PrimitiveCount > 2 * shown.SpriteCount);
            Assert.Equal(0, hidden.DrawCount);

            // The right shoulder adds "Test message" to the debug message component.
            m_Host.Input(m_Host.Title, MadeInput.Press(Buttons.RightShoulder));
            Assert.Contains("Test message", Peek.Field<string[]>(GLOBALOBJECTS.DebugMessageComponent, "m_szDebugMessages"));
        }

        [Fact]
        public void StartWithoutSigningInAsksFirstAndNoStaysOnTheTitle()
        {
            m_Host.Choose(m_Host.Title, "Start");
            MessageBoxScreenYesNo question = m_Host.Top<MessageBoxScreenYesNo>();
            Assert.NotNull(question);

            // Escape answers No and leaves the title on top.
            m_Host.Input(question, MadeInput.Press(Keys.Escape));
            m_Host.TickUntil(() => m_Host.Top<StartScreen>() != null);

            m_Host.Choose(m_Host.Title, "Start");
            m_Host.Input(m_Host.Top<MessageBoxScreenYesNo>(), MadeInput.Press(Buttons.A));
            m_Host.TickUntil(() => m_Host.Top<SlideShow>() != null);
            // Accepting with A starts the slideshow with an avatar named by the not-signed-in
            // string.
            Assert.Equal(HELPGENERIC.NotSignedInString, Peek.Field<AvatarFrame>(m_Host.Top<SlideShow>(), "m_AvatarFrame").Name);
        }

        [Fact]
        public void ASignedInPlayerStartsWithTheProfileAvatarAndNoQuestion()
        {
            SignedInGamer gamer = new SignedInGamer("Planker", PlayerIndex.One, true, false);
            // A signed-in gamer skips the question; the finally block signs everyone out again for
            // later tests.
            Gamer.SignedInGamers.SignInForTest(gamer);
            try
            {
                m_Host.Choose(m_Host.Title, "Start");
                m_Host.TickUntil(() => m_Host.Top<SlideShow>() != null);
                AvatarFrame avatar = Peek.Field<AvatarFrame>(m_Host.Top<SlideShow>(), "m_AvatarFrame");
                Assert.Equal("Planker", avatar.Name);
                Assert.Equal(gamer.Avatar.BodyType, avatar.BodyType);
            }
            finally
            {
                Gamer.SignedInGamers.SignOutAllForTest();
            }
        }

        [Fact]
        public void CreditsScrollTheCreditAndLicenceLinesAndBLeaves()
        {
            m_Host.Choose(m_Host.Title, "Credits");
            CreditsScreen credits = m_Host.Top<CreditsScreen>();
            Assert.NotNull(credits);

            // The credits list holds the credit lines and the sound and photo licence lines
            // together.
            var lines = Peek.Field<System.Collections.Generic.List<CREDITLINE>>(credits, "m_CreditsList").Select(l => l.sz).ToList();
            Assert.Contains("Design and Programming", lines);
            Assert.Contains("\"Rooftop at Noon\"", lines);
            Assert.Contains("Cat Purring", lines);

            // The scroll offset changes over 300 ms, which shows the credits are moving.
            float fScroll = Peek.Field<float>(credits, "m_fCurrentScroll");
            m_Host.Wait(300);
            Assert.NotEqual(fScroll, Peek.Field<float>(credits, "m_fCurrentScroll"));

            m_Host.Input(credits, MadeInput.Press(Buttons.B));
            m_Host.TickUntil(() => m_Host.Top<StartScreen>() != null);
        }

        [Fact]
        public void PurchaseInTrialTellsAPlayerWhoMayNotBuyAndStaysOffered()
        {
            Assert.True(Guide.IsTrialMode);
            m_Host.Choose(m_Host.Title, "Purchase");

            MessageBoxScreen box = m_Host.Top<MessageBoxScreen>();
            // In trial mode, the test's player gets a single message line saying they cannot buy,
            // and the title keeps its Purchase entry.
            Assert.Equal(new[] { "Player cannot purchase content" }, Peek.Field<string[]>(box, "m_szSplitStrings"));
            Assert.Contains(Peek.Field<System.Collections.Generic.List<MenuEntry>>(m_Host.Title, "menuEntries"), e => e.Text == "Purchase");
        }

        [Fact]
        public void PurchaseEntryGoesOnceTheMarketplaceClosesWithTheGameBought()
        {
            Gamer.SignedInGamers.SignInForTest(new SignedInGamer("Buyer", PlayerIndex.One, true, true));
            try
            {
                // The slideshow's own Purchase entry, so the title keeps its entry for other tests.
                m_Host.Choose(m_Host.Title, "Start");
                m_Host.TickUntil(() => m_Host.Top<SlideShow>() != null);
                SlideShow slideShow = m_Host.Top<SlideShow>();
                m_Host.Choose(slideShow, "Purchase");
                Assert.Same(slideShow, m_Host.Top<SlideShow>());

                // The marketplace opens and closes, and the game was bought meanwhile.
                Guide.SetVisibleForTest(true);
                // The screen needs frames with the guide both visible and hidden to notice the
                // marketplace closing.
                m_Host.Tick(2);
                Guide.SetTrialModeForTest(false);
                Guide.SetVisibleForTest(false);
                m_Host.Tick(2);

                // Once the guide closes with trial mode off, the slideshow drops its Purchase
                // entry.
                Assert.DoesNotContain(Peek.Field<System.Collections.Generic.List<MenuEntry>>(slideShow, "menuEntries"), e => e.Text == "Purchase");
            }
            finally
            {
                // Trial mode goes back on so other tests see the trial state.
                Guide.SetTrialModeForTest(true);
                Gamer.SignedInGamers.SignOutAllForTest();
            }
        }

        [Fact]
        public void ExitAsksAndYesEndsTheGameWhileNoStays()
        {
            m_Host.Choose(m_Host.Title, "Exit");
            // B answers No, and the game keeps running.
            m_Host.Input(m_Host.Top<MessageBoxScreenYesNo>(), MadeInput.Press(Buttons.B));
            m_Host.TickUntil(() => m_Host.Top<StartScreen>() != null);
            Assert.False(Peek.Field<bool>(m_Host.Game, "_shouldExit"));

            m_Host.Choose(m_Host.Title, "Exit");
            m_Host.Run(() =>
            {
                // Enter answers Yes on the game thread and sets the exit flag, which is checked
                // and then cleared in the same call.
                m_Host.Top<MessageBoxScreenYesNo>().HandleInput(MadeInput.Press(Keys.Enter));
                Assert.True(Peek.Field<bool>(m_Host.Game, "_shouldExit"));
                // The shared game goes on for the other tests.
                typeof(Game).GetField("_shouldExit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(m_Host.Game, false);
            });
        }
    }
}
