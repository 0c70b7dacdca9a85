/*
 * Screen skeleton that picks a bold sprite font and sets its transition times from constructor
 * arguments. It closes on a tap or on menu select or cancel. Draw dims the screens below it.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Input;



namespace Plank
{
    class Template : GameScreen
    {
        SpriteFont m_SpriteFont;

        
        public Template(string szSong, float fTransitionOnTime, float fTransitionOffTime)
            : base()
        {
            m_SpriteFont = SharedFonts.GetSpritefontFromEnum(eFonts.Miramonte_Bold);

            // Times are given in seconds, so 0.5 means half a second.
            TransitionOnTime = TimeSpan.FromSeconds(fTransitionOnTime);
            TransitionOffTime = TimeSpan.FromSeconds(fTransitionOffTime);

            EnabledGestures = GestureType.Tap;
        }

        public override void LoadContent(Microsoft.Xna.Framework.Content.ContentManager Content)
        {
        }

        public override void HandleInput(InputState input)
        {
            foreach (GestureSample gesture in input.Gestures)
            {
                if (gesture.GestureType == GestureType.Tap)
                {
                    ExitScreen();
                    // Returning after a tap skips the button checks for this frame.
                    return;
                }
            }

            PlayerIndex ControllingPlayer2;

            if (HELPMENUMAPPING.IsMenuSelect(input, null, null, ControllingPlayer, out ControllingPlayer2))
            {
                ExitScreen();
                // Returning here keeps select and cancel from both firing in one frame.
                return;
            }
            else if (HELPMENUMAPPING.IsMenuCancel(input, null, null, ControllingPlayer, out ControllingPlayer2))
            {
                ExitScreen();
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // Darkening scales with TransitionAlpha, reaching two-thirds black when fully on.
            this.ScreenManager.FadeBackBufferToBlack(this.TransitionAlpha * 2 / 3);

            spriteBatch.End();
        }


    }
}
