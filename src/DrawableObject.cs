using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Plank
{
    /// <summary>
    /// just put it here since it is used for fans, particles, popcorn
    /// </summary>
    public class DrawableObject : MovingObject
    {
        public DrawableObject()
            : base()
        {

        }

        override public void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
        }
    }
}
