/*
 * Base class for 2D objects that move by velocity and acceleration and test overlap with each
 * other using axis-aligned rectangles centred on their positions. Subclasses set the size, which
 * has no public accessor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Plank
{
    public abstract class MovingObject
    {
        protected Vector2 m_vPosition;
        protected Vector2 m_vSize;
        protected Vector2 m_vVelocity;
        protected Vector2 m_vAcceleration;


        public Vector2 Position
        {
            get
            {
                return m_vPosition;
            }
            set
            {
                m_vPosition = value;
            }

        }

        public Vector2 Velocity
        {
            get
            {
                return m_vVelocity;
            }
            set
            {
                m_vVelocity = value;
            }
        }

        public Vector2 Acceleration
        {
            get
            {
                return m_vAcceleration;
            }
            set
            {
                m_vAcceleration = value;
            }
        }

        /// <summary>
        /// Determines whether the bounds of the specified object intersect the bounds of this object.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the bounds intersect; otherwise, <b>false</b>.
        /// </returns>
        public bool Intersects(MovingObject obj )
        {
            Rectangle r1 = RectangleFromVectors(m_vPosition, m_vSize);

            Rectangle r2 = RectangleFromVectors(obj.m_vPosition, obj.m_vSize);

            return r1.Intersects(r2);
        }

        /// <summary>
        /// Position advances with the old velocity before velocity takes the acceleration; with
        /// velocity (10,0), acceleration (0,20) and 0.5 s elapsed, position moves by (5,0) and
        /// velocity becomes (10,10).
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
            m_vPosition+= m_vVelocity * (float)gameTime.ElapsedGameTime.TotalSeconds;
            m_vVelocity += m_vAcceleration * (float)gameTime.ElapsedGameTime.TotalSeconds;
          
        }


        /// <summary>
        /// Treats vPos as the centre and truncates to integers: centre (10,10) with size (4,6)
        /// gives a 4×6 rectangle at (8,7).
        /// </summary>
        public static Rectangle RectangleFromVectors(Vector2 vPos, Vector2 vSize)
        {
            Vector2 start = vPos - vSize / 2;

            return new Rectangle((int)start.X, (int)start.Y, (int)vSize.X, (int)vSize.Y);
        }


    }
}
