/*
 * Draws a progress bar from a static background texture, an optional dynamic fill texture and an
 * optional indicator sprite. A caller sets the background rectangle through one of the SetBG
 * methods, sizes the indicator and sets CurrentProgress from 0 to 100. Draw then derives, in
 * order, a source rectangle in texels, a screen destination rectangle for the fill and an
 * indicator position at the fill's leading edge, all from the direction. The static texture must
 * be set, because Draw reads its size to cut the fill.
 */
using System.Diagnostics;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;

namespace Plank
{
	class ProgressBar
	{
		readonly Texture2D m_texStatic;		// draws this from left to right, in pow2 sector, and draws
		readonly Texture2D m_texDynamic;	//	this underneath as progress bar is going along
		readonly Texture2D m_texIndicator;
		ProgressBarDirection m_Direction;
		ProgressBarDrawOrder m_DrawOrder;
		/// <summary>
		/// Background rectangle on screen; the SetBG methods keep it consistent with the centre,
		/// width and height fields.
		/// </summary>
		FloatRect m_BGFloatRect;
		Vector2 m_vBGCenter;
		float m_fBGHeight;
		float m_fBGWidth;
		float m_fIndicatorHeight;
		float m_fIndicatorWidth;
		float m_fCurrentProgress;	// (0..100)
		Vector2 m_vIndicatorRangeScale = new Vector2(1, 1);	// can adjust in these if we need range of movement to be bigger or smaller


		public ProgressBar(Texture2D texStatic, Texture2D texDynamic, Texture2D texIndicator)
		{
			m_texStatic = texStatic;
			m_texDynamic = texDynamic;
			m_texIndicator = texIndicator;
			Verify();
		}
		public ProgressBar(string szTexStatic, string szTexDynamic, string szTexIndicator, ContentManager Content)
		{
			if (szTexStatic != null)
				m_texStatic = Content.Load<Texture2D>(szTexStatic);
			if (szTexDynamic != null)
				m_texDynamic = Content.Load<Texture2D>(szTexDynamic);
			if (szTexIndicator != null)
				m_texIndicator = Content.Load<Texture2D>(szTexIndicator);
			Verify();
		}

		public float CurrentProgress
		{
			get { return m_fCurrentProgress; }
			set { m_fCurrentProgress = value; }
		}

		public void SetBGFloatRect(FloatRect floatRect)
		{
			m_BGFloatRect = new FloatRect(floatRect);
			m_vBGCenter = m_BGFloatRect.Center;
			m_fBGHeight = m_BGFloatRect.Height;
			m_fBGWidth = m_BGFloatRect.Width;
		}
		public void SetBGPosAndHeight(Vector2 vCenter, float fHeight)
		{
			// The width follows from the static texture's aspect ratio, so the texture must
			// already be loaded.
			m_fBGWidth = ScreenMath.BitmapWidthFromHeight(m_texStatic, fHeight);
			m_fBGHeight = fHeight;
			m_vBGCenter = vCenter;
			m_BGFloatRect = new FloatRect(m_vBGCenter, m_fBGWidth, m_fBGHeight);
		}
		public void SetBGPosAndWidth(Vector2 vCenter, float fWidth)
		{
			m_fBGWidth = fWidth;
			m_fBGHeight = ScreenMath.BitmapHeightFromWidth(m_texStatic, fWidth);
			m_vBGCenter = vCenter;
			m_BGFloatRect = new FloatRect(m_vBGCenter, m_fBGWidth, m_fBGHeight);
		}


		public void SetIndicatorWidth(float fWidth)
		{
			m_fIndicatorWidth = fWidth;
			m_fIndicatorHeight = ScreenMath.BitmapHeightFromWidth(m_texIndicator, fWidth);
		}
		public void SetIndicatorHeight(float fHeight)
		{
			m_fIndicatorHeight = fHeight;
			m_fIndicatorWidth = ScreenMath.BitmapWidthFromHeight(m_texIndicator, fHeight);
		}


		public ProgressBarDirection Direction
		{
			get { return m_Direction; }
			set { m_Direction = value; }
		}
		internal ProgressBarDrawOrder DrawOrder
		{
			get { return m_DrawOrder; }
			set { m_DrawOrder = value; }
		}
		public Vector2 IndicatorRangeScale
		{
			get { return m_vIndicatorRangeScale; }
			set { m_vIndicatorRangeScale = value; }
		}

