/*
 * Full-screen slide show built on the base state machine. Update defers entirely to the base, and
 * Draw picks a branch from the state it reports.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Plank
{
    internal class SlideShowFullscreen : SlideShowState
    {
        public SlideShowFullscreen(int iNumSlides)
            : base(iNumSlides)
        {

        }

        override public void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }


        public void Draw(SpriteBatch spriteBatch)
        {
            // m_State is the protected base field, the same state that drives TransitionAmount.
            switch (m_State)
            {
                case SlideShowStateInternal.NotStarted:
                    break;
                case SlideShowStateInternal.Transitioning:
                    break;

                case SlideShowStateInternal.OnSlide:
                    break;
            }
        }
    }
}
