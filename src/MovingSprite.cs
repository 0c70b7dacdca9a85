/*
 * Wraps one animated sprite so that it can be updated and drawn with a position, velocity and
 * size.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Plank
{
    /*
     * Moving sprites that take descriptors, (position, size) and velocities. Meant to be temporary
     */
    internal class MovingSprite : DrawableObject
    {
        AnimatableSprite m_AnimatableSprite;

        /// <summary>
        /// The sprite comes from the shared sprite store for the given descriptor and starts
        /// playing at once. bLooping decides whether it repeats.
        /// </summary>
        public MovingSprite(
            AnimatableSpriteDescriptor asd,
            Vector2 vPosition,
            Vector2 vVelocity,
            Vector2 vSize,
            bool bLooping)
        {
            m_AnimatableSprite = SharedSprites.GetAnimatableSprite(asd);

            m_AnimatableSprite.Play(bLooping);

            m_vPosition = vPosition;
            m_vVelocity = vVelocity;
            m_vSize = vSize;
        }

        public SpriteAnimationStatus Status
        {
            get { return m_AnimatableSprite.Status; }
        }

        override public void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            m_AnimatableSprite.Update(gameTime);
        }
        override public void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            // Drawing happens only while the animation is Playing, so an ended one-shot sprite
            // stops appearing even before its owner removes it. When drawn, it is centred on the
            // position.
            if (m_AnimatableSprite.Status == SpriteAnimationStatus.Playing)
            {
                m_AnimatableSprite.DrawCenter(spriteBatch, m_vPosition, m_vSize, 0.0f, SpriteEffects.None, Color.White);
            }
        }
    }
}
