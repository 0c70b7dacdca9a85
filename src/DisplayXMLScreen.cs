/*
 * Shows a popup built from an XML file of TEXTITEM and BITMAPITEM elements. LoadContent reads each
 * element into a list and loads its texture, and Draw fades the screens beneath it, then draws all
 * bitmaps followed by all text. A text item whose text matches a key given to SetPlaceholder is
 * drawn with that key's value instead. A tap, a menu select or a menu cancel closes the screen.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Content;
using System.Xml.Linq;

namespace Plank
{
	#region --- DisplayXMLScreen ---

	/// <summary>
	/// Popup screen showing text and bitmap items read from an XML file.
	/// </summary>
	class DisplayXMLScreen : GameScreen
	{
		protected List<TEXTITEM> m_TextItemList;
		protected List<BITMAPITEM> m_BitMapItemList;
		protected string m_szXMLFile;
		protected INFOGLYPHS m_InfoGlyphs;
		/// <summary>
		/// Keys are stored lower-cased, so matching against item text ignores case.
		/// </summary>
		protected Dictionary<string, string> m_PlaceholderDictionary;

		object _Tag;
		public object Tag
		{
			get { return _Tag; }
			set { _Tag = value; }
		}

		public DisplayXMLScreen(string szXMLFile)
		{
			m_szXMLFile = szXMLFile;
			IsPopup = true;
			TransitionOnTime = TimeSpan.FromSeconds(0.2);
			TransitionOffTime = TimeSpan.FromSeconds(0.2);
			m_PlaceholderDictionary = new Dictionary<string, string>();
		}
		public void SetInfoGlyphs(INFOGLYPHS InfoGlyphs)
		{
			m_InfoGlyphs = InfoGlyphs;
		}
		public void SetPlaceholder(string szPlaceholder, string szValue)
		{
			m_PlaceholderDictionary[szPlaceholder.ToLower()] = szValue;
		}


		// Load graphics content for the screen. 
		public override void LoadContent(ContentManager Content)
		{
			Timer tmrLocalLogUnused = new Timer();
			m_TextItemList = new List<TEXTITEM>();
			m_BitMapItemList = new List<BITMAPITEM>();
			XElement el = XElement.Load(HELPSTORAGE.FileOpen(m_szXMLFile));
			foreach (XElement el2 in el.Elements("TEXTITEM"))
			{
				TEXTITEM ti = new TEXTITEM();
				string sz;

				sz = (string)(el2.Element("ALIGNH"));
				// ALIGNH must be present, because ToLower is called on its value; values other
				// than left or center leave the default alignment.
				switch (sz.ToLower())
				{
					case "left":
						ti.AlignHoriz = eAlignHoriz.Left;
						break;
					case "center":
						ti.AlignHoriz = eAlignHoriz.Center;
						break;
				}

				sz = (string)(el2.Element("ALIGNV"));
				switch (sz.ToLower())
				{
					case "top":
						ti.AlignVert = eAlignVert.Top;
						break;
					case "center":
						ti.AlignVert = eAlignVert.Center;
						break;
				}

				sz = (string)(el2.Element("FONT"));
				// FONT is compared against each eFonts name below MAX; if none match, the font
				// keeps its default.
				for (eFonts e = 0; e < eFonts.MAX; e++)
				{
					if (HELPGENERIC.StringsAreIdenticalI(sz, e.ToString()))
					{
						ti.font = e;
						break;
					}
				}

				// The explicit float conversions on XElement throw when the element is missing, so
				// HEIGHT, X and Y are required.
				ti.fHeight = (float)(el2.Element("HEIGHT"));
				ti.szText = (string)(el2.Element("TEXT"));

				ti.vPos.X = (float)(el2.Element("X"));
				ti.vPos.Y = (float)(el2.Element("Y"));

				m_TextItemList.Add(ti);
			}
			{
				IEnumerable<XElement> bitmapitems = el.Elements("BITMAPITEM");
				foreach (XElement el2 in bitmapitems)
				{
					BITMAPITEM bi = new BITMAPITEM();
					string sz;


					bi.szName = (string)(el2.Element("NAME"));
					bi.fSize = (float)(el2.Element("SIZE"));

					bi.vPos.X = (float)(el2.Element("X"));
					bi.vPos.Y = (float)(el2.Element("Y"));

					// Each bitmap's texture is loaded here through the screen's ContentManager,
					// using NAME as the asset name.
					bi.tex = Content.Load<Texture2D>(bi.szName);

					sz = (string)(el2.Element("SIZEDIM"));
					// Any SIZEDIM other than height or width leaves Dim at its default, and Draw
					// then treats it as a height.
					switch (sz.ToLower())
					{
						case "height":
							bi.Dim = SizeDimension.Height;
							break;
						case "width":
							bi.Dim = SizeDimension.Width;
							break;
					}



					m_BitMapItemList.Add(bi);
				}
			}
		}


		/// <summary>
		/// Respond to user input, closing the screen on a tap, select or cancel.
		/// </summary>
		public override void HandleInput(InputState input)
		{
			// Any tap gesture in this frame closes the screen, before select or cancel are
			// checked.
			foreach (GestureSample gs in input.Gestures)
				if (gs.GestureType == GestureType.Tap)
				{
					ExitScreen();
					return;
				}
			PlayerIndex playerIndex;
			if (HELPMENUMAPPING.IsMenuSelect(input, null, null, ControllingPlayer, out playerIndex))
			{
				ExitScreen();
				return;
			}
			if (HELPMENUMAPPING.IsMenuCancel(input, null, null, ControllingPlayer, out playerIndex))
			{
				ExitScreen();
				return;
			}
		}


		/// <summary>
		/// Updates the menu.
		/// </summary>
		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
		}


		/// <summary>
		/// Virtual so a subclass can change how each text item is drawn; Draw passes the copy with
		/// any placeholder already substituted.
		/// </summary>
		public virtual void DrawTextItem(SpriteBatch spriteBatch, TEXTITEM ti, Color c)
		{
			SharedFonts.DrawString(spriteBatch, ti.font, ti.szText, ti.vPos, c, ti.fHeight, ti.AlignHoriz, ti.AlignVert, false);
		}
		public override void Draw(SpriteBatch spriteBatch)
		{
			// Darken down any other screens that were drawn beneath the popup.
			this.ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 3 / 3);

			// Bitmaps are drawn first, so text always lands on top of them.
			spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
			{
				foreach (BITMAPITEM bi in m_BitMapItemList)
				{
					if (bi.Dim == SizeDimension.Width)
						HELPSPRITE.DrawSpriteW(spriteBatch, bi.tex, bi.fSize, bi.vPos, 0, SpriteEffects.None, ColorWithMenuAlpha(Color.White));
					else
						HELPSPRITE.DrawSpriteH(spriteBatch, bi.tex, bi.fSize, bi.vPos, 0, SpriteEffects.None, ColorWithMenuAlpha(Color.White));
				}
				TEXTITEM ti2;
				string szPlaceholder;
				foreach (TEXTITEM ti in m_TextItemList)
				{
					ti2 = ti;
					// Item text is lower-cased to match the lower-cased keys that SetPlaceholder
					// stores.
					szPlaceholder = ti.szText.ToLower();
					if (m_PlaceholderDictionary.ContainsKey(szPlaceholder))
						ti2.szText = m_PlaceholderDictionary[szPlaceholder];
					DrawTextItem(spriteBatch, ti2, ColorWithMenuAlpha(Color.White));
				}
			}
			spriteBatch.End();
			base.Draw(spriteBatch);
		}
	} // class DisplayXMLScreen
	#endregion

}
