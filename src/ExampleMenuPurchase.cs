/*
 * Builds a menu screen that shows how the game behaves in trial mode compared with the full
 * version. The constructor adds two entries every time, plus two purchase entries only while the
 * tracker reports trial mode. The purchase entries either open the marketplace through
 * HELPGENERIC.TryToShowMarketplace or push a BuyScreen. Both routes end in a callback that asks
 * the tracker whether trial mode changed and, if so, removes the purchase entries. While a
 * GuideWatcher is held, Update polls it each frame. Back raises ExitScreenHandler and then closes
 * the screen, and Draw prints the current trial state.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Plank
{
    class ExampleMenuPurchase : MenuScreen
    {
        private MenuEntry meAlwaysAvailable;
        private MenuEntry meAvailableInFullVersion;
        private MenuEntry mePurchaseFullVersion;
        private MenuEntry meShowBuyScreen;


        GuideWatcher m_GuideWatcher;
        public event EventHandler<EventArgs> ExitScreenHandler;

        TrialModeTracker    m_TrialModeTracker = new TrialModeTracker();

        //Constructor *****************************************************************
        public ExampleMenuPurchase()
            : base("Purchasing Demo", 12, 7, eAlignHoriz.Left, Plank.MenuVerticalAlignment.Top)
        {
            meAlwaysAvailable = new MenuEntry(string.Format("Menu Option available in all versions"));
            meAvailableInFullVersion = new MenuEntry(string.Format("Menu Option visible, but only available in full version"));
            mePurchaseFullVersion = new MenuEntry(string.Format("Purchase full version"));
            meShowBuyScreen = new MenuEntry(string.Format("Show buy screen to purchase"));

            meAlwaysAvailable.Selected += new EventHandler<MenuActionEventArgs<NO_TAG>>(meSelectedAlwaysAvailable);
            meAvailableInFullVersion.Selected += new EventHandler<MenuActionEventArgs<NO_TAG>>(meSelectedAvailableInFullVersion);
            mePurchaseFullVersion.Selected += new EventHandler<MenuActionEventArgs<NO_TAG>>(meSelectedPurchaseFullVersion);
            meShowBuyScreen.Selected += new EventHandler<MenuActionEventArgs<NO_TAG>>(meSelectedShowBuyScreen);

            MenuEntries.Add(meAlwaysAvailable);
            MenuEntries.Add(meAvailableInFullVersion);
            // The trial state is read once here, so the purchase entries exist only if the game
            // started in trial mode.
            if (m_TrialModeTracker.IsTrialMode == true)
            {
                MenuEntries.Add(mePurchaseFullVersion);
                MenuEntries.Add(meShowBuyScreen);
            }
            this.AutoFadeOut = false;
        }


        void RemoveTrialModeOnlyMenuEntries()
        {
            // The selection is reset before the list shrinks from four entries to two, so an index
            // such as 3 cannot point past the end.
            selectedEntry = 0;
            MenuEntries.Remove(mePurchaseFullVersion);
            MenuEntries.Remove(meShowBuyScreen);
        }


        void CallAfterPossibleTrialModeChange(object sender, EventArgs e)
        {
            // Entries are removed only when the tracker reports a change, so closing the buy
            // screen without buying leaves the menu as it was.
            if (m_TrialModeTracker.CheckIfTrialModeChanged() == true)
            {
                RemoveTrialModeOnlyMenuEntries();
            }
        }


        void meSelectedAlwaysAvailable(object sender, MenuActionEventArgs<NO_TAG> e)
        {
        }


        void meSelectedAvailableInFullVersion(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            if (m_TrialModeTracker.IsTrialMode == true)
            {
                // In the full version this entry does nothing; in trial mode it sends the player
                // to the marketplace instead.
                m_GuideWatcher = HELPGENERIC.TryToShowMarketplace(ScreenManager, e.PlayerIndex, GuideExitHandler);
            }
        }

        void meSelectedShowBuyScreen(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            BuyScreen buyScreen = new BuyScreen();
            buyScreen.ExitScreenHandler += CallAfterPossibleTrialModeChange;
            ScreenManager.AddScreen(buyScreen, e.PlayerIndex);
        }

        void meSelectedPurchaseFullVersion(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            if (m_TrialModeTracker.IsTrialMode == true)
            {
                m_GuideWatcher = HELPGENERIC.TryToShowMarketplace(ScreenManager, e.PlayerIndex, CallAfterPossibleTrialModeChange);
            }
        }

        void GuideExitHandler(object sender, EventArgs e)
        {
            if (m_TrialModeTracker.CheckIfTrialModeChanged() == true)
            {
                RemoveTrialModeOnlyMenuEntries();
            }
            // Dropping the watcher stops Update from polling it once the guide has closed.
            m_GuideWatcher = null;
        }

        public override void HandleInputSummary(InputSummary inputSummary)
        {
            PlayerIndex inputPlayerIndex;
            if (inputSummary.ContainsInputActionType(InputActionType.Back, out inputPlayerIndex))
            {
                // The event fires before ExitScreen, so listeners hear about the exit while this
                // screen is still active.
                ExitScreenHandler(null, EventArgs.Empty);
                ExitScreen();
            }
            else
            {
                base.HandleInputSummary(inputSummary);
            }
        }

        //Public Methods***************************************************************

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            // The watcher is set only while a marketplace request is in progress.
            if (m_GuideWatcher != null)
            {
                m_GuideWatcher.Update();
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            float kfVerticalPosition = 10.0f;
            // The text is placed 10 units above the bottom of the safe area and centred
            // horizontally.
            Vector2 vPosition = new Vector2(0.0f, ScreenMath.BottomOfSafeArea - kfVerticalPosition);
            SharedFonts.DrawString(spriteBatch, eFonts.Miramonte_Bold, "Trial Mode: " + m_TrialModeTracker.IsTrialMode.ToString(), vPosition, ColorWithMenuAlpha(Color.White), kfVerticalPosition, eAlignHoriz.Center, eAlignVert.Top);            
        }
    }
}
