using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Plank
{
	// Base Menu for Example #1
	class ExampleMenuBase: MenuScreen
	{
		#region Fields

		// Menu Options
		MenuEntry meGridTest;
		/// <summary>
		/// The menu entry fields are created once in the constructor and reused, so handlers can
		/// refer to them by identity when adding or removing them.
		/// </summary>
		MenuEntry meReturnInfoTest;
		MenuEntry meScrollingTest;
		MenuEntry meMessageBoxTest;
		MenuEntry meTimerTest;
		MenuEntry meXMLScreenTest;
		MenuEntry meCredits;
		MenuEntry mePurchase;
		/// <summary>
		/// This is never assigned here, so the message box gets the enum's default font value.
		/// </summary>
		eFonts m_MessageBoxFont;
		float m_fMessageBoxHeight=12;

		// Tracks state of trial mode information for purchase functionality.
		TrialModeTracker m_TrialModeTracker = new TrialModeTracker();
		#endregion

		#region Initializer

		/// <summary>
		/// Constructor sets up the menu entries.
		/// </summary>
		public ExampleMenuBase():
				base( "Base Menu Example", 12.0f, 7f, eAlignHoriz.Left, MenuVerticalAlignment.Top, null)
		{
			// AutoFadeOut makes this screen fade out by itself when it is dismissed.
			AutoFadeOut=true;	// Automatically fade this screen out when it's dismissed.
			// Entries start with empty text because SetMenuEntryText fills in the captions and
			// help text in one place.
			meGridTest=new MenuEntry(string.Empty);
			meReturnInfoTest=new MenuEntry(string.Empty);
			meScrollingTest=new MenuEntry(string.Empty);
			meMessageBoxTest=new MenuEntry(string.Empty);
			meTimerTest=new MenuEntry(string.Empty);
			meXMLScreenTest = new MenuEntry(String.Empty);
			meCredits = new MenuEntry(String.Empty);
			mePurchase = new MenuEntry(String.Empty);
			// Text must be set before the entries are added and shown.
			SetMenuEntryText();

			meGridTest.Selected+=meGridTestSelected;
			meReturnInfoTest.Selected+=meReturnInfoTestSelected;
			meScrollingTest.Selected+=meScrollingTestSelected;
			meMessageBoxTest.Selected+=meMessageBoxTestSelected;
			meTimerTest.Selected+=meTimerTestSelected;
			meXMLScreenTest.Selected += meXMLScreenTestSelected;
			meCredits.Selected += meCreditsSelected;
			mePurchase.Selected += mePurchaseSelected;

			// ORDER OF MENU ENTRIES
			MenuEntries.Add(meGridTest);
			MenuEntries.Add(meReturnInfoTest);
			MenuEntries.Add(meScrollingTest);
			MenuEntries.Add(meMessageBoxTest);
			MenuEntries.Add(meTimerTest);
			MenuEntries.Add(meXMLScreenTest);
			MenuEntries.Add(meCredits);
			// The trial state is read only once here, so the purchase entry is added only if the
			// game starts in trial mode.
			if (m_TrialModeTracker.IsTrialMode)
			{
				MenuEntries.Add(mePurchase);
			}		

		}


		#endregion

		#region Handle Input
		/// <summary>
		// Set up or remove entries depending on conditions.
		// This can be called periodically or (as in this case) when the appropriate state has changed.
		/// </summary>

		private void SetMenuEntryText()
		{   // text that needs to change...
			// This runs every Update, so any text that depends on changing state is kept current
			// without other bookkeeping.
			meGridTest.Text="Grid Test";
			meGridTest.HelpText="Adjust Grid Options";

			meReturnInfoTest.Text="Return Info Test";
			meReturnInfoTest.HelpText="Screen demoing how a menu returns info to caller";

			meScrollingTest.Text="Scrolling Test";
			meScrollingTest.HelpText="Demo of a scrolling menu";

			meMessageBoxTest.Text="Message Box Test";
			meMessageBoxTest.HelpText="Demo a messagebox";

			meTimerTest.Text="Test Timer Object";
			meTimerTest.HelpText="Timer object is platform-specific, hence a useful test";

            meXMLScreenTest.Text = "XMLScreen Test";
            meXMLScreenTest.HelpText = "Demo XMLScreen";

            meCredits.Text = "Credits Test";
            meCredits.HelpText = "Demo Credits";

			mePurchase.Text = "Purchase App";
			mePurchase.HelpText = "Demos purchasing an app from a subscreen.";
		}

		/// <summary>
		/// Handler for when the user has chosen a menu entry.
		/// Go to grid screen.
		/// </summary>
		void meGridTestSelected(object sender, MenuActionEventArgs<NO_TAG> e)
		{
			// Play a sound...
			GLOBALOBJECTS.Sounds.PlayOnce("MenuSelect");
			// The new screen is bound to the pad that made the selection, so only that player
			// controls it.
			ScreenManager.AddScreen(new ExampleMenuGrid(), e.PlayerIndex);
		}

		void meReturnInfoTestSelected(object sender, MenuActionEventArgs<NO_TAG> e)
		{
			// Play a sound...
			GLOBALOBJECTS.Sounds.PlayOnce("MenuSelect");

			// Call a sub-menu that returns a selection.  Then, in my event handler, process the input.
			// In this case, we'll just log the selection to the Debug Component.

			ExampleMenuReturnInfo eMenu = new ExampleMenuReturnInfo();
			// Subscribe before adding the screen so the handler is in place for the first choice
			// the submenu reports.
			eMenu.MenuItemChosenHandler += ReturnInfoSelectionHandler;
			ScreenManager.AddScreen(eMenu, e.PlayerIndex);

		}

		/// <summary>
		/// When the return-info submenu sends some info back to us,
		/// put it in the debug component so we can see it was received.
		/// </summary>
		/// <param name="sender">The submenu returning info</param>
		/// <param name="e">e.Tag contains a string indicating which item was chosen in the submenu</param>
		void ReturnInfoSelectionHandler(object sender, MenuActionEventArgs<string> e)
		{
			// e.Tag is the string the submenu chose; it is logged as is.
			GLOBALOBJECTS.DebugMessageComponent.AddDebugMessage("Base menu received this message from submenu: "+e.Tag);
		}

		/// <summary>
		/// Handler for when the user has chosen a menu entry.
		/// Go to scrolling test screen.
		/// </summary>
		void meScrollingTestSelected(object sender, MenuActionEventArgs<NO_TAG> e)
		{
			// Play a sound...
			GLOBALOBJECTS.Sounds.PlayOnce("MenuSelect");
			ScreenManager.AddScreen(new ExampleMenuScrolling(), e.PlayerIndex);
		}

		/// <summary>
		/// Handler for when the user has chosen a menu entry.
		/// Go to message box test screen.
		/// </summary>
		void meMessageBoxTestSelected(object sender, MenuActionEventArgs<NO_TAG> e)
		{
			// Play a sound...
			GLOBALOBJECTS.Sounds.PlayOnce("MenuSelect");
			// In this string a tab separates items and a newline breaks within an item, which
			// gives three items with the second over two lines.
			ScreenManager.AddScreen(new MessageBoxScreen("This is a messagebox!\tThis is a two-\nline text item.\tThis is a third item.",m_MessageBoxFont,m_fMessageBoxHeight), e.PlayerIndex);
		}

		/// <summary>
		/// Handler for when the user has chosen a menu entry.
		/// Go to timer test screen.
		/// </summary>
		void meTimerTestSelected(object sender, MenuActionEventArgs<NO_TAG> e)
		{
			// Play a sound...
			GLOBALOBJECTS.Sounds.PlayOnce("MenuSelect");
			ScreenManager.AddScreen(new ExampleMenuTimerTest(), e.PlayerIndex);

			// Redo menu item data in case its flavor should now change.
			SetMenuEntryText();
			
			// done.
		}

        void meXMLScreenTestSelected(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            // Play a sound...
            GLOBALOBJECTS.Sounds.PlayOnce("MenuSelect");

            DisplayXMLScreen dXMLTest = new DisplayXMLScreen("Content\\XML\\XMLScreenDemo.XML");
            // The placeholder must be set before the screen is added so its first draw already has
            // the replaced text.
            dXMLTest.SetPlaceholder("ReplaceMe", "Screen initialized at " + DateTime.UtcNow.ToString());
            ScreenManager.AddScreen(dXMLTest, e.PlayerIndex);

            // Redo menu item data in case its flavor should now change.
            SetMenuEntryText();

            // done.
        }

        void meCreditsSelected(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            // Buttons handed to the credits screen.
            Buttons[] blinkButtons = { Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Start, Buttons.Back };

            // Play a sound...
            GLOBALOBJECTS.Sounds.PlayOnce("MenuSelect");

            // Info glyph showing the "Back" button.
            INFOGLYPHS ig1 = new Plank.INFOGLYPHS(GLOBALSETTINGS.DefaultIGLowerRight);
            ig1.Add(SharedGraphics.m_texButtonB, "Back");

            // Credits screen with buttons and info glyphs.
            CreditsScreen credsScreen = new CreditsScreen("Content\\XML\\Credits.xml",
                eFonts.Miramonte_Bold, Color.White,
                null, null,
                blinkButtons,
                ig1);

            // A null player index lets the credits screen take input from any controller, unlike
            // the other subscreens.
            ScreenManager.AddScreen(credsScreen, null);

            // Redo menu item data in case its flavor should now change.
            SetMenuEntryText();

            // done.
        }

		void mePurchaseSelected(object sender, MenuActionEventArgs<NO_TAG> e)
		{
			// Play a sound...
			GLOBALOBJECTS.Sounds.PlayOnce("MenuSelect");
			ExampleMenuPurchase eSubScreen = new ExampleMenuPurchase();
			// Subscribing to the exit event lets this menu re-check trial state once the purchase
			// screen closes.
			eSubScreen.ExitScreenHandler += ExitPurchaseScreenHandler;
			ScreenManager.AddScreen(eSubScreen, e.PlayerIndex);
			
			// Redo menu item data in case its flavor should now change.
			SetMenuEntryText();		
		}

		void ExitPurchaseScreenHandler(object sender, EventArgs e)
		{
			// Only a change in trial state removes the entry, so backing out without buying leaves
			// the menu as it was.
			if (m_TrialModeTracker.CheckIfTrialModeChanged())
			{  // Reset state so top item is highlighted and remove purchase menu entry from display
				// if user has successfully purchased the app.
				selectedEntry = 0;
				// The selection is reset first so it cannot point past the end of the list once
				// the last entry is removed.
				MenuEntries.Remove(mePurchase);
			}
		}

		// Respond to info summary input.
		// HandleInputSummary can just handle the buttons directly, or can
		// accept InputActions to further enhance the InputState distiller with expectation-specific
		// handling.
		public override void HandleInputSummary(InputSummary inputSummary)
		{
			// Needed only as an out argument; which pad pressed the button is not used.
			PlayerIndex playerIndex;

			// This screen has opted-in to InputAction time-based repeat/etc - so set the flag for
			// any InputActions that have been handled by this screen.
			for (int i=0;i<inputSummary.InputActions.Count;i++)
			{
				InputAction inputAction=inputSummary.InputActions[i];

				// Only Back is marked processed here; other action types are left for the base
				// class to handle.
				switch(inputAction.InputActionType)
				{
					case InputActionType.Back:
						// exit this screen (automatic with any input)
						// we *have* processed it here.
						inputAction.bProcessedFlag=true;
						break;
				}
			}


			// We don't care about the InputActions, so we'll just use the InputState directly.
			InputState inputState=inputSummary.InputState;

			// See if the test error message (right shoulder) button was pressed.
			if (inputState.IsNewButtonPress(Buttons.RightShoulder, ControllingPlayer, out playerIndex))
			{
				GLOBALOBJECTS.BuyMsgComponent.AddDebugMessage("Test error message");
			}


			// See if the resize grid button was pressed.
			if (inputState.IsNewButtonPress(Buttons.LeftShoulder, ControllingPlayer, out playerIndex))
			{
				// Only the first grid component is toggled.
				GLOBALOBJECTS.GridComponent[GLOBALSETTINGS.GRID_INDEX_LOGICAL].bDrawGrid=!GLOBALOBJECTS.GridComponent[GLOBALSETTINGS.GRID_INDEX_LOGICAL].bDrawGrid;
			}

			// See if the debug button was hit.
			if (inputState.IsNewButtonPress(Buttons.X, ControllingPlayer, out playerIndex))
			{
				GLOBALOBJECTS.DebugMessageComponent.AddDebugMessage("Test debug message.");
			}

			// For my performance metrics collection
			if (inputState.IsNewButtonPress(Buttons.Y, ControllingPlayer, out playerIndex))
			{
				// This hides the menu but keeps the screen live, so it still takes input.
				m_MenuVisibilityState.SetState(MenuVisibilityState.Invisible);
			}

			// Go ahead- even though we didn't use the input actions to
			// handle anything, still may want to exit with a keypress if 
			// it wasn't used for something else.
			base.HandleInputSummary(inputSummary);
		}

		#endregion

		#region Content

		/// <summary>
		/// Should I load content for anything?
		/// </summary>
		/// <param name="Content"></param>
		public override void LoadContent(ContentManager Content)
		{
            // OneTime Menu Item Selection causes a spike on main thread
            // May not have been reset yet
            ScreenManager.Game.ResetElapsedTime();

			return;
		}

		/// <summary>
		/// Should destroy content for textures which were custom-created, etc.
		/// </summary>
		public override void UnloadContent()
		{
			return;
		}

		#endregion

		#region Update


		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			// The base update runs first so transitions and state are current before the text is
			// refreshed.
			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

			SetMenuEntryText();

			// If I don't have a proper background selected, select the button A as the default background. 
			if ((TiledSpriteBackground == null) && (SharedGraphics.m_texButtonA != null))
			{
				// The background is created lazily because the shared button texture may still be
				// null when the screen is built.
				TiledSpriteBackground = new TiledSpriteBackground(SharedGraphics.m_texButtonA, 10.0f, Vector2.Zero);
			}
		}

		#endregion

		#region Draw

        /// <summary>
        /// Actually draws the menu.
        /// </summary>
		public override void Draw(SpriteBatch spriteBatch)
		{
			// Always draw the parent menu.
			base.Draw(spriteBatch);
		}

		#endregion
	}
}
