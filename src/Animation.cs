/*
 * Describes one sprite-sheet animation: the texture, how many frames it holds and a frame rate,
 * from which a playback duration is fixed at construction. The class only stores and exposes these
 * values; choosing or drawing frames is left to the code that reads them.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace Plank
{
    /// <summary>
    /// Stores animation sprites in a spritesheet arranged in a single
    /// row from left to right.
    /// </summary>
    public class Animation
    {
        #region Fields

        // All frames in the animation arranged horizontally.
        Texture2D   spriteSheet;
        int         iNumSprites;
        string      szNameLower;

        int         iFramesPerSecond;
        TimeSpan    tsDuration;

        #endregion

        #region Initialization

        /// <summary>
        /// Uses a default rate of 60 frames per second.
        /// </summary>
        public Animation(Texture2D p_spriteSheet, int p_iNumSprites, string p_szNameLower)
            : this( p_spriteSheet, p_iNumSprites, 60, p_szNameLower )
        {
            
        }

        public Animation(Texture2D p_spriteSheet, int p_iNumSprites, int p_iFramesPerSecond, string p_szNameLower )
        {
            spriteSheet = p_spriteSheet;
            iNumSprites = p_iNumSprites;
            szNameLower = p_szNameLower;

            iFramesPerSecond = p_iFramesPerSecond;
            // Duration in 100-nanosecond ticks is 10,000,000 times the sprite count divided by the
            // frame rate, in truncating long arithmetic; for example 30 sprites at 60 fps gives
            // 5,000,000 ticks, half a second. A frame rate of zero throws a DivideByZeroException.
            tsDuration = new TimeSpan(10000000L * p_iNumSprites / iFramesPerSecond);
        }


        public TimeSpan Duration
        {
            get
            {
                return tsDuration;
            }
        }


        /// <summary>
        /// The total number of frames in the animation.
        /// </summary>
        public int NumSprites
        {
            get
            {
                return iNumSprites;
            }
        }

        public int FramesPerSecond
        {
            get
            {
                return iFramesPerSecond;
            }
        }
        

        public Texture2D SpriteSheet
        {
            get
            {
                return spriteSheet;
            }
        }
        
        #endregion
    }
}
