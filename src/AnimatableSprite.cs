#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace Plank
{
    /// <summary>
    /// an AnimatableSprite is either a series of animations or a single sprite (if m_fFramesPerSecond is 0)
    /// if m_bIsSingleSprite is true, then we use SPRITE_WIDTH and SPRITE_HEIGHT as we don't need any animation
    /// s sprite sheets unneeded for single sprites
    /// </summary>
    public class AnimatableSprite
    {
        private bool m_bIsSingleSprite;                         // singlesprite forces single animation, with any fps
        private List<Animation> m_Animations;                   // all the animations
        private Animation m_CurrentAnimation;                   // the current in use animation
        private TimeSpan m_tsCurrentAnimationTime;              // our current time into the animation
        private SpriteAnimationStatus m_Status;                 // can be playing, paused or stopped
        private Point m_ptSpriteSize;                           // the size each sprite should be
        private int m_iNumSprites;                              // how many are we playing
        private int m_iSpritesPerRow;                           // just our spritesheet.width / m_ptSpriteSize.X
        private int m_iNumRows;                                 // spritesheet.height / m_ptSpriteSize.Y
        private bool m_bLooping;                                // are we looping the content

        /// <summary>
        /// single sprite only version of AnimatableSprite, all frames must be in the one spritesheet CANNOT HAVE frames spread across a couple of textures
        /// m_fFramesPerSecond for p_iNumFrames should cover the duration of the sprite we're showing (and the animation duration should be one second)
        /// </summary>
        public AnimatableSprite(Texture2D p_spriteSheet, Point p_ptSpriteSize, int p_iNumSprites)
        {
            m_bIsSingleSprite = true;
            m_ptSpriteSize = p_ptSpriteSize;
            m_iNumSprites = p_iNumSprites;
            m_CurrentAnimation = new Animation(p_spriteSheet, p_iNumSprites, "Default");       // default duration of 1s
            m_Status = SpriteAnimationStatus.NotStarted;
            // Whole sprites per row and rows in the sheet; integer division drops any partial
            // cell, e.g. a 300px wide sheet of 64px sprites gives 4 per row.
            m_iSpritesPerRow = p_spriteSheet.Width / p_ptSpriteSize.X;
            m_iNumRows = p_spriteSheet.Height / p_ptSpriteSize.Y;
        }
        /// <summary>
        /// same as above only taking ints for widht and height of sprites
        /// </summary>
        public AnimatableSprite(Texture2D p_spriteSheet, int iSpriteWidth, int iSpriteHeight, int p_iNumSprites) :
            this(p_spriteSheet, new Point(iSpriteWidth, iSpriteHeight), p_iNumSprites) { }

        /// <summary>
        /// single sprite version of AnimatableSprite, sprite size needed, does not move to the next rectangle
        /// </summary>
        public AnimatableSprite(Texture2D p_spriteSheet, Point p_ptSpriteSize, int p_iNumSprites, int p_iFramesPerSecond)
        {
            m_bIsSingleSprite = true;
            m_ptSpriteSize = p_ptSpriteSize;
            m_iNumSprites = p_iNumSprites;
            m_CurrentAnimation = new Animation(p_spriteSheet, p_iNumSprites, p_iFramesPerSecond, "Default");
            m_Status = SpriteAnimationStatus.NotStarted;
            m_iSpritesPerRow = p_spriteSheet.Width / p_ptSpriteSize.X;
            m_iNumRows = p_spriteSheet.Height / p_ptSpriteSize.Y;
        }
        /// <summary>
        /// multi sprite version - uses animations - only need sprite size here
        /// </summary>
        public AnimatableSprite(Point p_ptSpriteSize)
        {
            // Starts with no current animation; the first Add makes its animation current, and
            // drawing before any Add dereferences null.
            m_bIsSingleSprite = false;
            m_ptSpriteSize = p_ptSpriteSize;
            m_iNumSprites = 1;
            m_Animations = new List<Animation>();
            m_CurrentAnimation = null;
        }
        /// <summary>
        /// all animation sprites must be in 1 texture or Draw(Event) will need another parameter
        /// default of 60 FPS for 1 second
        /// </summary>
        public void Add(Texture2D p_spriteSheet, int p_iNumSprites, string p_szName)
        {
            Add(p_spriteSheet, p_iNumSprites, p_szName, GLOBALSETTINGS.iDefaultSpriteFPS);
        }
        // all animations must be in 1 texture or Draw(Event) will need an extra parameter
        public void Add(Texture2D p_spriteSheet, int p_iNumSprites, string p_szName, int p_iFramesPerSecond)
        {
            Animation ani = new Animation(p_spriteSheet, p_iNumSprites, p_iFramesPerSecond, p_szName);
            m_Animations.Add(ani);
            // All animations share the one sheet, so its layout is the same for each.
            m_iSpritesPerRow = p_spriteSheet.Width / m_ptSpriteSize.X;
            m_iNumRows = p_spriteSheet.Height / m_ptSpriteSize.Y;
            if (m_CurrentAnimation == null)
            {
                // Only the first added animation becomes current automatically; later ones are
                // stored in the list but never selected here.
                SetCurrentAnimation(ani);
            }
        }

        private void SetCurrentAnimation(Animation a)
        {
            m_CurrentAnimation = a;
            m_tsCurrentAnimationTime = TimeSpan.Zero;
        }

        #region Properties

        public SpriteAnimationStatus Status { get { return m_Status; } }
        /// <summary>
        /// Throws for the single-sprite constructors, which leave m_Animations null.
        /// </summary>
        public int Count { get { return m_Animations.Count; } }

        #endregion

        /// <summary>
        /// plays the current animation, could be one in a multisprite or if single sprite, our only sprite
        /// </summary>
        public void Play(bool bLooping)
        {
            m_bLooping = bLooping;
            // Resets the time to zero; Update's Starting case zeroes it again and only then
            // switches to Playing, so the first frame after Play draws frame 0.
            SetCurrentAnimation(m_CurrentAnimation);
            m_Status = SpriteAnimationStatus.Starting; // start the state machine
        }
        /// <summary>
        /// just stops the current animation, could be one in a multisprite animation or if single sprite, our only sprite
        /// </summary>
        public void Stop()
        {
            // Ended is never left by Update; only Play restarts the animation.
            m_Status = SpriteAnimationStatus.Ended;         // nobody home
        }

        /// <summary>
        /// updates the time into the animation (based off the current FPS)
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // NotStarted and Ended hold the time where it is, so Draw keeps showing the same
            // frame.
            switch (m_Status)
            {
                case SpriteAnimationStatus.NotStarted:
                    break;
                case SpriteAnimationStatus.Ended:
                    break;
                case SpriteAnimationStatus.Starting:
                    m_tsCurrentAnimationTime = TimeSpan.Zero;
                    m_Status = SpriteAnimationStatus.Playing;
                    break;
                case SpriteAnimationStatus.Playing:
                    m_tsCurrentAnimationTime += gameTime.ElapsedGameTime;
                    // have we run over the duration of the animation
                    if (m_tsCurrentAnimationTime >= m_CurrentAnimation.Duration)
                    {
                        // are we not looping ?
                        if (!m_bLooping)
                        {
                            // yep we've gone past, just stop the animation at the end and finish
                            // One tick before Duration, since Duration itself maps to the frame
                            // just past the last one, e.g. 1s at 60 fps gives jump 60.
                            m_tsCurrentAnimationTime = m_CurrentAnimation.Duration - new TimeSpan(1);
                            m_Status = SpriteAnimationStatus.Ended;
                            break;
                        }
                        // we're looping ?
                        while (m_tsCurrentAnimationTime >= m_CurrentAnimation.Duration)
                        {
                            // Subtracting in a loop keeps the remainder even when one long frame
                            // spans several durations; a zero Duration would never leave this
                            // loop.
                            m_tsCurrentAnimationTime -= m_CurrentAnimation.Duration;
                        }
                    }
                    break;
            }
        }

        // returns the current sprite rectangle to use for drawing
        private Rectangle GetCurrentRectangle()
        {
            // for the current time (into the animation), how many frames would we have moved into, and how many rows would that take
            long iJumps = m_tsCurrentAnimationTime.Ticks * m_CurrentAnimation.FramesPerSecond / TimeSpan.TicksPerSecond;

            // Frame index from elapsed time, e.g. 0.5s (5,000,000 ticks) at 60 fps gives 5,000,000
            // * 60 / 10,000,000 = jump 30.
            Rectangle rt = new Rectangle();
            // is our animation in a row
            rt.X = (int)iJumps % m_iSpritesPerRow;
            // Frames run left to right then wrap to the next row, e.g. jump 30 with 8 per row is
            // column 6, row 3.
            rt.Y = (int)iJumps / m_iSpritesPerRow;
            // Convert cell indices to pixel offsets in the sheet.
            rt.X *= m_ptSpriteSize.X;
            rt.Y *= m_ptSpriteSize.Y;
            rt.Width = m_ptSpriteSize.X;
            rt.Height = m_ptSpriteSize.Y;

            return rt;
        }
        /// <summary>draws our sprite (width)
        /// </summary>
        public void DrawW(SpriteBatch spriteBatch, float fLogicalSpriteWidth, Vector2 vLogicalLocation, float fAngle, SpriteEffects Effects, Color Color)
        {
            HELPSPRITE.DrawSpriteW(spriteBatch, m_CurrentAnimation.SpriteSheet, GetCurrentRectangle(), fLogicalSpriteWidth, vLogicalLocation, fAngle, Effects, Color);
        }
        /// <summary>draws our sprite (height)
        /// </summary>
        public void DrawH(SpriteBatch spriteBatch, float fLogicalSpriteHeight, Vector2 vLogicalLocation, float fAngle, SpriteEffects Effects, Color Color)
        {
            HELPSPRITE.DrawSpriteH(spriteBatch, m_CurrentAnimation.SpriteSheet, GetCurrentRectangle(), fLogicalSpriteHeight, vLogicalLocation, fAngle, Effects, Color);
        }

        /// <summary>
        /// draws our sprite
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Vector2 vUpperLeft, Vector2 vSize, float fAngle, SpriteEffects Effects, Color Color)
        {
            HELPSPRITE.DrawSprite(spriteBatch, m_CurrentAnimation.SpriteSheet, GetCurrentRectangle(), vUpperLeft, vSize, fAngle, Effects, Color);
        }
        /// <summary>
        /// draws our sprite
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, FloatRect fr, SpriteEffects Effects, Color Color)
        {
            HELPSPRITE.DrawSprite(spriteBatch, m_CurrentAnimation.SpriteSheet, GetCurrentRectangle(), fr.UpperLeft, fr.Size, 0.0f, Effects, Color);
        }
        /// <summary>
        /// draws our sprite, around the center
        /// </summary>
        public void DrawCenter(SpriteBatch spriteBatch, Vector2 vCenter, Vector2 vSize, float fAngle, SpriteEffects Effects, Color Color)
        {
            HELPSPRITE.DrawSpriteCenter(spriteBatch, m_CurrentAnimation.SpriteSheet, GetCurrentRectangle(), vCenter, vSize, fAngle, Effects, Color);
        }
    }
}
