using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;


namespace Plank
{
    /// <summary>
    /// Message box that ignores input and hides its button glyphs for the first 2000 ms. After that
    /// only a new A (or Enter) press closes it.
    /// </summary>
    internal class MessageBoxScreenLawyer : MessageBoxScreen
    {
        private MoveBase m_Timer;

        public MessageBoxScreenLawyer(string message, eFonts p_font, float fTextHeight, INFOGLYPHS[] glyphs)
            : base(message, p_font, fTextHeight, glyphs)
        {
            m_Timer = new MoveBase(GLOBALSETTINGS.iLawyerPopupDuration);

            //Handle timer
            ShowInfoGlyphs = false;
        }

        //NOTE: With this setup, other menus' HandleInput wont be executed while this is running
        public override void HandleInput(InputState input)
        {
            // This replaces the base input handling, so taps and cancel never close this box.
            if (m_Timer.IsDone)
            {
                PlayerIndex playerIndex;
                if (input.IsNewButtonPress(Buttons.A, null) || input.IsNewKeyPress(Keys.Enter, null, out playerIndex))
                {
                    ExitScreen();
                }
            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            m_Timer.Update(gameTime);

            if (m_Timer.IsDone)
            {
                // Glyphs come back once the timer finishes and stay shown from then on.
                ShowInfoGlyphs = true;
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }


        // Draws the message box.
        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }
    }
}
