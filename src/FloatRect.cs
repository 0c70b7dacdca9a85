using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Plank
{
	/// <summary>
	/// Generic 2D float rectangle.
	/// </summary>

	public class FloatRect
	{
		
		/// <summary>
		/// Origin is the top-left corner, with Y growing downward, so Bottom is Y plus Height.
		/// </summary>
		float m_X;
		float m_Y;
		float m_Width;
		float m_Height;


		/// <summary>
		/// Construct an empty float rect.
		/// </summary>
		
		public FloatRect()
		{
		}


		/// <summary>
		/// Construct a copy of a given float rectangle.
		/// </summary>
		
		public FloatRect(FloatRect f1)
		{
			// The fields are copied one by one, so later changes to either rectangle do not affect
			// the other.
			m_X = f1.m_X;
			m_Y = f1.m_Y;
			m_Width = f1.m_Width;
			m_Height = f1.m_Height;
		}


		/// <summary>
		/// Construct a float rectangle with explicit corner and dimension info.
		/// </summary>
		
		public FloatRect(float fX, float fY, float fWidth, float fHeight)
		{
			m_X = fX;
			m_Y = fY;
			m_Width = fWidth;
			m_Height = fHeight;
		}


		/// <summary>
		/// Construct a float rectangle from upper left and lower right vectors.
		/// </summary>
		
		public FloatRect(Vector2 vUpperLeft, Vector2 vLowerRight)
		{
			m_X = vUpperLeft.X;
			m_Y = vUpperLeft.Y;
			// Width and height are not clamped, so a lower right above or left of the upper left
			// gives negative sizes.
			m_Width = vLowerRight.X - vUpperLeft.X;
			m_Height = vLowerRight.Y - vUpperLeft.Y;
		}


		/// <summary>
		/// Construct a float rectangle based on a given center, width and height.
		/// </summary>
		
		public FloatRect(Vector2 vCenter, float fWidth, float fHeight)
		{
			// For center (100,50), width 40 and height 20, the top-left is (80,40).
			m_X = vCenter.X - (fWidth/2);
			m_Y = vCenter.Y - (fHeight/2);
			m_Width = fWidth;
			m_Height = fHeight;
		}


		/// <summary>
		/// Access individual components as properties.
		/// </summary>
		
		public float X { get { return m_X; } set { m_X = value; } }
		public float Y { get { return m_Y; } set { m_Y = value; } }
		public float Width { get { return m_Width; } set { m_Width = value; } }
		public float Height { get { return m_Height; } set { m_Height = value; } }

		
		/// <summary>
		/// Read-only access to left, top, right and bottom component.
		/// </summary>
		
		public float Top { get { return m_Y; } }
		public float Bottom { get { return m_Y + m_Height; } }
		public float Left { get { return m_X; } }
		public float Right { get { return m_X + m_Width; } }


		/// <summary>
		/// Read-only access to some common properties of rectangles with corners.
		/// </summary>
		
		public Vector2 UpperLeft { get { return new Vector2 (m_X, m_Y); } }
		public Vector2 UpperRight { get { return new Vector2(m_X + this.Size.X, m_Y); } }
		public Vector2 LowerLeft { get { return new Vector2(m_X, m_Y+this.Size.Y); } }
		public Vector2 LowerRight { get { return UpperLeft + this.Size; } }
		public Vector2 Size { get { return new Vector2(Width, Height); } }
		public Vector2 Center { get { return UpperLeft + (Size/2); } }


		/// <summary>
		/// Create a Rectangle from our floating point data.
		/// </summary>
		
		public Rectangle ToRectangle()
		{
			// Each value is truncated toward zero by the cast, so 1.9 becomes 1 and -1.9 becomes
			// -1.
			return new Rectangle((int)m_X, (int)m_Y, (int)m_Width, (int)m_Height);
		}


		/// <summary>
		/// Scale the area of this rectangle by the specified amount,
		/// relative to its current (presumably only translated) center.
		/// </summary>
		
		public void ScaleCentered(Vector2 vScale)
		{
			// get size and scale it.
			Vector2 vScaled = this.Size * vScale;

			// find how much this size differs from the current size
			Vector2 vDiff = vScaled - this.Size;

			// adjust X and Y by half of the delta so the
			// rectangle remains centered on same point as previously.

			m_X -= (vDiff.X/2);
			// For a size of 100 by 50 scaled by 2, the difference is (100,50), so X and Y move
			// back 50 and 25 and the center stays put.
			m_Y -= (vDiff.Y/2);
			m_Width = vScaled.X;
			m_Height = vScaled.Y;
		}


		/// <summary>
		/// Make this rectangle larger in various dimensions
		/// relative to its current (presumably only translated) center.
		/// </summary>
		
		public void AddSizeCentered(Vector2 vAdd)
		{
			// Half of the added size goes on each side, so growing width by 10 moves X back by 5.
			m_X -= vAdd.X/2;
			m_Y -= vAdd.Y/2;
			m_Width += vAdd.X;
			m_Height += vAdd.Y;
		}


		/// <summary>
		/// Moves this rect by a delta vector.
		/// </summary>
		/// <param name="vMove"></param>
		
		public void Move(Vector2 vMove)
		{
			m_X += vMove.X;
			m_Y += vMove.Y;
		}


		/// <summary>
		/// Given floats (normally 0..1 but can be beyond that) indicating a given point within this rectangle,
		/// return another rectangle indicating a subarea of this rectangle, specified by upper left corner
		/// and size, and using the same relative percentage calculations.
		/// </summary>
		/// <param name="vUpperLeft">Upper left of subarea</param>
		/// <param name="vSize">Size of subarea</param>
		/// <returns>A subarea rectangle based on specified percentages relative to this rectangle.</returns>
		
		public FloatRect GetSubareaFromPercentages(Vector2 vUpperLeft, Vector2 vSize)
		{
			// Interpolate between the top left and bottom right of _this_ rectangle to compute the upper left of the subarea.
			Vector2 vResult = new Vector2(MathHelper.Lerp(m_X, m_X+m_Width, vUpperLeft.X), 
				MathHelper.Lerp(m_Y, m_Y+m_Height, vUpperLeft.Y));

			// Now interpolate the size in this same delta space, based on this rectangle's dimensions.
			// Note that I'm not actually interpolating, just scaling in each dimension; so I can just do this.
			Vector2 vUpperLeftPlusSize = vSize * Size;

			// And return the whole structure
			return new FloatRect(vResult, vResult+vUpperLeftPlusSize);
		}


		/// <summary>
		/// Convenience wrapper normally used when we're returning basic float types such as X and Y.
		/// Returns subarea from percentages, based on upper left corner and size.
		/// </summary>
		/// <param name="fX"></param>
		/// <param name="fY"></param>
		/// <param name="fHorizPercent"></param>
		/// <param name="fVertPercent"></param>
		/// <returns></returns>
		
		public FloatRect GetSubareaFromPercentages(float fX, float fY, float fHorizPercent, float fVertPercent)
		{
			// The four floats are packed into two vectors and passed to the vector overload.
			return GetSubareaFromPercentages(new Vector2(fX,fY), new Vector2(fHorizPercent,fVertPercent));
		}

	} // END FLOATRECT

}
