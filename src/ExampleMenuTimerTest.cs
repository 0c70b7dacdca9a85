/*
 * A test menu whose four entries start, pause, unpause or replace a single Timer, while Draw
 * prints that timer's value as one line of text at the bottom of the safe area. Each entry's
 * Selected event goes to a handler that makes one call on the timer field, so the shown value
 * always comes from whichever timer object is held at that moment.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Plank
{
    /// <summary>
    /// The timer test menu
    /// </summary>
    internal class ExampleMenuTimerTest : MenuScreen
    {
        MenuEntry meStartReset;
        MenuEntry mePause;
        MenuEntry meUnpause;
        MenuEntry meNewTimer;

        /// <summary>
        /// The New Timer Object entry replaces this whole object, so any started or paused state is
        /// dropped along with the old instance.
        /// </summary>
        Timer m_Timer = new Timer();

        public ExampleMenuTimerTest()
            : base("Timer Test", 12.0f, 7.0f, eAlignHoriz.Center, MenuVerticalAlignment.Top)
        {
            //Init the menu entries
            meStartReset = new MenuEntry("Start/Reset");
            mePause = new MenuEntry("Pause");
            meUnpause = new MenuEntry("Unpause");

            meNewTimer = new MenuEntry("New Timer Object");


            // Hook up menu
            meStartReset.Selected += meSelectedStartReset;
            mePause.Selected += meSelectedPause;
            meUnpause.Selected += meSelectedUnpause;
            
            meNewTimer.Selected += meSelectedNewTimerObject;


            // Add entries to the menu.
            MenuEntries.Add(meStartReset);
            MenuEntries.Add(mePause);
            MenuEntries.Add(meUnpause);
            MenuEntries.Add(meNewTimer);


            // Keeps the menu on screen for as long as the test runs, instead of letting it fade
            // after a delay.
            AutoFadeOut = false;
        }


        void meSelectedStartReset(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            m_Timer.Start();
        }

        void meSelectedPause(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            m_Timer.Pause();
        }

        void meSelectedUnpause(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            m_Timer.Unpause();
        }

        void meSelectedNewTimerObject(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            m_Timer = new Timer();
        }


        public override void HandleInputSummary(InputSummary inputSummary)
        {
            base.HandleInputSummary(inputSummary);
        }


        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            //Debug Position
            float fTextHeightDebug = 10.0f;

            // The 10-unit text height is subtracted so that the line, drawn with top alignment,
            // ends at the bottom edge of the safe area.
            Vector2 vPositionDebug = new Vector2(
                0.0f,
                (ScreenMath.BottomOfSafeArea - fTextHeightDebug));

            SharedFonts.DrawString(
                spriteBatch,
                eFonts.Miramonte_Bold,
                "Timer Value: " + m_Timer.ToString(),
                vPositionDebug,
                ColorWithMenuAlpha(Color.White),
                fTextHeightDebug,
                eAlignHoriz.Center,
                eAlignVert.Top);
        }
    }
}