		/// <summary>
		/// Working values reused by every Draw call, so no new rectangles are allocated per frame.
		/// </summary>
		Rectangle m_rect = new Rectangle();
		FloatRect m_frDest = new FloatRect();
		Vector2 m_vIndPos = new Vector2();
		public void Draw(SpriteBatch spriteBatch, Color color)
		{
			// Example for Right at 25 with a 256-texel texture and a background at X 100, width
			// 400: the source width is 64, the fill spans X 100 to 200, and the indicator sits at
			// X 200.
			float fRel = m_fCurrentProgress / 100f;

			//
			//	Calc m_rect (for dynamic)
			//
			switch (m_Direction)
			{
				case ProgressBarDirection.Left:
					// Left and Up fill from the far edge, so the source starts at (1 - fRel) of
					// the texture; at 25 and width 256 that gives X 192 and width 64. The int
					// casts truncate.
					m_rect.X = (int)((1 - fRel) * m_texStatic.Width);
					m_rect.Y = 0;
					m_rect.Width = (m_texStatic.Width - m_rect.X);
					m_rect.Height = m_texStatic.Height;
					break;
				case ProgressBarDirection.Right:
					m_rect.X = 0;
					m_rect.Y = 0;
					m_rect.Width = (int)(fRel * m_texStatic.Width);
					m_rect.Height = m_texStatic.Height;
					break;
				case ProgressBarDirection.Up:
					m_rect.X = 0;
					m_rect.Y = (int)((1 - fRel) * m_texStatic.Height);
					m_rect.Width = m_texStatic.Width;
					m_rect.Height = (m_texStatic.Height - m_rect.Y);
					break;
				case ProgressBarDirection.Down:
					m_rect.X = 0;
					m_rect.Y = 0;
					m_rect.Width = m_texStatic.Width;
					m_rect.Height = (int)(fRel * m_texStatic.Height);
					break;
			}

			//
			//	Calc m_frDest (for dynamic)
			//
			switch (m_Direction)
			{
				case ProgressBarDirection.Left:
					// Mirrors the source cut in screen space: at 25 with a background from X 100
					// to 500, the fill starts at 400 and is 100 wide.
					m_frDest.X = m_BGFloatRect.Right - (m_BGFloatRect.Width * fRel);
					m_frDest.Y = m_BGFloatRect.Y;
					m_frDest.Width = (m_BGFloatRect.Width * fRel);
					m_frDest.Height = m_BGFloatRect.Height;
					break;
				case ProgressBarDirection.Right:
					m_frDest.X = m_BGFloatRect.X;
					m_frDest.Y = m_BGFloatRect.Y;
					m_frDest.Width = (m_BGFloatRect.Width * fRel);
					m_frDest.Height = m_BGFloatRect.Height;
					break;
				case ProgressBarDirection.Up:
					m_frDest.X = m_BGFloatRect.X;
					m_frDest.Y = m_BGFloatRect.Bottom - (m_BGFloatRect.Height * fRel);
					m_frDest.Width = m_BGFloatRect.Width;
					m_frDest.Height = (m_BGFloatRect.Height * fRel);
					break;
				case ProgressBarDirection.Down:
					m_frDest.X = m_BGFloatRect.X;
					m_frDest.Y = m_BGFloatRect.Y;
					m_frDest.Width = m_BGFloatRect.Width;
					m_frDest.Height = (m_BGFloatRect.Height * fRel);
					break;
			}

			//
			//	Calc m_vIndPos (for indicator)
			//
			switch (m_Direction)
			{
				case ProgressBarDirection.Left:
					m_vIndPos.X = m_frDest.X;
					m_vIndPos.Y = m_vBGCenter.Y;
					break;
				case ProgressBarDirection.Right:
					m_vIndPos.X = m_frDest.Right;
					m_vIndPos.Y = m_vBGCenter.Y;
					break;
				case ProgressBarDirection.Up:
					m_vIndPos.X = m_vBGCenter.X;
					m_vIndPos.Y = m_frDest.Y;
					break;
				case ProgressBarDirection.Down:
					m_vIndPos.X = m_vBGCenter.X;
					m_vIndPos.Y = m_frDest.Bottom;
					break;
			}
			// The indicator offset from the centre is scaled per axis; with centre X 300 and scale
			// 0.5, an indicator at 200 moves to 250.
			Vector2 v = (m_vIndPos - m_BGFloatRect.Center);
			v *= m_vIndicatorRangeScale;
			m_vIndPos = (m_BGFloatRect.Center + v);

			//
			//	DRAW
			//
			if (m_DrawOrder == ProgressBarDrawOrder.StaticOnBottom)
			{
				HELPSPRITE.DrawSprite(spriteBatch, m_texStatic, m_BGFloatRect, 0, SpriteEffects.None, color);
				if (m_texDynamic != null)
					HELPSPRITE.DrawSprite(spriteBatch, m_texDynamic, m_rect, m_frDest.UpperLeft, m_frDest.Size, 0, SpriteEffects.None, color);
			}
			else
			{
				if (m_texDynamic != null)
					HELPSPRITE.DrawSprite(spriteBatch, m_texDynamic, m_rect, m_frDest.UpperLeft, m_frDest.Size, 0, SpriteEffects.None, color);
				HELPSPRITE.DrawSprite(spriteBatch, m_texStatic, m_BGFloatRect, 0, SpriteEffects.None, color);
			}
			if (m_texIndicator != null)
				HELPSPRITE.DrawSpriteH(spriteBatch, m_texIndicator, m_fIndicatorHeight, m_vIndPos, 0, SpriteEffects.None, color);
		}

		void Verify()
		{
			if (m_texDynamic != null)
			{
				// The fill is cut with the static texture's dimensions, so both textures must be
				// the same size; this check runs only in debug builds.
				Debug.Assert(m_texStatic.Width == m_texDynamic.Width
								&& m_texStatic.Height == m_texDynamic.Height);
			}
		}
	}
}
