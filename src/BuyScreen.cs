/*
 * Shows a purchase prompt whose layout comes from an XML file handled by the base screen, and
 * leaves once the player backs out or the trial check reports a change. Pressing select opens the
 * marketplace through HELPGENERIC, which returns a GuideWatcher that Update polls every frame,
 * with GuideExitHandler passed along as the callback. Both exit paths raise ExitScreenHandler
 * first and then call ExitScreen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Plank
{
    class BuyScreen : DisplayXMLScreen
    {
        public event EventHandler<EventArgs> ExitScreenHandler;
        GuideWatcher m_GuideWatcher;
        TrialModeTracker m_TrialModeTracker = new TrialModeTracker();
        public BuyScreen()
            : base("Content\\XML\\BuyScreen.XML")
        {
        }




        #region Initialization

        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent(ContentManager Content)
        {
            base.LoadContent(Content);
        }


        void GuideExitHandler(object sender, EventArgs e)
        {
        
            //if pressed "A", will take to marketplace for full version, and re-check if full
            if (m_TrialModeTracker.CheckIfTrialModeChanged())
            {
                ExitScreenHandler(null, EventArgs.Empty);
                ExitScreen();
            }
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            if (HELPMENUMAPPING.IsMenuSelect(input, null, null, ControllingPlayer, out playerIndex))
            {
                //go right to the marketplace to purchase full game
                m_GuideWatcher = HELPGENERIC.TryToShowMarketplace(ScreenManager, playerIndex, new EventHandler<EventArgs>(this.GuideExitHandler));
                return;
            }
            else if (HELPMENUMAPPING.IsMenuCancel(input, null, null, ControllingPlayer, out playerIndex))
            {
                ExitScreenHandler(null, EventArgs.Empty);
                ExitScreen();
            }

            
        }

        /// <summary>
        /// Updates the state of the game.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // Null until the first select press, hence the guard.
            if (m_GuideWatcher != null)
                m_GuideWatcher.Update();

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }


        #endregion
        #region Draw

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }
        #endregion
    }
}
