/*
 * Runs a list of one-shot sprite animations. Add creates a non-looping MovingSprite for each
 * request, Update advances every sprite and then drops those whose animation has ended, and Draw
 * draws the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Plank
{
    /// <summary>
    /// Animation manager for 2D sprites of type AnimatableSprite
    /// </summary>
    public class SpriteAnimationManager
    {
        List<MovingSprite> m_List;


        public SpriteAnimationManager()
        {
            m_List = new List<MovingSprite>();
        }


        //Add a 2D sprite animation to this object
        public void Add(
            AnimatableSpriteDescriptor asd,
            Vector2 vPosition,
            Vector2 vVelocity,
            Vector2 vScreenSize)
        {
            // Passing false makes each sprite play once, so it can be removed once its animation
            // reports Ended.
            MovingSprite MovingSprite = new MovingSprite(
                asd,
                vPosition,
                vVelocity,
                vScreenSize,
                false);

            m_List.Add(MovingSprite);
        }

        private bool IsEnded(MovingSprite MovingSprite)
        {
            return (MovingSprite.Status == SpriteAnimationStatus.Ended);
        }


        public void Update(GameTime gameTime)
        {
            // All sprites are updated before any removal, because removing inside the foreach
            // would break its enumerator.
            foreach (MovingSprite MovingSprite in m_List)
            {
                MovingSprite.Update(gameTime);
            }

            {
                int iIndex = 0;

                // The index advances only when nothing is removed, because RemoveAt shifts the
                // next sprite into the current slot. For statuses [Ended, Ended, Playing], both
                // are removed at index 0 and one sprite remains.
                while (iIndex < m_List.Count)
                {
                    if (m_List[iIndex].Status == SpriteAnimationStatus.Ended)
                    {
                        m_List.RemoveAt(iIndex);
                    }
                    else
                    {
                        iIndex++;
                    }
                }
            }
        }

        //very thin wrapper on draw
        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (MovingSprite MovingSprite in m_List)
            {
                MovingSprite.Draw(spriteBatch);
            }
        }
    }
}
