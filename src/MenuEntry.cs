/*
 * Represents one menu item with a label, optional help lines, a selection level that fades in and
 * out, and optional background images. It raises events when the owning menu reports a select or a
 * step change. The MebInfo setter sorts the images into a background set and a selected set and
 * starts their animated sprites. Each frame, Update advances selectionFade and those sprites. Draw
 * then works out the text layout through GetTextProperties, draws the image set that matches the
 * selection state, then the text, and, for the selected entry only, the help lines near the bottom
 * of the safe area.
 */
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace Plank
{
	/// <summary>
	/// Helper class represents a single entry in a MenuScreen. By default this
	/// just draws the entry text string, but it can be customized to display menu
	/// entries in different ways. This also provides an event that will be raised
	/// when the menu entry is selected.
	/// </summary>
	internal class MenuEntry : IComparable<MenuEntry>
	{
		#region Fields
		protected eFonts m_FontMenuEntryText;
		protected eFonts m_FontMenuEntryHelpText;
		/// <summary>
		/// Extra growth used only when an enlarged entry is drawn; GetTextProperties scales (1 +
		/// this value) by selectionFade and adds it to m_fHeight.
		/// </summary>
		protected float m_fMenuHeightScaleForSelected = GLOBALSETTINGS.fMenuScaleAddForSelected;
		protected Color m_FontMenuEntryHelpTextColor = GLOBALSETTINGS.FontMenuEntryHelpTextColor;
		protected float m_fHelpTextHeight = GLOBALSETTINGS.fHelpTextHeight;

		/// <summary>
		/// The text rendered for this entry.
		/// </summary>
		protected string text;

		/// <summary>
		/// The tip/help text rendered for this entry.
		/// </summary>
		protected string[] helptext;

		/// <summary>
		/// Tracks a fading selection effect on the entry.
		/// </summary>
		/// <remarks>
		/// The entries transition out of the selection effect when they are deselected.
		/// </remarks>
		protected float selectionFade;

		/// <summary>
		/// Base text height: the constructor sets it to 1 and SetScale replaces it. Draw keeps any
		/// enlarged text centred on a slot of this height.
		/// </summary>
		protected float m_fHeight;

		/// <summary>
		/// When it has a value, it replaces the colour passed to Draw, unless Tag holds a
		/// MENUENTRYINFO, which takes priority.
		/// </summary>
		protected System.Nullable<Color> m_SpecificColor = null;

		/// <summary>
		/// Backing store for Tag; a MENUENTRYINFO stored here supplies colour, height, position and
		/// alignment to GetTextProperties.
		/// </summary>
		private object m_Object;

		private SpriteFont m_SpriteFont;

		private bool bEnabled = true;

		private MEB m_mebInfo;
		/// <summary>
		/// The background set has one slot and the selected set has two; DrawMEBs draws each set in
		/// index order and skips null slots.
		/// </summary>
		private MEBImage[] m_rMEBImagesBackground = new MEBImage[1];
		private MEBImage[] m_rMEBImagesSelected = new MEBImage[2];

		/// <summary>
		/// Slot i holds the sprite for image slot i, and it is filled only when that image has
		/// bSpriteOrTexture set.
		/// </summary>
		private AnimatableSprite[] m_rAnimatableSpriteBackground = new AnimatableSprite[1];
		private AnimatableSprite[] m_rAnimatableSpriteSelected = new AnimatableSprite[2];
		#endregion

		#region Properties
		public MenuEntry(string text)
		{
			this.text = text;
			m_fHeight = 1.0f;
			// The font is taken from m_FontMenuEntryText once, here; GetCleanedText uses it to
			// find characters it cannot render.
			m_SpriteFont = SharedFonts.GetSpritefontFromEnum(m_FontMenuEntryText);
		}
		public MEB MebInfo
		{
			get { return m_mebInfo; }
			set
			{
				m_mebInfo = value;

				m_rMEBImagesBackground[0] = m_mebInfo.mebImageBackground;

				// SelectedOnTop draws the background first and the selected image after it;
				// SelectedOnBottom reverses that order; SelectedOnly leaves the second slot null.
				// Any other value keeps the previous selected set.
				switch (m_mebInfo.mebOrder)
				{
					case MEBOrder.SelectedOnTop:
						m_rMEBImagesSelected[0] = m_mebInfo.mebImageBackground;
						m_rMEBImagesSelected[1] = m_mebInfo.mebImageSelected;
						break;
					case MEBOrder.SelectedOnBottom:
						m_rMEBImagesSelected[0] = m_mebInfo.mebImageSelected;
						m_rMEBImagesSelected[1] = m_mebInfo.mebImageBackground;
						break;
					case MEBOrder.SelectedOnly:
						m_rMEBImagesSelected[0] = m_mebInfo.mebImageSelected;
						m_rMEBImagesSelected[1] = null;
						break;
				}

				//do any images need a sprite?
				for (int i = 0; i < m_rMEBImagesBackground.Length; i++)
				{
					// This check reads mebImageBackground directly, so the MEB assigned must carry
					// a background image.
					if (m_rMEBImagesBackground[i].bSpriteOrTexture)
					{
						// Each image that uses a sprite gets its own sprite from SharedSprites,
						// started with Play(true) so that Update and DrawMEBs can use it.
						m_rAnimatableSpriteBackground[i] = SharedSprites.GetAnimatableSprite(m_rMEBImagesBackground[i].animatableSpriteDescriptor);
						m_rAnimatableSpriteBackground[i].Play(true);
					}
				}

				for (int i = 0; i < m_rMEBImagesSelected.Length; i++)
				{
					if (m_rMEBImagesSelected[i] != null && m_rMEBImagesSelected[i].bSpriteOrTexture)
					{
						m_rAnimatableSpriteSelected[i] = SharedSprites.GetAnimatableSprite(m_rMEBImagesSelected[i].animatableSpriteDescriptor);
						m_rAnimatableSpriteSelected[i].Play(true);
					}
				}
			}
		}
		public bool Enabled
		{
			get { return bEnabled; }
			set { bEnabled = value; }
		}
		/// <summary>
		/// Gets or sets the text of this menu entry.
		/// </summary>
		public string Text
		{
			get { return text; }
			set { text = value; }
		}
		/// <summary>
		/// Gets or sets the help text of this menu entry.
		/// </summary>
		public string HelpText
		{
			get
			{
				// Joins the lines with '\n' and trims trailing newlines. For example, setting
				// "A\n" stores {"A", ""}, and reading returns "A", not "A\n".
				string p = "";
				foreach (string pp in helptext)
				{
					p += pp + '\n';
				}
				return p.TrimEnd('\n');
			}
			// Splits on '\n'; DrawHelpText draws one row per element of the resulting array.
			set { helptext = value.Split('\n'); }
		}
		public object Tag
		{
			get { return m_Object; }
			set { m_Object = value; }
		}


		/// <summary>
		/// Event raised when the menu entry is selected.
		/// </summary>

		public event EventHandler<MenuActionEventArgs<NO_TAG>> Selected;
		public event EventHandler<MenuActionEventArgs<NO_TAG>> SmallIncrease;
		public event EventHandler<MenuActionEventArgs<NO_TAG>> SmallDecrease;
		public event EventHandler<MenuActionEventArgs<NO_TAG>> LargeIncrease;
		public event EventHandler<MenuActionEventArgs<NO_TAG>> LargeDecrease;
		public event EventHandler<MenuActionEventArgs<NO_TAG>> HugeIncrease;
		public event EventHandler<MenuActionEventArgs<NO_TAG>> HugeDecrease;

		#endregion

		#region Methods
		/// <summary>
		/// Each On...Entry method raises its matching event with the menu index and player, and
		/// only when a handler is attached.
		/// </summary>
		protected internal virtual void OnSelectEntry(int menuItem, PlayerIndex playerIndex)
		{
			if (Selected != null)
				Selected(this, new MenuActionEventArgs<NO_TAG>(menuItem, playerIndex));
		}
		protected internal virtual void OnSmallIncreaseEntry(int menuItem, PlayerIndex playerIndex)
		{
			if (SmallIncrease != null)
				SmallIncrease(this, new MenuActionEventArgs<NO_TAG>(menuItem, playerIndex));
		}
		protected internal virtual void OnSmallDecreaseEntry(int menuItem, PlayerIndex playerIndex)
		{
			if (SmallDecrease != null)
				SmallDecrease(this, new MenuActionEventArgs<NO_TAG>(menuItem, playerIndex));
		}
		protected internal virtual void OnLargeDecreaseEntry(int menuItem, PlayerIndex playerIndex)
		{
			if (LargeDecrease != null)
				LargeDecrease(this, new MenuActionEventArgs<NO_TAG>(menuItem, playerIndex));
		}

		protected internal virtual void OnLargeIncreaseEntry(int menuItem, PlayerIndex playerIndex)
		{
			if (LargeIncrease != null)
				LargeIncrease(this, new MenuActionEventArgs<NO_TAG>(menuItem, playerIndex));
		}
		protected internal virtual void OnHugeDecreaseEntry(int menuItem, PlayerIndex playerIndex)
		{
			if (HugeDecrease != null)
				HugeDecrease(this, new MenuActionEventArgs<NO_TAG>(menuItem, playerIndex));
		}
		protected internal virtual void OnHugeIncreaseEntry(int menuItem, PlayerIndex playerIndex)
		{
			if (HugeIncrease != null)
				HugeIncrease(this, new MenuActionEventArgs<NO_TAG>(menuItem, playerIndex));
		}

		/// <summary>
		/// Keeps the length and replaces each character missing from font.Characters with '*'. For
		/// example, "Ñame" with a font lacking Ñ becomes "*ame".
		/// </summary>
		protected string GetCleanedText(string szText, SpriteFont font)
		{
			char[] rchars = new char[szText.Length];
			for (int i = 0; i < szText.Length; i++)
			{
				if (!font.Characters.Contains(szText[i]))
				{
					rchars[i] = '*';
				}
				else
				{
					rchars[i] = szText[i];
				}
			}

			return new string(rchars);
		}

		/// <summary>
		/// Updates the menu entry.
		/// </summary>
		public virtual void Update(bool isSelected, GameTime gameTime)
		{
			// When the menu selection changes, entries gradually fade between
			// their selected and deselected appearance, rather than instantly
			// popping to the new state.
			float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

			// Rate 4 per second: a full fade takes 0.25 s, or about 15 frames at 60 fps, each
			// adding roughly 0.067, clamped to the range 0..1.
			if (isSelected)
				selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
			else
				selectionFade = Math.Max(selectionFade - fadeSpeed, 0);

			{
				int i;

				for (i = 0; i < m_rMEBImagesBackground.Length; i++)
				{

					// Before MebInfo is set, every slot is null, so no sprite is updated.
					if (m_rMEBImagesBackground[i] != null && m_rMEBImagesBackground[i].bSpriteOrTexture)
					{
						m_rAnimatableSpriteBackground[i].Update(gameTime);
					}
				}

				for (i = 0; i < m_rMEBImagesSelected.Length; i++)
				{
					if (m_rMEBImagesSelected[i] != null && m_rMEBImagesSelected[i].bSpriteOrTexture)
					{
						m_rAnimatableSpriteSelected[i].Update(gameTime);
					}
				}
			}
		}

		/// <summary>
		/// Draws the image set chosen by bIsSelected. Constant images use vSize as a size, and the
		/// others scale the text box by it: text 200×40 with vSize (1.2, 1.5) gives 240×60. Because
		/// images are drawn centred, the position is moved to the centre of the box and then
		/// shifted by vOffset.
		/// </summary>
		private void DrawMEBs(SpriteBatch spriteBatch, Vector2 vPosition, float fTotalAlpha, float fWidth, float fHeight, eAlignHoriz alignHoriz, bool bIsSelected)
		{
			MEBImage[] mebImages;
			AnimatableSprite[] animatableSprites;


			Vector2 vMebPositionBase;
			Vector2 vMebPositionOffset;
			Vector2 vMaxMebSize = new Vector2(fWidth, fHeight);

			Color color = Color.White;
			// Alpha maps fTotalAlpha 0..1 to a byte; 0.5 gives 127.
			color.A = (byte)(fTotalAlpha * 255);


			if (bIsSelected)
			{
				mebImages = m_rMEBImagesSelected;
				animatableSprites = m_rAnimatableSpriteSelected;
			}
			else
			{
				mebImages = m_rMEBImagesBackground;
				animatableSprites = m_rAnimatableSpriteBackground;
			}

			for (int i = 0; i < mebImages.Length; i++)
			{
				MEBImage p = mebImages[i];
				if (p != null)
				{
					vMebPositionBase = vPosition;
					Vector2 vMebSize;

					if (p.mebSizeType == MEBSizeType.Constant)
					{
						vMebSize = p.vSize;
					}
					else
					{
						vMebSize = vMaxMebSize * p.vSize;
					}

					// Only Left alignment shifts X, by half the image width for Variable images or
					// half fMinWidth otherwise, so the image's left edge sits at the text start.
					if (alignHoriz == eAlignHoriz.Left)
					{
						if (p.mebSizeType == MEBSizeType.Variable)
							vMebPositionBase.X += vMebSize.X / 2f;
						else
							vMebPositionBase.X += m_mebInfo.fMinWidth / 2f;
					}

					vMebPositionBase.Y += vMaxMebSize.Y / 2f;

					vMebPositionOffset = vMebPositionBase + p.vOffset;

					//position is center of texture
					if (!p.bSpriteOrTexture)
					{
						HELPSPRITE.DrawSpriteCenter(spriteBatch, p.tex, vMebPositionOffset, vMebSize, 0f, SpriteEffects.None, color);
					}
					else
					{
						animatableSprites[i].DrawCenter(spriteBatch, vMebPositionOffset, vMebSize, 0f, SpriteEffects.None, color);
					}
				}
			}
		}

		public virtual void Draw(ScreenManager screenManager, Vector2 position, Color p_color,
			float fTotalAlpha, eAlignHoriz  p_just, bool isSelected, bool bEnlargeSelected)
		{
			SpriteFont font = m_SpriteFont;

			SpriteBatch spriteBatch = screenManager.SpriteBatch;


			Color color;
			float fCurrentTextHeight;
			eAlignHoriz RealJust;
			eAlignVert vertJust = eAlignVert.Top;
			eFonts fontUsed = eFonts.Miramonte_Bold;

			GetTextProperties(ref position, ref p_color, fTotalAlpha, p_just, bEnlargeSelected, out color, out fCurrentTextHeight, out RealJust);

			// Moves the text up by half its growth so it stays centred; with base height 1 and
			// current height 2.5, Y drops by 0.75.
			position.Y -= (fCurrentTextHeight - m_fHeight) / 2f;


			// The same cleaned string is used both to measure the image width and to draw the
			// text, so the two match.
			string szCleanedText = GetCleanedText(this.text, m_SpriteFont);

			if (m_mebInfo != null)
			{
				float fImageWidth = SharedFonts.StringLengthFromHeight(szCleanedText, eFonts.Miramonte_Bold, fCurrentTextHeight);

				DrawMEBs(spriteBatch, new Vector2(position.X, position.Y), fTotalAlpha, fImageWidth, fCurrentTextHeight, RealJust, isSelected);
			}

			SharedFonts.DrawString(spriteBatch, fontUsed, szCleanedText, position,
				color, fCurrentTextHeight, RealJust, vertJust, false);

			if (isSelected)
			{
				DrawHelpText(spriteBatch, m_FontMenuEntryHelpText, helptext, fTotalAlpha, false);
			}
		}

		protected void GetTextProperties(ref Vector2 position, ref Color p_color,
			float fTotalAlpha, eAlignHoriz p_AlignHoriz, bool bEnlargeSelected,
			out Color color, out float fCurrentTextHeight, out eAlignHoriz AlignHoriz)
		{
			// A MENUENTRYINFO tag replaces position, colour, height and alignment, and its colour
			// is used without applying fTotalAlpha or enlargement.
			if (this.Tag is MENUENTRYINFO)
			{
				MENUENTRYINFO pInfo = this.Tag as MENUENTRYINFO;

				color = pInfo.color;
				fCurrentTextHeight = pInfo.fHeight;
				position = pInfo.vPos;
				AlignHoriz = pInfo.just;
			}
			else
			{
				if (this.m_SpecificColor.HasValue)
				{
					color = m_SpecificColor.Value;
				}
				else
				{
					color = p_color;
				}

				color.A = (byte)(fTotalAlpha * 255);

				if (bEnlargeSelected)
				{
					// For example, with m_fHeight 1, a scale add of 0.5 and selectionFade 1, the
					// height is 1 + 1.5 × 1 = 2.5; at fade 0.5 it is 1.75.
					fCurrentTextHeight = m_fHeight + (1 + m_fMenuHeightScaleForSelected) * selectionFade;
				}
				else
				{
					fCurrentTextHeight = m_fHeight;
				}
				AlignHoriz = p_AlignHoriz;
			}
		}

		/// <summary>
		/// The result is the inverse of the alpha as a byte: fAlpha 0.25 gives 191, and 1 gives 0.
		/// </summary>
		protected static byte AlphaReductionFromAlpha(float fAlpha)
		{
			return (byte)(255f * (1 - fAlpha));
		}
		public void SetScale(float fHeight)
		{
			m_fHeight = fHeight;
		}
		/// <summary>
		/// Orders entries by their text through HELPGENERIC.StringCompareI.
		/// </summary>
		public int CompareTo(MenuEntry other)
		{
			return HELPGENERIC.StringCompareI(this.text, other.text);
		}

		public void DrawHelpText(SpriteBatch spriteBatch, eFonts font, string[] szText, float fTotalAlpha, bool SpriteBatchBeginEnd)
		{
			// Returns when this entry's own helptext is null, whatever szText holds.
			if (helptext == null)
				return;

			// Starts high enough that the last row ends at the bottom of the safe area: 3 rows of
			// height 30 start at bottom − 90.
			float vPosition = ScreenMath.BottomOfSafeArea - m_fHelpTextHeight * szText.Length;

			eAlignHoriz align = eAlignHoriz.Center;

			Color color = m_FontMenuEntryHelpTextColor;
			color.A = (byte)(fTotalAlpha * 255);

			float xPosition = 0.0f;

			switch (align)
			{
				case eAlignHoriz.Center:
					xPosition = 0.0f;
					break;
				case eAlignHoriz.Left:
					xPosition = ScreenMath.LeftOfSafeArea;
					break;
			}

			foreach (string sz in szText)
			{
				SharedFonts.DrawString(spriteBatch, font, sz, new Vector2(xPosition, vPosition),
					color, m_fHelpTextHeight, align, eAlignVert.Top, SpriteBatchBeginEnd);

				// Each row moves down by one help text height, so the rows stack without overlap.
				vPosition += m_fHelpTextHeight;
			}
		}
		#endregion
	}
}
