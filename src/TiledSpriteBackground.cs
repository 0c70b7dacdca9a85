/*
 * Fills the logical screen with repeated copies of one texture and slides the grid over time to
 * give a scrolling background. Update advances a per-axis fraction of a tile size from elapsed
 * time. Draw offsets the grid start by that fraction, then lays tiles row by row until both screen
 * edges are passed. Alpha and Color are combined into the tint at draw time.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Xml.Serialization;

namespace Plank
{
    public class TiledSpriteBackground
    {
        readonly Texture2D m_texBackground;
        readonly float m_fBackgroundWidth;
        /// <summary>
        /// Per axis, the number of seconds for a full tile shift, since Update divides elapsed
        /// seconds by each component; zero turns off movement on that axis.
        /// </summary>
        readonly Vector2 m_vCycleFrequencyInMS;

        float m_fAlpha;
        Color m_Color;

        Vector2 m_vCurrentCycleAmount = new Vector2();

        public TiledSpriteBackground(Texture2D p_texBackground, float p_fBackgroundWidth, Vector2 p_vCycleFrequency)
        {
            m_fAlpha = 1.0f;

            m_texBackground = p_texBackground;
            m_fBackgroundWidth = p_fBackgroundWidth;
            m_vCycleFrequencyInMS = p_vCycleFrequency;

        }

        public float Alpha
        {
            set { m_fAlpha = value; }
            get { return m_fAlpha; }
        }

        public Color Color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public void Update(GameTime gameTime)
        {
            if (m_vCycleFrequencyInMS.X != 0)
            {
                // Example: a value of 4 adds 0.25 of a tile width per second; the loops wrap the
                // total back into the range -1 to 1.
                m_vCurrentCycleAmount.X += (float)gameTime.ElapsedGameTime.TotalSeconds / m_vCycleFrequencyInMS.X;
                while (m_vCurrentCycleAmount.X > 1.0f)
                    m_vCurrentCycleAmount.X -= 1.0f;
                while (m_vCurrentCycleAmount.X < -1.0f)
                    m_vCurrentCycleAmount.X += 1.0f;
            }

            if (m_vCycleFrequencyInMS.Y != 0)
            {
                m_vCurrentCycleAmount.Y += (float)gameTime.ElapsedGameTime.TotalSeconds / m_vCycleFrequencyInMS.Y;
                while (m_vCurrentCycleAmount.Y > 1.0f)
                    m_vCurrentCycleAmount.Y -= 1.0f;
                while (m_vCurrentCycleAmount.Y < 1.0f)
                    m_vCurrentCycleAmount.Y += 1.0f;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            Color c = m_Color;
            // Alpha replaces the colour's own alpha; 0.5 gives 127.
            c.A = (byte)(m_fAlpha * 255.0f);

            Vector2 vDimensions = new Vector2(m_fBackgroundWidth,
                ScreenMath.BitmapHeightFromWidth(m_texBackground, m_fBackgroundWidth));

            Vector2 vCurrPos;
            vCurrPos.Y = -ScreenMath.m_vLogicalScreenDims.Y - vDimensions.Y * m_vCurrentCycleAmount.Y;
            // The do-while loops draw at least one tile per row and at least one row; each row
            // restarts X from the left offset.
            do
            {
                vCurrPos.X = -ScreenMath.m_vLogicalScreenDims.X - vDimensions.X * m_vCurrentCycleAmount.X;
                do
                {
                    HELPSPRITE.DrawSpriteW(spriteBatch, m_texBackground, m_fBackgroundWidth, vCurrPos,
                        0f, SpriteEffects.None, c);
                    vCurrPos.X += vDimensions.X; ;
                }
                while (vCurrPos.X < ScreenMath.m_vLogicalScreenDims.X);

                vCurrPos.Y += vDimensions.Y;
            }
            while (vCurrPos.Y < ScreenMath.m_vLogicalScreenDims.Y);
        }
    }
}
