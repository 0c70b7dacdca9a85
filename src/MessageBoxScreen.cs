/*
 * Shows a popup message that can span several lines and closes on a tap or on a menu select or
 * cancel. GenericInit, shared by both constructors, splits the message into lines and measures the
 * widest one. It then lays out three nested rectangles centred on the origin: the text area, a
 * black panel one unit larger on each side, and a white one a further unit larger. Draw darkens
 * the screens beneath, paints the panels and prints each line centred.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Plank
{
    internal class MessageBoxScreen : GameScreen
    {
        //String to display
        private string[] m_szSplitStrings;

        //Height of the message text
        private float m_fTextHeight;

        //Font
        eFonts m_Font;

        double fTransitionOnTime = GLOBALSETTINGS.fMsgBoxTransitionOnTime;
        double fTransitionOffTime = GLOBALSETTINGS.fMsgBoxTransitionOffTime;

        SpriteFont m_SpriteFont;

        float m_fLargestTextWidth;

        Vector2 m_vTextAreaSize;
        Vector2 m_vTextAreaUpperLeft;
        Vector2 m_vBlackAreaSize;
        Vector2 m_vBlackUpperLeft;
        Vector2 m_vWhiteAreaSize;
        Vector2 m_vWhiteUpperLeft;

        public MessageBoxScreen(string message, eFonts p_font, float fTextHeight, INFOGLYPHS[] infoGlyphs)
            : base(infoGlyphs)
        {
            GenericInit(message, p_font, fTextHeight);
        }

        public MessageBoxScreen(string message, eFonts p_font, float fTextHeight)
        {
            GenericInit(message, p_font, fTextHeight);
        }

        private void GenericInit(string p_szMessage, eFonts p_font, float fTextHeight)
        {
            m_fTextHeight = fTextHeight;
            m_Font = p_font;

            // Each tab starts a new line. A message with no tabs gives a single line.
            m_szSplitStrings = p_szMessage.Split('\t');

            IsPopup = true;

            m_SpriteFont = SharedFonts.GetSpritefontFromEnum(eFonts.Miramonte_Bold);
            TransitionOnTime = TimeSpan.FromSeconds(fTransitionOnTime);
            TransitionOffTime = TimeSpan.FromSeconds(fTransitionOffTime);

            const GestureType myGestures = GestureType.Tap;
            EnabledGestures = myGestures;


            //Get size of text so bg can fit
            m_fLargestTextWidth = 0;

            foreach (string szSplitString in m_szSplitStrings)
            {
                //Measure the length of the longest string
                //Get around bad SpriteBatch.MeasureString that dont include last character's kerning
                string szString = szSplitString;

                // Swapping the listed characters for the wide 'M' makes the measured width err on
                // the large side, so the background is not cut short at the last character.
                foreach (char badKerningChar in GLOBALSETTINGS.cCharsWithBrokenKerning)
                {
                    szString = szString.Replace(badKerningChar, 'M');
                }

                float fStringWidth = ScreenMath.GetStringWidthFromHeight(m_Font, szString, m_fTextHeight);

                if (fStringWidth > m_fLargestTextWidth)
                {
                    m_fLargestTextWidth = fStringWidth;
                }
            }

            //Figure out the size of text background
            Vector2 vTextBuffer = new Vector2(1.0f, 1.0f);

            m_vTextAreaSize = new Vector2(m_fLargestTextWidth, m_fTextHeight * (float)m_szSplitStrings.Length);

            m_vTextAreaUpperLeft = m_vTextAreaSize * -0.5f;

            m_vBlackAreaSize = m_vTextAreaSize + vTextBuffer * 2.0f;

            m_vBlackUpperLeft = m_vTextAreaUpperLeft - vTextBuffer;

            m_vWhiteAreaSize = m_vBlackAreaSize + vTextBuffer * 2.0f;

            m_vWhiteUpperLeft = m_vBlackUpperLeft - vTextBuffer;
        }


        public override void LoadContent(ContentManager Content)
        {
        }

        //NOTE: With this setup, other menus' HandleInput wont be executed while this is running
        public override void HandleInput(InputState input)
        {
            // Look up inputs for the active player profile.
            foreach (GestureSample gesture in input.Gestures)
            {
                // A tap closes the box at once and returns, so the same frame cannot also reach
                // the select and cancel checks.
                if (gesture.GestureType == GestureType.Tap)
                {
                    ExitScreen();
                    return;
                }
            }


            PlayerIndex playerIndex;

            // Select and cancel are handled alike: either one closes the box.
            if (HELPMENUMAPPING.IsMenuSelect(input, null, null, ControllingPlayer, out playerIndex))
            {
                ExitScreen();
            }
            else if (HELPMENUMAPPING.IsMenuCancel(input, null, null, ControllingPlayer, out playerIndex))
            {
                ExitScreen();
            }
        }


        // Draws the message box.
        public override void Draw(SpriteBatch spriteBatch)
        {
            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            // Center the message text in the viewport.
            Color color = new Color(255, 255, 255, TransitionAlpha);

            // NonPremultiplied blending lets the alpha in color fade the panels and the text
            // during the transition.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            //Draw the white bg
            HELPSPRITE.DrawSprite(spriteBatch, SharedGraphics.m_White, m_vWhiteUpperLeft, m_vWhiteAreaSize, 0.0f, SpriteEffects.None, color);
            
            //Draw the black bg
            HELPSPRITE.DrawSprite(spriteBatch, SharedGraphics.m_Black, m_vBlackUpperLeft, m_vBlackAreaSize, 0.0f, SpriteEffects.None, color);


            //Draw the text
            Vector2 vTextPosition = new Vector2(0.0f, m_vTextAreaUpperLeft.Y);


            // Lines start at the top of the text area and step down one text height each, so they
            // fill its height exactly. x = 0 with centre alignment lines each one up with the
            // centred panels.
            foreach (string szSplitString in m_szSplitStrings)
            {
                SharedFonts.DrawString(
                    spriteBatch,
                    m_Font,
                    szSplitString,
                    vTextPosition,
                    color,
                    m_fTextHeight,
                    eAlignHoriz.Center,
                    eAlignVert.Top,
                    false);

                vTextPosition.Y += m_fTextHeight;
            }

            spriteBatch.End();

            base.Draw(spriteBatch);
        }
    }
}
