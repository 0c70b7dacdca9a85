using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Plank
{
    /// <summary>
    /// Demo menu with 20 entries, showing only 6 at a time through ScrollWindow.
    /// </summary>
    class ExampleMenuScrolling : MenuScreen 
    {
        const int iNumMenuItems = 20;
        const int iScrollWindowSize = 6;

        MenuEntry[] meOptions;

        /// <summary>
        /// Setup the screen object
        /// </summary>
        public ExampleMenuScrolling()
            : base("Scrolling Menu Example", 12, 7, eAlignHoriz.Center, MenuVerticalAlignment.Top, null)
        {
            meOptions = new MenuEntry[iNumMenuItems];

            for (int i = 0; i < iNumMenuItems; i++)
            {
                meOptions[i] = new MenuEntry("Option " + i.ToString());
                // Every entry shares one handler, which doesn't check which entry was chosen.
                meOptions[i].Selected += meSelected;

                MenuEntries.Add(meOptions[i]);
            }

            AutoFadeOut = false;

            // Fewer entries are shown than exist, so the base menu has to scroll to reach the
            // rest.
            ScrollWindow = iScrollWindowSize;
        }

        /// <summary>
        /// Any selection closes the screen
        /// </summary>
        void meSelected(Object sender, MenuActionEventArgs<NO_TAG> e)
        {
            ExitScreen();
        }

        /// <summary>
        /// Required override to pass input information to screen for handling
        /// </summary>
        public override void HandleInputSummary(InputSummary inputSummary)
        {
            base.HandleInputSummary(inputSummary);
        }
        
        /// <summary>
        /// Required override to do stuff
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

           
        }

        /// <summary>
        /// Required override to specify exactly what to draw
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }



    }
}
