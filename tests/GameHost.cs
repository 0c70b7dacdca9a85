using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Plank.Tests
{
    /// <summary>
    /// One real Game1 for the whole run (the game keeps its state in statics, so there is one per
    /// process), created and ticked on a thread of its own, since graphics work has to stay on the
    /// thread that made the device. Tests hand it work with Run.
    /// </summary>
    public sealed class GameHost : IDisposable
    {
        readonly BlockingCollection<Action> m_Work = new BlockingCollection<Action>();
        readonly Thread m_Thread;

        public GameHost()
        {
            m_Thread = new Thread(() =>
            {
                foreach (Action work in m_Work.GetConsumingEnumerable())
                {
                    work();
                }
            });
            m_Thread.Start();

            Run(() =>
            {
                Game = new Game1(new string[0]);
                Game.RunOneFrame();
                // One update a tick: a fixed time step would catch up with many 30 ms loading
                // updates on each slow software-rendered frame.
                Game.IsFixedTimeStep = false;
                // Nothing gives the Xvfb window focus, and an inactive game gives no screen input.
                object platform = typeof(Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
                platform.GetType().GetProperty("IsActive").SetValue(platform, true);
            });
            TickUntil(() => Screens.GetScreens().Any(s => s is StartScreen), 3000);
            // The first visible update of the title screen queues the one-time legal notice,
            // which takes no input for two seconds; then Enter accepts it.
            TickUntil(() => Top<MessageBoxScreenLawyer>() != null);
            Lawyer = Top<MessageBoxScreenLawyer>();
            Run(() => Lawyer.HandleInput(MadeInput.Press(Keys.Enter)));
            LawyerIgnoredEarlyInput = !Lawyer.IsExiting;
            Wait(2100);
            Run(() => Lawyer.HandleInput(MadeInput.Press(Keys.Enter)));
            TickUntil(() => Top<StartScreen>() != null);
        }

        internal MessageBoxScreenLawyer Lawyer { get; private set; }

        public bool LawyerIgnoredEarlyInput { get; private set; }

        internal StartScreen Title
        {
            get { return Screens.GetScreens().OfType<StartScreen>().Single(); }
        }

        public Game1 Game { get; private set; }

        public ScreenManager Screens
        {
            get { return Game.Components.OfType<ScreenManager>().Single(); }
        }

        public T Run<T>(Func<T> work)
        {
            T result = default(T);
            ExceptionDispatchInfo failure = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                m_Work.Add(() =>
                {
                    try
                    {
                        result = work();
                    }
                    catch (Exception e)
                    {
                        failure = ExceptionDispatchInfo.Capture(e);
                    }
                    done.Set();
                });
                done.Wait();
            }
            failure?.Throw();
            return result;
        }

        public void Run(Action work)
        {
            Run<object>(() => { work(); return null; });
        }

        /// <summary>
        /// Runs frames of the game until the condition holds.
        /// </summary>
        public void TickUntil(Func<bool> condition, int iMaxFrames = 600)
        {
            Run(() =>
            {
                for (int i = 0; i < iMaxFrames && !condition(); i++)
                {
                    Frame();
                }
                Assert.True(condition(), "the game did not get there in " + iMaxFrames + " frames; screens: "
                    + string.Join(", ", Screens.GetScreens().Select(s => s.GetType().Name + " " + s.ScreenState)));
            });
        }

        /// <summary>
        /// Runs frames for at least this much game time.
        /// </summary>
        public void Wait(int iMilliseconds)
        {
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            TickUntil(() => clock.ElapsedMilliseconds >= iMilliseconds, 100000);
        }

        /// <summary>
        /// Takes every screen above the title screen off the stack and waits until the title has
        /// finished coming back on.
        /// </summary>
        public void BackToTitle()
        {
            Run(() =>
            {
                foreach (GameScreen screen in Screens.GetScreens().Reverse().TakeWhile(s => !(s is StartScreen)))
                {
                    // A slideshow is left as its Main Menu entry leaves it: sounds off, title music on.
                    if (screen is SlideShow && !screen.IsExiting)
                    {
                        typeof(SlideShow).GetMethod("LeaveScreen", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(screen, null);
                    }
                    Screens.RemoveScreen(screen);
                }
            });
            TickUntil(() => Title.ScreenState == ScreenState.Active);
        }

        /// <summary>
        /// Hands made input to a screen, as the screen manager does with a frame's input.
        /// </summary>
        public void Input(GameScreen screen, InputState input)
        {
            Run(() => screen.HandleInput(input));
        }

        /// <summary>
        /// Moves a menu's highlight down to the entry with this text and selects it with Enter.
        /// </summary>
        internal void Choose(MenuScreen menu, string szText)
        {
            Run(() =>
            {
                List<MenuEntry> entries = Peek.Field<List<MenuEntry>>(menu, "menuEntries");
                int iTarget = entries.FindIndex(e => e.Text == szText);
                Assert.True(iTarget >= 0, "no menu entry " + szText);
                while (Peek.Field<int>(menu, "selectedEntry") != iTarget)
                {
                    menu.HandleInput(MadeInput.Press(Keys.Down));
                }
                menu.HandleInput(MadeInput.Press(Keys.Enter));
            });
        }

        public void Tick(int iFrames)
        {
            Run(() =>
            {
                for (int i = 0; i < iFrames; i++)
                {
                    Frame();
                }
            });
        }

        /// <summary>
        /// One pass of the platform's run loop: the work other threads queued for this one (the
        /// loading thread's textures), then a game tick.
        /// </summary>
        void Frame()
        {
            s_RunQueuedWork.Invoke(null, null);
            Game.Tick();
        }

        static readonly MethodInfo s_RunQueuedWork = typeof(Game).Assembly
            .GetType("Microsoft.Xna.Framework.Threading")
            .GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static);

        /// <summary>
        /// The topmost screen, if it is a T.
        /// </summary>
        public T Top<T>() where T : GameScreen
        {
            return Screens.GetScreens().LastOrDefault() as T;
        }

        public void Dispose()
        {
            Run(() => Game.Dispose());
            m_Work.CompleteAdding();
            m_Thread.Join();
        }
    }

    /// <summary>
    /// Reads a private field, for what a screen keeps to itself.
    /// </summary>
    static class Peek
    {
        public static T Field<T>(object target, string szName)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(szName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (field != null)
                {
                    return (T)field.GetValue(target);
                }
            }
            throw new MissingFieldException(target.GetType().Name, szName);
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameHost>
    {
    }

    /// <summary>
    /// Made input: what one frame of a pad or keyboard reports, as tests hand it to a screen.
    /// </summary>
    static class MadeInput
    {
        public static InputState Press(params Buttons[] buttons)
        {
            InputState input = new InputState();
            input.CurrentGamePadStates[0] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, buttons);
            return input;
        }

        public static InputState Press(Keys key)
        {
            InputState input = new InputState();
            input.CurrentKeyboardStates[0] = new KeyboardState(key);
            return input;
        }
    }
}
