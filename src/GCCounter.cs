// GCCounter.cs
// This file holds a drawable game component for testing garbage collection

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Plank
{
    public class GCCounter : DrawableGameComponent
    {
        ContentManager content;
        SpriteBatch spriteBatch;
        TimeSpan elapsedTime = TimeSpan.Zero;
        /// <summary>
        /// Holds the only reference to a throwaway object, so once a garbage collection reclaims
        /// it, IsAlive turns false; Update counts those moments.
        /// </summary>
        WeakReference gcTracker = new WeakReference(new object());
        Vector2 m_vPosition;

        int iGCCounter = 0;
        int iCounterDisplayValue = 0;

        public GCCounter(Game game):base(game)
        {
            content = new ContentManager(game.Services);
            // Anchors the text at the screen's top-right corner, shifted by the configured offset.
            m_vPosition = new Vector2(ScreenMath.RightOfScreen, ScreenMath.TopOfScreen) +
                GLOBALSETTINGS.vOffsetFromTopRight_GCCounter;

        }


        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(base.GraphicsDevice);
            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            elapsedTime += gameTime.ElapsedGameTime;
            // At most one collection is counted per Update: several collections between two
            // updates still show as one, and a new sentinel is made each time one is detected.
            if (!gcTracker.IsAlive)
            {
                gcTracker = new WeakReference(new object());
                iGCCounter++;
            }
            // Subtracting one second rather than zeroing keeps the remainder, so 1.02 s of elapsed
            // time leaves 0.02 s toward the next window; the shown value is the count of
            // collections seen in the last whole window.
            if (elapsedTime > TimeSpan.FromSeconds(1))
            {
                elapsedTime -= TimeSpan.FromSeconds(1);
                iCounterDisplayValue = iGCCounter;
                iGCCounter = 0;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            string szString = string.Format("GCps: " + iCounterDisplayValue);

            spriteBatch.Begin();


            SharedFonts.DrawString( spriteBatch, eFonts.Miramonte_Bold, szString,
                m_vPosition, Color.White, 5, eAlignHoriz.Left, 
                eAlignVert.Top, false);


            spriteBatch.End();

        }
    }
}
