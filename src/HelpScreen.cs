/*
 * Popup help screen that draws the controller diagram over the dimmed screen below it. A tap, menu
 * select, menu cancel or new right-stick press closes it. The diagram slides slightly and fades
 * with the screen transition.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Input;



namespace Plank
{
    class HelpScreen : GameScreen
    {
        /// <summary>
        /// The diagram is drawn at 60% of the logical screen height, so a logical height of 720
        /// gives 432.
        /// </summary>
        const float fPercentageOfScreenSafeAreaHeight = 0.6f;
        readonly float fHeight;


        double fTransitionOnTime = 0.2;
        double fTransitionOffTime = 0.2;

        public HelpScreen()
            : base()
        {
            // As a popup, the screens beneath stay visible, dimmed by FadeBackBufferToBlack in
            // Draw.
            this.IsPopup = true;

            EnabledGestures = GestureType.Tap;

            fHeight = ScreenMath.m_vLogicalScreenDims.Y * fPercentageOfScreenSafeAreaHeight;

            TransitionOnTime = TimeSpan.FromSeconds(fTransitionOnTime);
            TransitionOffTime = TimeSpan.FromSeconds(fTransitionOffTime);
        }

        public override void HandleInput(InputState input)
        {
            foreach (GestureSample gesture in input.Gestures)
            {
                if (gesture.GestureType == GestureType.Tap)
                {
                    ExitScreen();
                    // Returning after a tap skips the button checks, so ExitScreen is called only
                    // once from the tap path.
                    return;
                }
            }

            PlayerIndex ControllingPlayer2;

            if (HELPMENUMAPPING.IsMenuSelect(input, null, null, ControllingPlayer, out ControllingPlayer2))
            {
                ExitScreen();
            }
            else if (HELPMENUMAPPING.IsMenuCancel(input, null, null, ControllingPlayer, out ControllingPlayer2))
            {
                ExitScreen();
            }

            // This check runs even after a select or cancel, so ExitScreen can be called twice in
            // one frame.
            if (input.IsNewButtonPress(Buttons.RightStick, ControllingPlayer))
            {
                ExitScreen();
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            Color v4DrawColor = base.ColorWithMenuAlpha(Color.White);

            // Offset runs from 0 to -25 as TransitionPosition goes from 0 to 1, moving the diagram
            // upward while it transitions.
            Vector2 vDrawOffset = new Vector2(0, TransitionPosition * -25);

            // Darkening scales with TransitionAlpha, reaching two-thirds black when fully on.
            ScreenManager.FadeBackBufferToBlack(this.TransitionAlpha * 2 / 3);


            base.Draw(spriteBatch);


            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            {
                HELPSPRITE.DrawSpriteH(spriteBatch, SharedGraphics.m_ControllerDiagram, fHeight, vDrawOffset, 0.0f, SpriteEffects.None, v4DrawColor);
            }
            spriteBatch.End();
        }
    }
}
