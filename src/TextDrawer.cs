/*
 * Draws successive lines of text downward from a starting point, one line height apart, with a
 * fixed font, size and alignment. The current position and a line count are the shared state: each
 * draw or skip moves both on by one line. JumpToLine only moves forward.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Plank
{
    class TextDrawer
    {
        public TextDrawer(SpriteBatch spriteBatch, eFonts font, Vector2 vStartingPos, float fTextHeight, eAlignHoriz alignHoriz, eAlignVert alignVert, Color defaultColor)
        {
            m_spriteBatch = spriteBatch;
            m_font = font;
            m_vStartingPos = vStartingPos;
            m_fTextHeight = fTextHeight;
            m_alignHoriz = alignHoriz;
            m_alignVert = alignVert;
            m_iLinesDrawn = 0;
            m_DefaultColor = defaultColor;
        }
        /// <summary>
        /// Same as the other constructor, with white as the default colour.
        /// </summary>
        public TextDrawer(SpriteBatch spriteBatch, eFonts font, Vector2 vStartingPos, float fTextHeight, eAlignHoriz alignHoriz, eAlignVert alignVert)
        {
            m_spriteBatch = spriteBatch;
            m_font = font;
            m_vStartingPos = vStartingPos;
            m_fTextHeight = fTextHeight;
            m_alignHoriz = alignHoriz;
            m_alignVert = alignVert;
            m_iLinesDrawn = 0;
            m_DefaultColor = Color.White;
        }

        public void DrawLine(String szText)
        {
            SharedFonts.DrawString(m_spriteBatch, m_font, szText, m_vStartingPos, m_DefaultColor, m_fTextHeight, m_alignHoriz, m_alignVert, false);
            m_vStartingPos.Y += m_fTextHeight;
            m_iLinesDrawn += 1;
        }
        /// <summary>
        /// The colour applies to this line only; the default colour is left unchanged.
        /// </summary>
        public void DrawLine(String szText, Color color)
        {
            SharedFonts.DrawString(m_spriteBatch, m_font, szText, m_vStartingPos, color, m_fTextHeight, m_alignHoriz, m_alignVert, false);
            m_vStartingPos.Y += m_fTextHeight;
            m_iLinesDrawn += 1;
        }

        public void SkipLine()
        {
            m_vStartingPos.Y += m_fTextHeight;
            m_iLinesDrawn += 1;
        }

        /// <summary>
        /// Moves down until iLine lines have been passed, counting from the start. Example: after
        /// two drawn lines, JumpToLine(5) adds three line heights. A target at or below the current
        /// count does nothing.
        /// </summary>
        public void JumpToLine(int iLine)
        {
            while (m_iLinesDrawn < iLine)
            {
                m_iLinesDrawn += 1;
                m_vStartingPos.Y += m_fTextHeight;
            }
        }

        private SpriteBatch m_spriteBatch;
        private eFonts m_font;
        /// <summary>
        /// Advanced as lines are drawn, so it holds the position of the next line rather than the
        /// original start.
        /// </summary>
        private Vector2 m_vStartingPos;
        private float m_fTextHeight;
        private eAlignHoriz m_alignHoriz;
        private eAlignVert m_alignVert;
        private Color m_DefaultColor;
        private int m_iLinesDrawn;
    }
}
