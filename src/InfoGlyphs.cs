/*
 * Lays out and draws a vertical column of legend entries, each a button image followed by a text
 * label, anchored to the screen centre or a safe-area corner. Settings fixed at construction
 * choose the anchor, sizes, font and an optional offset. Each Add call appends an entry and
 * recomputes the column's starting point and bounding rectangle, so both are valid only as of the
 * last Add. Draw starts from that point and steps one line per entry toward the anchor, painting
 * an optional background texture over the padded bounds first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace Plank
{
    /// <summary>
    /// Pairs a button image with the label drawn to its right; one is stored per Add call.
    /// </summary>
    public struct TEXTUREANDSTRING
    {
        public Texture2D tex;
        public string sz;
        public TEXTUREANDSTRING(Texture2D m_tex, string m_sz)
        {
            tex = m_tex;
            sz = m_sz;
        }
    }
    /// <summary>
    /// Layout parameters read at construction and during Add and Draw; a null m_vOffset means
    /// neither the drawing nor the reported extents are shifted.
    /// </summary>
    public struct InfoGlyphSettings
    {
        public float m_fButtonHeight;
        public float m_fTextHeight;
        public float m_fButtonTextSpacing;
        public float m_fExtraLineSpacing;
        public InfoGlyphAnchor m_Anchor;
        public eAlignHoriz m_anchorHoriz;
        public eAlignVert m_anchorVert;
        public Vector2? m_vOffset;
        public eFonts m_font;
        public InfoGlyphSettings(float p_fButtonHeight, float p_fTextHeight, float p_fButtonTextSpacing, float p_fExtraLineSpacing, InfoGlyphAnchor p_Anchor, eAlignHoriz p_anchorHoriz, eAlignVert p_anchorVert, Vector2? p_vOffset, eFonts p_font)
        {
            m_fButtonHeight = p_fButtonHeight;
            m_fTextHeight = p_fTextHeight;
            m_fButtonTextSpacing = p_fButtonTextSpacing;
            m_fExtraLineSpacing = p_fExtraLineSpacing;
            m_Anchor = p_Anchor;
            m_anchorHoriz = p_anchorHoriz;
            m_anchorVert = p_anchorVert;
            m_vOffset = p_vOffset;
            m_font = p_font;
        }
    }
    public class INFOGLYPHS
    {
        /// <summary>
        /// Vertical centre of the first entry's line; each button is drawn half its own width left
        /// of X, and its text starts m_fButtonTextSpacing right of X.
        /// </summary>
        Vector2 m_vStartingPointRightCenterOfButton;
        List<TEXTUREANDSTRING> m_TextureAndString;
        Vector2 m_vAnchor;
        readonly InfoGlyphSettings m_Settings;
        /// <summary>
        /// One line's height is the larger of button and text height; each line step adds
        /// m_fExtraLineSpacing to it.
        /// </summary>
        readonly float m_fLineHeight;
        /// <summary>
        /// Width of the widest label measured so far; starts at 0 and only grows.
        /// </summary>
        float m_fLongestString;
        readonly Texture2D m_texBackground;
        readonly Vector2 m_vBackgroundAddSize;

        /// <summary>
        /// No background texture and no padding.
        /// </summary>
        public INFOGLYPHS(InfoGlyphSettings p_Settings):this(p_Settings, null,Vector2.Zero)
        {
        }
        /// <summary>
        /// Bounds of the entries alone. m_ExtentsAddedSize is this rectangle moved by the offset
        /// and passed through AddSizeCentered with m_vBackgroundAddSize; that is what Extents
        /// reports and the background fills.
        /// </summary>
        FloatRect m_Extents = new FloatRect();
        FloatRect m_ExtentsAddedSize = new FloatRect();
        public INFOGLYPHS(InfoGlyphSettings p_Settings, Texture2D texBackground, Vector2 vBackgroundAddSize)
        {
            m_Settings = p_Settings;
            m_texBackground = texBackground;
            m_vBackgroundAddSize = vBackgroundAddSize;
            m_fLineHeight = MathHelper.Max(
                m_Settings.m_fButtonHeight,
                m_Settings.m_fTextHeight);
            m_TextureAndString = new List<TEXTUREANDSTRING>();
            // The anchor point is read once here, and Add lays out against this stored value.
            SetVectorAnchor(p_Settings.m_Anchor);
        }
        private void SetVectorAnchor(InfoGlyphAnchor temp)
        {
            // An enum value not listed leaves m_vAnchor at its default (0,0), the same as Center.
            switch (temp)
            {
                case InfoGlyphAnchor.Center:
                    m_vAnchor = Vector2.Zero;
                    break;
                case InfoGlyphAnchor.LowerRight:
                    m_vAnchor = ScreenMath.SafeArea.LowerRight;
                    break;
                case InfoGlyphAnchor.LowerLeft:
                    m_vAnchor = ScreenMath.SafeArea.LowerLeft;
                    break;
                case InfoGlyphAnchor.UpperRight:
                    m_vAnchor = ScreenMath.SafeArea.UpperRight;
                    break;
                case InfoGlyphAnchor.UpperLeft:
                    m_vAnchor = ScreenMath.SafeArea.UpperLeft;
                    break;
            }
        }
        float ButtonWidth(Texture2D tex)
        {
            return ScreenMath.BitmapWidthFromHeight(tex, m_Settings.m_fButtonHeight);
        }
        /// <summary>
        /// Reflects only the entries added so far.
        /// </summary>
        public FloatRect Extents
        {
            get
            {
                return m_ExtentsAddedSize;
            }
        }
        public void Add(Texture2D tex, string m_sz)
        {
            m_TextureAndString.Add(new TEXTUREANDSTRING(tex, m_sz));
            float fTextLength =
                SharedFonts.StringLengthFromHeight(m_sz, m_Settings.m_font, m_Settings.m_fTextHeight);
            // Horizontal layout changes only when a longer label arrives; if the first label
            // measures 0, X and the horizontal extents are never set.
            if (fTextLength > m_fLongestString)
            {
                m_fLongestString = fTextLength;
                // Right alignment makes the text end at the anchor. For example, with anchor X
                // 1200, longest label 300 and spacing 10, X = 890 and the text runs from 900 to
                // 1200.
                if (m_Settings.m_anchorHoriz == eAlignHoriz.Right)
                {
                    m_vStartingPointRightCenterOfButton.X = m_vAnchor.X - m_fLongestString - m_Settings.m_fButtonTextSpacing;
                }
                else
                {
                    // Otherwise the button fills the gap between the anchor and X, using the width
                    // of the texture of the entry just added.
                    m_vStartingPointRightCenterOfButton.X = m_vAnchor.X + ButtonWidth(tex);
                }
                // The left edge is one button width, from this entry's texture, left of X; the
                // right edge is where the longest text ends.
                m_Extents.X = 
                    m_vStartingPointRightCenterOfButton.X - ScreenMath.BitmapWidthFromHeight(tex, m_Settings.m_fButtonHeight);
                float fRightAfterAllText = m_vStartingPointRightCenterOfButton.X + m_fLongestString + m_Settings.m_fButtonTextSpacing;
                m_Extents.Width = fRightAfterAllText - m_Extents.X;
            }
            // Distance from the anchor to the centre of the farthest line. For example, line
            // height 40, extra 10 and 3 entries give 50 * 2.5 = 125.
            float fYOffset = ((m_fLineHeight + m_Settings.m_fExtraLineSpacing) * (0.5f+(m_TextureAndString.Count-1)));
            float fTop, fBottom;
            // Bottom anchoring grows the column upward and trims one extra spacing off the top.
            // Continuing the example with anchor Y 600: line centres 475, 525 and 575, top 460,
            // height 140.
            if (m_Settings.m_anchorVert == eAlignVert.Bottom)
            {
                m_vStartingPointRightCenterOfButton.Y = m_vAnchor.Y - fYOffset;
                fBottom = m_vAnchor.Y;
                fTop = fBottom - ((m_fLineHeight + m_Settings.m_fExtraLineSpacing) * m_TextureAndString.Count);
                fTop += m_Settings.m_fExtraLineSpacing;
            }
            else
            {
                // Otherwise the column grows downward, and the start Y is the lowest line, so Draw
                // steps upward from there.
                m_vStartingPointRightCenterOfButton.Y = m_vAnchor.Y + fYOffset;
                fTop = m_vAnchor.Y;
                fBottom = fTop + ((m_fLineHeight + m_Settings.m_fExtraLineSpacing) * m_TextureAndString.Count);
                fBottom -= m_Settings.m_fExtraLineSpacing;
            }
            m_Extents.Y = fTop;
            m_Extents.Height = fBottom - fTop;
            // The padded rectangle is rebuilt from the plain one on every Add, so offset and
            // padding are applied once, not cumulatively.
            m_ExtentsAddedSize = m_Extents;
            if (m_Settings.m_vOffset != null)
            {
                m_ExtentsAddedSize.Move(m_Settings.m_vOffset.Value);
            }
            m_ExtentsAddedSize.AddSizeCentered(m_vBackgroundAddSize);
        }
        public void Draw(SpriteBatch sb, float fAlpha)
        {
            // With no entries, neither the background nor any glyph is drawn.
            if (m_TextureAndString.Count == 0)
            {
                return;
            }
            Color ColorAlpha = Color.White;
            // fAlpha is taken as a byte value from 0 to 255, not 0 to 1, and fractions are
            // truncated; only the alpha channel changes, and the colour stays white.
            ColorAlpha.A = (byte)fAlpha;
            if (m_texBackground != null)
            {
                // The background is drawn first so the glyphs land on top of it.
                HELPSPRITE.DrawSprite(sb, m_texBackground,
                    m_ExtentsAddedSize,
                    0,
                    SpriteEffects.None,
                    ColorAlpha);
            }
            
            Vector2 vButtonPosition = m_vStartingPointRightCenterOfButton;
            if (m_Settings.m_vOffset != null)
            {
                vButtonPosition += m_Settings.m_vOffset.Value;
            }
            // The first-added entry is drawn farthest from the anchor, and the last-added one sits
            // beside it.
            foreach (TEXTUREANDSTRING tex in m_TextureAndString)
            {
                Vector2 vXOffsetedButtonPosition = vButtonPosition;
                // Each button is shifted by half its own width, so buttons of differing widths
                // share the same reference X as their text.
                vXOffsetedButtonPosition.X -= ButtonWidth(tex.tex)/2;
                HELPSPRITE.DrawSpriteH(sb, tex.tex, m_Settings.m_fButtonHeight, vXOffsetedButtonPosition, 0, SpriteEffects.None, ColorAlpha);
                Vector2 vTextPosition = vButtonPosition;
                vTextPosition.X = vButtonPosition.X + m_Settings.m_fButtonTextSpacing;
                SharedFonts.DrawString(sb, m_Settings.m_font, tex.sz, vTextPosition, ColorAlpha, m_Settings.m_fTextHeight, eAlignHoriz.Left, eAlignVert.Center, false);
                // A bottom-anchored column is walked downward toward its anchor; a top-anchored
                // one is walked upward.
                if (m_Settings.m_anchorVert == eAlignVert.Bottom)
                {
                    vButtonPosition.Y += (m_fLineHeight + m_Settings.m_fExtraLineSpacing);
                }
                else
                {
                    vButtonPosition.Y -= (m_fLineHeight + m_Settings.m_fExtraLineSpacing);
                }
            }
        }
    }
}
