/*
 * Manages one animated text item with a drop shadow, drawn with sprite fonts indexed by eFonts.
 * SetText fills the TEXTINFO and marks it active, SetAnimData sets per-update deltas, Update adds
 * those deltas each call, and Draw measures the string, scales it to the requested logical height,
 * aligns it and draws a black shadow followed by the text.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;


namespace Plank
{
    public class TEXTSET
    {
        public bool m_bActive;
        public TEXTINFO m_ti;
        public TEXTANIMATION m_Anim;
        /// <summary>
        /// Indexed by the integer value of eFonts, so the array must cover every font used,
        /// including Miramonte_Bold_NK.
        /// </summary>
        public SpriteFont[] m_Fonts;

        public TEXTSET( SpriteFont[] p_Fonts)
        {
            m_Fonts = p_Fonts;
            Initialize();
        }

        public void Initialize()
        {
            m_bActive = false;
            m_ti = new TEXTINFO();
            m_Anim = new TEXTANIMATION();            
        }

        public void SetText(eFonts Font, string text, Vector2 position, Color color, float rotation, Vector2 origin, float height, eAlignHoriz AlignHoriz, eAlignVert AlignVert)
        {
            m_ti.Font = Font;
            m_ti.text = text;
            m_ti.position = position;
            m_ti.color = color;
            m_ti.rotation = rotation;
            m_ti.origin = origin;
            m_ti.height = height;
            m_ti.AlignHoriz = AlignHoriz;
            m_ti.AlignVert = AlignVert;
            m_bActive = true;
        }
        public void SetAnimData(Vector2 position, float rotation, float height)
        {
            m_Anim.position = position;
            m_Anim.rotation = rotation;
            m_Anim.height = height;
        }

       public void Update()
        {
            
             if (m_ti.text == "")
                 return;

            // Deltas accumulate: with a position delta of (1,0), ten updates move the text 10
            // units right; empty text stays where it is.
            m_ti += m_Anim;

        }

        bool ShouldWeDeactivate()
        {
           
            // True once the text is more than three logical screen widths or heights from the
            // origin on either axis, or taller than 30 units.
            if (m_ti.position.X > ScreenMath.m_vLogicalScreenDims.X*3 ||
                m_ti.position.X < -ScreenMath.m_vLogicalScreenDims.X * 3 ||
               m_ti.position.Y > ScreenMath.m_vLogicalScreenDims.Y * 3 ||
                m_ti.position.Y < -ScreenMath.m_vLogicalScreenDims.Y * 3 ||
                m_ti.height > 30)
                return true;

            return false;
        }
        
        public void Draw(SpriteBatch spriteBatch, bool SpriteBatchBeginEnd)
        {
            eFonts Font = m_ti.Font;
            // Text holding any character from cCharsWithBrokenKerning is drawn with
            // Miramonte_Bold_NK instead.
            if (m_ti.text.IndexOfAny(GLOBALSETTINGS.cCharsWithBrokenKerning) != -1)
                Font = eFonts.Miramonte_Bold_NK;
            
            SpriteFont sf =m_Fonts[(int)Font];
            
            Vector2 vTopLeft = Vector2.Zero;

            if (m_ti.text == "")
                return;

            Vector2 mstr = sf.MeasureString(m_ti.text);
            Vector2 mstrLogical = ScreenMath.ScreenToLogicalSize(mstr);
            // A height of 10 over a measured logical height of 40 gives a scale of 0.25.
            float fScale = m_ti.height / mstrLogical.Y;

            Vector2 vPosition = ScreenMath.LogicalToScreenPos(m_ti.position);

            // Only Center and Left set X, and only Center and Top set Y; any other alignment
            // leaves that coordinate at 0.
            switch (m_ti.AlignHoriz)
            {
                case eAlignHoriz.Center:
                    vTopLeft.X = vPosition.X - (mstr.X * fScale) / 2.0f;
                    break;
                case eAlignHoriz.Left:
                    vTopLeft.X = vPosition.X;
                    break;
                default:
                    break;
            }

            switch (m_ti.AlignVert)
            {
                case eAlignVert.Center:
                    vTopLeft.Y = vPosition.Y - (mstr.Y * fScale) / 2.0f;
                    break;
                case eAlignVert.Top:
                    vTopLeft.Y = vPosition.Y;
                    break;
                default:
                    break;
            }

            // The offset is 8% of the height divided by the line count on both axes: height 10 on
            // 2 lines gives 0.4 logical units.
            Vector2 vShadow = new Vector2(m_ti.height, m_ti.height) * 0.08f/(float)m_ti.NumLines;
            Vector2 vShadowScreen = ScreenMath.LogicalToScreenSize(vShadow);
            
            // Callers that batch several items pass false and own Begin and End themselves.
            if( SpriteBatchBeginEnd )
                spriteBatch.Begin( SpriteSortMode.Deferred, BlendState.NonPremultiplied );

            // The shadow takes the text's alpha so it fades with it, and is drawn first so the
            // text lies on top.
            Color ShadowColor = Color.Black;
            ShadowColor.A = m_ti.color.A;

            spriteBatch.DrawString(sf, m_ti.text, vTopLeft + vShadowScreen, ShadowColor, m_ti.rotation, m_ti.origin, fScale, SpriteEffects.None, 0.0f);

            spriteBatch.DrawString(sf, m_ti.text, vTopLeft, m_ti.color, m_ti.rotation, m_ti.origin, fScale, SpriteEffects.None, 0.0f);


          
            
            if( SpriteBatchBeginEnd )
                spriteBatch.End();

        }

    }
}
