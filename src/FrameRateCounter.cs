/*
 * Measures and displays frames per second in the top-right corner. Draw counts every frame drawn,
 * and Update adds up game time. When more than one second has built up, Update publishes the count
 * as the rate and resets the counter.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace Plank
{
    public class FrameRateCounter : DrawableGameComponent
    {
        ContentManager content;
        SpriteBatch spriteBatch;
        int frameRate = 0;
        int frameCounter = 0;
        TimeSpan elapsedTime = TimeSpan.Zero;
        Vector2 m_vPosition;

        public FrameRateCounter(Game game)
            : base(game)
        {
            content = new ContentManager(game.Services);
            m_vPosition = new Vector2(ScreenMath.RightOfScreen, ScreenMath.TopOfScreen) + GLOBALSETTINGS.vOffsetFromTopRight_FramerateCounter;
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            elapsedTime += gameTime.ElapsedGameTime;

            if (elapsedTime > TimeSpan.FromSeconds(1))
            {
                // Subtracting one second instead of zeroing keeps the leftover time, so 1.016 s
                // leaves 0.016 s toward the next window.
                elapsedTime -= TimeSpan.FromSeconds(1);
                frameRate = frameCounter;
                frameCounter = 0;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Counting here measures frames actually drawn, not update calls.
            frameCounter++;

            string fps = string.Format("fps: " + frameRate);

            spriteBatch.Begin();
            SharedFonts.DrawString(spriteBatch, eFonts.Miramonte_Bold,  fps, m_vPosition, Color.White, 5.0f, eAlignHoriz.Left, eAlignVert.Top);
            spriteBatch.End();
        }
    }
}
