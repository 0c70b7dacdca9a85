/*
 * Builds and runs a scrolling credits screen from an XML file plus license and sound-credit lists
 * supplied by the caller. LoadContent reads scroll settings and CL lines in document order, and
 * records each PLACEHOLDER as an index into the line list. AddLicenses and AddSoundLicenses then
 * insert generated lines at those indexes through AddItemAtPlaceholder, which keeps the other
 * indexes in step. SubmitAndPositionScrollables runs once, last, and turns the finished list into
 * positioned scrollables. While the screen runs, stick input changes the scroll speed around the
 * XML base speed and any configured exit button closes the screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Plank
{
	#region --- CreditsScreen ---

	/// <summary>
	/// Scrolling credits screen.
	/// </summary>
	class CreditsScreen : ScrollingScreen
	{
		readonly string m_szCreditsXMLFile;
		readonly eFonts m_creditsFont;
		readonly Color m_creditsColor;
		readonly Buttons[] m_exitButtons;
		readonly float fLeftJustify = ScreenMath.LeftOfSafeArea;
		readonly LicenseDescriptor[] m_LicenseDescriptorsInOrder;
		readonly SoundLicenseDescriptor[] m_SoundLicenseDescriptorsInOrder;
		/// <summary>
		/// Credit lines in display order; they are filled by LoadContent and AddItemAtPlaceholder,
		/// and read only by SubmitAndPositionScrollables.
		/// </summary>
		List<CREDITLINE> m_CreditsList = new List<CREDITLINE>();

		CREDITSETTINGS m_CS = new CREDITSETTINGS();

		public CreditsScreen(string szCreditsXMLFile,
									eFonts creditsFont,
									Color creditsColor,
									LicenseDescriptor[] licenseDescriptorsInOrder,
									SoundLicenseDescriptor[] soundLicenseDescriptorsInOrder,
									Buttons[] exitButtons,
									INFOGLYPHS infoGlyphs)
			: base(infoGlyphs)
		{
			m_szCreditsXMLFile = szCreditsXMLFile;
			m_creditsFont = creditsFont;
			m_creditsColor = creditsColor;
			m_exitButtons = exitButtons;
			m_LicenseDescriptorsInOrder = licenseDescriptorsInOrder;
			m_SoundLicenseDescriptorsInOrder = soundLicenseDescriptorsInOrder;

			MenuEntry me = new MenuEntry("Dummy");
			// Gives the inherited menu list one entry.
			MenuEntries.Add(me);

			StartMusic();
		}


		public event EventHandler MenuItemChosen;


		/// <summary>
		/// Maps each PLACEHOLDER name to the list index where its generated lines are inserted;
		/// AddItemAtPlaceholder shifts these indexes after every insert.
		/// </summary>
		Dictionary<string, int> m_Placeholders = new Dictionary<string, int>();

		// Load graphics content for the screen. 
		public override void LoadContent(ContentManager Content)
		{
			//
			//	Fill out m_CS (Credit Settings)
			//
			XElement el = XElement.Load(HELPSTORAGE.FileOpen(m_szCreditsXMLFile));
			m_CS.fDefaultFontHeight = HELPXML.GetFloat(el, "DEFAULTFONTHEIGHT");
			m_CS.fLineSpacing = HELPXML.GetFloat(el, "LINESPACING");
			// Negated, so a positive SCROLLPERSECOND in the XML is stored as a negative per-second
			// scroll.
			m_CS.fScrollPerSecond = -HELPXML.GetFloat(el, "SCROLLPERSECOND");
			m_CS.fSticksAffectScrolling = HELPXML.GetFloat(el, "STICKSAFFECTSCROLLING");

			ScrollPerSecond = m_CS.fScrollPerSecond;
			// A zero speed means the credits do not start below the screen.
			StartAtBottomOfScreen = (m_CS.fScrollPerSecond != 0.0f);
			//
			//	Fill out m_CreditsList
			//
			CREDITLINE c = new CREDITLINE();
			// Children are read in document order; any name other than CL or PLACEHOLDER is
			// ignored.
			foreach (XElement el2 in el.Elements())
			{
				if (el2.Name == "CL")
				{
					c.sz = HELPXML.GetString(el2, "TEXT", true);
					c.eJust = HELPXML.GetEnum<eAlignHoriz>(el2, "JUST", true, eAlignHoriz.Left);
					// HEIGHT is optional and falls back to DEFAULTFONTHEIGHT.
					c.fHeight = HELPXML.GetFloat(el2, "HEIGHT", false, m_CS.fDefaultFontHeight);
					m_CreditsList.Add(c);
				}
				else if (el2.Name == "PLACEHOLDER")
				{
					string szPlaceholder = el2.Value;
					// Records how many lines come before the placeholder, so a PLACEHOLDER after
					// three CL lines gets index 3 and its entries appear between the third and
					// fourth lines. A repeated name makes Dictionary.Add throw.
					m_Placeholders.Add(szPlaceholder, m_CreditsList.Count);
				}
			}

			// Generated lines must be inserted before SubmitAndPositionScrollables, which builds
			// the scrollables only once.
			AddLicenses();
			AddSoundLicenses();

			SubmitAndPositionScrollables();

			// Keeps the time spent loading from being counted as the next frame's elapsed time.
			ScreenManager.Game.ResetElapsedTime();
		}

		// Unload graphics content used by the screen.
		public override void UnloadContent()
		{
			// Raises MenuItemChosen with a null sender and null args whenever the screen unloads,
			// whatever closed it.
			if (MenuItemChosen != null)
				MenuItemChosen(null, null);
			StopMusic();
		}

		public void AddItemAtPlaceholder(string szPlaceholderName, string sz, eAlignHoriz eJust, float fHeight)
		{
			// An unknown placeholder name throws KeyNotFoundException from the dictionary indexer.
			int i = m_Placeholders[szPlaceholderName];
			CREDITLINE c = new CREDITLINE();

			c.sz = sz;
			c.eJust = eJust;
			c.fHeight = fHeight;
			m_CreditsList.Insert(i, c);

			// Every placeholder at or after the insert point moves down one, including this one,
			// so repeated inserts at one name keep their call order. Example: A=3, B=3, C=5; an
			// insert at A makes A=4, B=4, C=6, so B's lines still follow A's.
			Dictionary<string, int> tempDict = new Dictionary<string, int>(m_Placeholders.Count);
			foreach (KeyValuePair<string, int> kvp in m_Placeholders)
			{
				if (kvp.Value >= i)
					tempDict.Add(kvp.Key, kvp.Value + 1);
				else
					tempDict.Add(kvp.Key, kvp.Value);
			}
			m_Placeholders = tempDict;
		}


		/// <summary>
		/// Respond to user input, adjusting the scroll speed or exiting the screen.
		/// </summary>
		public override void HandleInputSummary(InputSummary InputSummary)
		{
			InputState input = InputSummary.InputState;

			bool bExit = false;

			float fAccelerateDeaccelerate = 0.0f;
			// With no controlling player, every pad adds to the speed change; otherwise only the
			// controlling player's pad does.
			for (int nWhichPlayer = 0; nWhichPlayer < input.CurrentGamePadStates.Length; nWhichPlayer++)
			{
				bool bUse = false;
				if (ControllingPlayer == null)
					bUse = true;
				else if (ControllingPlayer.Value == (PlayerIndex)nWhichPlayer)
					bUse = true;
				// Guitar controllers are never counted.
				if ( input.IsGuitar(nWhichPlayer) )
					bUse = false;
				if (bUse)
				{
					// Y is negated, then both sticks of every counted pad are summed.
					fAccelerateDeaccelerate += -input.CurrentGamePadStates[nWhichPlayer].ThumbSticks.Left.Y;
					fAccelerateDeaccelerate += -input.CurrentGamePadStates[nWhichPlayer].ThumbSticks.Right.Y;
				}
			}
			// The sum can go past one when several sticks are pushed, so it is clamped.
			fAccelerateDeaccelerate = MathHelper.Clamp(fAccelerateDeaccelerate, -1.0f, +1.0f);	// i.e. between -1 and +1
			// Example: SCROLLPERSECOND 30 gives a base of -30; with STICKSAFFECTSCROLLING 60 and a
			// clamped value of -1, the speed is -90, while +1 gives +30.
			ScrollPerSecond = m_CS.fScrollPerSecond + (+(fAccelerateDeaccelerate * m_CS.fSticksAffectScrolling));

			foreach (Buttons b in m_exitButtons)
				if (input.IsNewButtonPress(b, ControllingPlayer))
				{
					bExit = true;
					break;
				}
			// When an exit button is pressed, base input handling is skipped for this frame.
			if (bExit)
			{
				ExitScreen();
			}
			else
			{
				base.HandleInputSummary(InputSummary);
			}
		}


		/// <summary>
		/// Updates the menu.
		/// </summary>
		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
		}

		public override void Draw(SpriteBatch spriteBatch)
		{
			// Darken down any other screens that were drawn beneath the popup.
			this.ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 3 / 3);
			base.Draw(spriteBatch);
		}

		void AddLicenses()
		{
			List<string> ClosedCaptainAuthors = new List<string>();
			// Each disclaimer string becomes one centered line at its own placeholder.
			foreach (string sz in GLOBALSETTINGS.szMainDisclaimer)
				AddItemAtPlaceholder("MainDisclaimer", sz, eAlignHoriz.Center, fHeight: GLOBALSETTINGS.fDisclaimerHeight);
			foreach (string sz in GLOBALSETTINGS.szExtraCreditsDisclaimers)
				AddItemAtPlaceholder("DisclaimerCreditsOnly",sz, eAlignHoriz.Center, fHeight: GLOBALSETTINGS.fDisclaimerHeight);
			foreach (LicenseDescriptor  ld in m_LicenseDescriptorsInOrder)
			{
				// Three cases follow: an entry with a URL gets a full block, one with only a title
				// gets a title and author, and one with only an author is listed once under
				// UntitledContributors.
				if (!String.IsNullOrEmpty(ld.szURL))
				{
					//	has data on where creative came from (email address or url)
					string[] asz = new string[2];
					string sz;
					// A title containing szLongSubstring is split at szSplitPoint into two lines;
					// the opening quote goes on the first and the closing quote on the second.
					if (ld.szTitle.Contains(GLOBALSETTINGS.szLongSubstring))
					{
						int loc = ld.szTitle.IndexOf(GLOBALSETTINGS.szSplitPoint, StringComparison.InvariantCulture);
						asz[0] = '"' + ld.szTitle.Substring(0, loc);
						asz[1] = ld.szTitle.Substring(loc, ld.szTitle.Length - loc) + '"';
					}
					else
					{
						asz[0] = null;
						asz[1] = '"' + ld.szTitle + '"';
					}
					sz = ("by " + ld.szAuthor);
					// A null first half is skipped, so short titles produce one title line.
					foreach (string title in asz)
						if (title != null)
							AddItemAtPlaceholder("Photos", title, eAlignHoriz.Center, fHeight: GLOBALSETTINGS.fTitleHeight);
					AddItemAtPlaceholder("Photos", sz, eAlignHoriz.Center, fHeight: GLOBALSETTINGS.fAuthorHeight);
					AddItemAtPlaceholder("Photos", ld.szLicense, eAlignHoriz.Center, fHeight: GLOBALSETTINGS.fLicenseHeight);
					// Each piece SplitURL returns becomes its own line.
					string[] aszSplitURL = HELPGENERIC.SplitURL(ld.szURL);
					for (int i = 0; i < aszSplitURL.Length; i++)
						AddItemAtPlaceholder("Photos", aszSplitURL[i], eAlignHoriz.Center, fHeight: GLOBALSETTINGS.fURLHeight);
					AddItemAtPlaceholder("Photos", "", eAlignHoriz.Center, fHeight: GLOBALSETTINGS.fSpacingHeight);	//	lines below entry
				}
				else if (ld.szTitle != null)
				{
					//	has title but nothing else (not sure this ever happens, since this is used for letting contributors know
					//		their name is in the game even though no photos were contributed (without this they wouldn't know)
					string sz = '"' + ld.szTitle + '"';
					string szAuthor = ("by " + ld.szAuthor);
					AddItemAtPlaceholder("Photos", sz, eAlignHoriz.Center, fHeight: GLOBALSETTINGS.fTitleHeight);
					AddItemAtPlaceholder("Photos", szAuthor, eAlignHoriz.Center, fHeight: GLOBALSETTINGS.fAuthorHeight);
					AddItemAtPlaceholder("Photos", "", eAlignHoriz.Center, fHeight: GLOBALSETTINGS.fSpacingHeight);
				}
				else if (!ClosedCaptainAuthors.Contains(ld.szAuthor.ToLower()))
				{
					//	has nothing but author info (no photos contributed, but awknowledged for contributing to Closed Captain)
					AddItemAtPlaceholder("UntitledContributors", ld.szAuthor, eAlignHoriz.Center, fHeight: GLOBALSETTINGS.fAuthorHeight);
					ClosedCaptainAuthors.Add(ld.szAuthor.ToLower());
				}
			}
		}

		void AddSoundLicenses()
		{
			foreach (SoundLicenseDescriptor sld in m_SoundLicenseDescriptorsInOrder)
			{
				// Each sound adds five lines in order: name, sound URL, author, author URL and a
				// blank spacer.
				AddItemAtPlaceholder("FreeSounds", sld.szSound, eAlignHoriz.Center, fHeight: GLOBALSETTINGS.fSoundHeight);
				AddItemAtPlaceholder("FreeSounds", sld.szSoundURL, eAlignHoriz.Center, fHeight: GLOBALSETTINGS.fSoundHeight);
				AddItemAtPlaceholder("FreeSounds", ("by " + sld.szAuthor), eAlignHoriz.Center, fHeight: GLOBALSETTINGS.fSoundAuthorHeight);
				AddItemAtPlaceholder("FreeSounds", sld.szAuthorURL, eAlignHoriz.Center, fHeight: GLOBALSETTINGS.fSoundAuthorHeight);
				AddItemAtPlaceholder("FreeSounds", "", eAlignHoriz.Center, fHeight: GLOBALSETTINGS.fSoundSpacingHeight);	//	lines below entry
			}
		}

		void SubmitAndPositionScrollables()
		{
			Vector2 pt = new Vector2();
			// Requires at least one credit line. The first line's centre sits at half its height,
			// and each following line moves down by the previous height plus LINESPACING. Example:
			// heights 40 and 20 with spacing 5 put the centres at 20 and 65.
			pt.Y = m_CreditsList[0].fHeight / 2;
			foreach (CREDITLINE creditline in m_CreditsList)
			{
				// Centered lines use X 0; other lines use the left edge of the safe area.
				pt.X = (creditline.eJust == eAlignHoriz.Center) ? 0 : fLeftJustify;

				ScrollableCreditLine scl = new ScrollableCreditLine(pt, creditline, m_creditsColor, m_creditsFont);
				AddScrollable(scl);
				pt.Y += creditline.fHeight;
				pt.Y += m_CS.fLineSpacing;
			}
		}

		void StartMusic()
		{
		}

		void StopMusic()
		{
		}
	} // class CreditsScreen
	#endregion
}
