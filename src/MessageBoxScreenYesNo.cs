/*
 * Shows a popup whose message is split on tab characters into lines, then closes on a tap, a menu
 * select or a menu cancel. Select raises Accepted and cancel raises Cancelled before ExitScreen,
 * while a tap closes without raising either. Draw dims the screens beneath, sizes a box from the
 * widest measured line and the line count, and centers the lines over it, all faded by
 * TransitionAlpha.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Plank
{
    // A popup message box screen, used to display "are you sure?"
    // confirmation messages.
    class MessageBoxScreenYesNo : GameScreen
    {
        string[] m_szSplitStrings;
        float m_fTextHeight;
        eFonts m_Font;
        SpriteFont m_SpriteFont;

        /// <summary>
        /// Kept in seconds as doubles and turned into TimeSpans in the constructor; field
        /// initializers run before the constructor body, so the values are ready there.
        /// </summary>
        double fTransitionOnTime = GLOBALSETTINGS.fMsgBoxTransitionOnTime;
        double fTransitionOffTime = GLOBALSETTINGS.fMsgBoxTransitionOffTime;

        #region Events


        public event EventHandler<PlayerIndexEventArgs> Accepted;
        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        #endregion



        #region Initialization


        public MessageBoxScreenYesNo(string message, eFonts p_font, float fTextHeight, INFOGLYPHS[] infoGlyphs)
            :base(infoGlyphs)
        {
            IsPopup = true;

            m_Font = p_font;
            m_SpriteFont = SharedFonts.GetSpritefontFromEnum(eFonts.Miramonte_Bold);

            TransitionOnTime = TimeSpan.FromSeconds(fTransitionOnTime);
            TransitionOffTime = TimeSpan.FromSeconds(fTransitionOffTime);

            // Requests tap gestures, which HandleInput checks first.
            EnabledGestures = GestureType.Tap;

            // A message without a tab gives one line, and an empty message gives a single empty
            // line.
            m_szSplitStrings = message.Split('\t');

            m_fTextHeight = fTextHeight;
        }



        public override void LoadContent(ContentManager content)
        {
        }


        #endregion


        #region Handle Input

        public override void HandleInput(InputState input)
        {
            // We should also exit on any tap, because that shows up as both GamePad and Mouse events,
            // which means it duplicates my "back" button.
            foreach (GestureSample gesture in input.Gestures)
            {
                if (gesture.GestureType == GestureType.Tap)
                {
                    // When the user touches the screen, close the message box.
                    ExitScreen();
                    return;
                }

            }

            PlayerIndex playerIndex;

            // Select is tested before cancel, so input matching both counts as accept; each event
            // is raised before ExitScreen, and only if a handler is attached.
            if ( HELPMENUMAPPING.IsMenuSelect(input, null, null, ControllingPlayer, out playerIndex) )
            {
                // Raise the accepted event, then exit the message box.
                if (Accepted != null)
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }
            else if (HELPMENUMAPPING.IsMenuCancel(input, null, null, ControllingPlayer, out playerIndex))
            {
                // Raise the cancelled event, then exit the message box.
                if (Cancelled != null)
                    Cancelled(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }
        }


        #endregion

        #region Draw


        public override void Draw(SpriteBatch spriteBatch)
        {
            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            //measure the max width
            float fHeightWidthRatio;
            // Width starts at 0 and grows to the widest line's measured width at m_fTextHeight.
            float fMaxWidth = 0;
            foreach (string szString in m_szSplitStrings)
            {
                fHeightWidthRatio = ScreenMath.GetStringWidthFromHeight(m_Font, szString, m_fTextHeight);
                if (fHeightWidthRatio > fMaxWidth)
                {
                    fMaxWidth = fHeightWidthRatio;
                }
            }


            Vector2 vPadding = new Vector2(1, 1);
            // Traced for two lines of height 20 with a widest line of 120: vSize is (120,40),
            // vInner (-60,-20), vOuter (122,42), vOuterDownRight (-61,-21), vOuterUpLeft (124,44)
            // and vInnerUpLeft (-62,-22), so the white pair starts one unit before the black pair
            // and spans two units more on each axis.
            Vector2 vSize = new Vector2(fMaxWidth, (m_fTextHeight * m_szSplitStrings.Length));
            Vector2 vInner = vSize * -0.5f;
            Vector2 vOuter = vSize + vPadding * 2;


            Vector2 vOuterDownRight = (vInner - vPadding );
            Vector2 vOuterUpLeft = (vOuter + vPadding*2);
            Vector2 vInnerUpLeft = (vOuterDownRight - vPadding);


            Color tintColor = new Color(255, 255, 255, TransitionAlpha);

            
            // Deferred mode draws in call order, so the black sprite lands over the white one and
            // the text over both; NonPremultiplied lets the plain TransitionAlpha in the colors
            // fade them.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            HELPSPRITE.DrawSprite(spriteBatch, SharedGraphics.m_White, vInnerUpLeft, vOuterUpLeft,
                0, SpriteEffects.None, tintColor);

            HELPSPRITE.DrawSprite(spriteBatch, SharedGraphics.m_Black, vOuterDownRight, vOuter,
               0, SpriteEffects.None, tintColor);


            // Starting at vInner.Y, half the total text height below zero, centers the block
            // vertically; in the two-line case the lines start at -20 and 0.
            Vector2 vBasePosition = new Vector2(0, vInner.Y);
            
            foreach( string szString in m_szSplitStrings )
            {
                SharedFonts.DrawString(spriteBatch, m_Font, szString, vBasePosition,
                    new Color(255, 255, 255, TransitionAlpha), m_fTextHeight, eAlignHoriz.Center, eAlignVert.Top, false);

                vBasePosition.Y += m_fTextHeight;
            }

            spriteBatch.End();



            base.Draw(spriteBatch);
        }


        #endregion
    }
}
