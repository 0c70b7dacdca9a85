using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;


namespace Plank
{
    /// <summary>
    /// Example menu screen with a custom event
    /// </summary>
    class ExampleMenuReturnInfo : MenuScreen
    {
        #region Declaration

        /// <summary>
        /// Each entry shares one handler, so the chosen item is told apart only by the wrapped
        /// event args.
        /// </summary>
        private MenuEntry meOption1;
        private MenuEntry meOption2;
        private MenuEntry meOption3;

        // our custom event - used to return a value to the screen
        // that placed it onto the stack

        public event EventHandler<MenuActionEventArgs<string>> MenuItemChosenHandler;


        #endregion

        /// <summary>
        /// standard constructor for the class
        /// </summary>
        public ExampleMenuReturnInfo()
            :
            base("Menu returning data example", GLOBALSETTINGS.fDefaultMenuTitleHeight, GLOBALSETTINGS.fDefaultMenuEntryHeight, eAlignHoriz.Center, MenuVerticalAlignment.Top, null)
        {
            // Create our menu entries.
            #region Create MenuEntries
  
            meOption1 = new MenuEntry("Option 1");
            // Options 2 and 3 go through the same path as option 1.
            meOption2 = new MenuEntry("Option 2");
            meOption3 = new MenuEntry("Option 3");

            #endregion

            // Wire up events.
            meOption1.Selected += meSelected;
            meOption2.Selected += meSelected;
            meOption3.Selected += meSelected;

            // Add entries to the menu.
            MenuEntries.Add(meOption1);
            MenuEntries.Add(meOption2);
            MenuEntries.Add(meOption3);

            //we don't want to auto-fade, so turn it off
            AutoFadeOut = false;


        }


        /// <summary>
        /// standard Event handler for the menu selected event.
        /// Wraps the passed-in EventArgs together with an example message into our own EventArgs,
        /// raises our custom event with them so the enclosing screen gets the data, then leaves the menu.
        /// </summary>
        void meSelected(object sender, MenuActionEventArgs<NO_TAG> e)
        {

            // Raised only when some screen subscribed; the menu exits either way.
            if (MenuItemChosenHandler != null)
            {
                //build new custom event args from the passed-in ones, which will be passed back.
                string data = "Custom message from called menu - the date/time is " + DateTime.Now.ToString();
                // Keeps the original selection args inside the new ones, so the subscriber still
                // sees which entry and player chose.
                MenuActionEventArgs<string> returnEventData = new MenuActionEventArgs<string>(e, data);

                //raise the event with the new information
                MenuItemChosenHandler(null, returnEventData);

            }

            //leave the menu
            ExitScreen();
        }


        /// <summary>
        /// Overrides below only pass through to the base screen.
        /// </summary>
        public override void HandleInputSummary(InputSummary inputSummary)
        {
            base.HandleInputSummary(inputSummary);
        }

        // standard methods below here

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }
    }
}
