/*
 * Builds a menu screen that edits two grid overlays held in the shared GLOBALOBJECTS.GridComponent
 * array, with an on/off toggle, an X spacing, a Y spacing and a color choice for each grid. The
 * constructor creates eight blank entries, wires every input event of each entry to one shared
 * handler per setting, and adds the four entries for the first grid before the four for the
 * second. Each handler works out which grid to change from the selected entry's index, changes the
 * shared grid state in place, and then calls SetMenuEntryText so every label is rebuilt from that
 * state.
 */
#region Using Statements
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace Plank
{
    class ExampleMenuGrid : MenuScreen
    {
        /// <summary>
        /// Spacing moves in steps of 5 and stays between 5 and 200; a step that would leave that
        /// range is dropped rather than clamped.
        /// </summary>
        private const int m_iMinGridSpacing = 5;
        private const int m_iMaxGridSpacing = 200;
        private const int m_iGridSpacingInterval = 5;

        /// <summary>
        /// There are four entries per grid, and their order in MenuEntries (logical four first,
        /// screen four second) is what the handlers use to choose a grid, so these fields and the
        /// Add calls below must stay in step.
        /// </summary>
        private MenuEntry meLogicalOnOff;
        private MenuEntry meLogicalSpacingX;
        private MenuEntry meLogicalSpacingY;
        private MenuEntry meLogicalColor;
        private MenuEntry meScreenOnOff;
        private MenuEntry meScreenSpacingX;
        private MenuEntry meScreenSpacingY;
        private MenuEntry meScreenColor;

        public ExampleMenuGrid() : base("Grid Menu", 12, 7, eAlignHoriz.Center, MenuVerticalAlignment.Top)
        {
            meLogicalOnOff = new MenuEntry(string.Empty);
            meLogicalSpacingX = new MenuEntry(string.Empty);
            meLogicalSpacingY = new MenuEntry(string.Empty);
            meLogicalColor = new MenuEntry(string.Empty);
            meScreenOnOff = new MenuEntry(string.Empty);
            meScreenSpacingX = new MenuEntry(string.Empty);
            meScreenSpacingY = new MenuEntry(string.Empty);
            meScreenColor = new MenuEntry(string.Empty);

            // The toggle flips state on selection and on every increase or decrease of any size,
            // so any of those inputs switches the grid on or off.
            meLogicalOnOff.Selected += new EventHandler<MenuActionEventArgs<NO_TAG>>(meOnOffSelected);
            meLogicalOnOff.SmallIncrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meOnOffSelected);
            meLogicalOnOff.LargeIncrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meOnOffSelected);
            meLogicalOnOff.HugeIncrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meOnOffSelected);
            meLogicalOnOff.SmallDecrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meOnOffSelected);
            meLogicalOnOff.LargeDecrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meOnOffSelected);
            meLogicalOnOff.HugeDecrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meOnOffSelected);

            // Small, large and huge steps all map to the same handler, so every size of increase
            // moves spacing by the same 5 units; only the direction differs.
            meLogicalSpacingX.SmallIncrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meSpacingXSmallIncrease);
            meLogicalSpacingX.LargeIncrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meSpacingXSmallIncrease);
            meLogicalSpacingX.HugeIncrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meSpacingXSmallIncrease);

            meLogicalSpacingX.SmallDecrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meSpacingXSmallDecrease);
            meLogicalSpacingX.LargeDecrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meSpacingXSmallDecrease);
            meLogicalSpacingX.HugeDecrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meSpacingXSmallDecrease);

            meLogicalSpacingY.SmallIncrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meSpacingYSmallIncrease);
            meLogicalSpacingY.LargeIncrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meSpacingYSmallIncrease);
            meLogicalSpacingY.HugeIncrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meSpacingYSmallIncrease);

            meLogicalSpacingY.SmallDecrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meSpacingYSmallDecrease);
            meLogicalSpacingY.LargeDecrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meSpacingYSmallDecrease);
            meLogicalSpacingY.HugeDecrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meSpacingYSmallDecrease);

            // Selecting the color entry acts like an increase and moves to the next color.
            meLogicalColor.Selected += new EventHandler<MenuActionEventArgs<NO_TAG>>(meColorSmallIncrease);
            meLogicalColor.SmallIncrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meColorSmallIncrease);
            meLogicalColor.LargeIncrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meColorSmallIncrease);
            meLogicalColor.HugeIncrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meColorSmallIncrease);

            meLogicalColor.SmallDecrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meColorSmallDecrease);
            meLogicalColor.LargeDecrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meColorSmallDecrease);
            meLogicalColor.HugeDecrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meColorSmallDecrease);




            meScreenOnOff.Selected += new EventHandler<MenuActionEventArgs<NO_TAG>>(meOnOffSelected);
            meScreenOnOff.SmallIncrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meOnOffSelected);
            meScreenOnOff.LargeIncrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meOnOffSelected);
            meScreenOnOff.HugeIncrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meOnOffSelected);
            meScreenOnOff.SmallDecrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meOnOffSelected);
            meScreenOnOff.LargeDecrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meOnOffSelected);
            meScreenOnOff.HugeDecrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meOnOffSelected);

            meScreenSpacingX.SmallIncrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meSpacingXSmallIncrease);
            meScreenSpacingX.LargeIncrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meSpacingXSmallIncrease);
            meScreenSpacingX.HugeIncrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meSpacingXSmallIncrease);

            meScreenSpacingX.SmallDecrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meSpacingXSmallDecrease);
            meScreenSpacingX.LargeDecrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meSpacingXSmallDecrease);
            meScreenSpacingX.HugeDecrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meSpacingXSmallDecrease);

            meScreenSpacingY.SmallIncrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meSpacingYSmallIncrease);
            meScreenSpacingY.LargeIncrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meSpacingYSmallIncrease);
            meScreenSpacingY.HugeIncrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meSpacingYSmallIncrease);

            meScreenSpacingY.SmallDecrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meSpacingYSmallDecrease);
            meScreenSpacingY.LargeDecrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meSpacingYSmallDecrease);
            meScreenSpacingY.HugeDecrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meSpacingYSmallDecrease);

            meScreenColor.Selected += new EventHandler<MenuActionEventArgs<NO_TAG>>(meColorSmallIncrease);
            meScreenColor.SmallIncrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meColorSmallIncrease);
            meScreenColor.LargeIncrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meColorSmallIncrease);
            meScreenColor.HugeIncrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meColorSmallIncrease);

            meScreenColor.SmallDecrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meColorSmallDecrease);
            meScreenColor.LargeDecrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meColorSmallDecrease);
            meScreenColor.HugeDecrease += new EventHandler<MenuActionEventArgs<NO_TAG>>(meColorSmallDecrease);


            // Add order fixes each entry's MenuSelection index: 0 to 3 for the logical grid and 4
            // to 7 for the screen grid, which the handlers divide by four to get a grid index.
            MenuEntries.Add(meLogicalOnOff);
            MenuEntries.Add(meLogicalSpacingX);
            MenuEntries.Add(meLogicalSpacingY);
            MenuEntries.Add(meLogicalColor);

            MenuEntries.Add(meScreenOnOff);
            MenuEntries.Add(meScreenSpacingX);
            MenuEntries.Add(meScreenSpacingY);
            MenuEntries.Add(meScreenColor);

            AutoFadeOut = false;

            // The entries were created with empty text, so their labels are filled here from the
            // current shared grid state before the menu is first shown.
            SetMenuEntryText();
        }

        /// <summary>
        /// Rebuilds all eight labels from GLOBALOBJECTS rather than from values cached in this
        /// screen, so it must run after every change; the color label looks the stored index up in
        /// GLOBALSETTINGS.ActualGridColors, which therefore needs at least nine entries to cover
        /// indices 0 to 8.
        /// </summary>
        void SetMenuEntryText()
        {
            meLogicalOnOff.Text = "Logical Grid's State: " + (GLOBALOBJECTS.GridComponent[GLOBALSETTINGS.GRID_INDEX_LOGICAL].bDrawGrid ? "On" : "Off");

            meLogicalSpacingX.Text = "Logical Grid's X Spacing: " + GLOBALOBJECTS.GridComponent[GLOBALSETTINGS.GRID_INDEX_LOGICAL].GridParams.vGridSpacing.X;
            meLogicalSpacingY.Text = "Logical Grid's Y Spacing: " + GLOBALOBJECTS.GridComponent[GLOBALSETTINGS.GRID_INDEX_LOGICAL].GridParams.vGridSpacing.Y;
            
            meLogicalColor.Text = "Logical Grid's Color: " + GLOBALSETTINGS.ActualGridColors[GLOBALOBJECTS.GridComponent[GLOBALSETTINGS.GRID_INDEX_LOGICAL].GridParams.iColorIndex].ToString();

            meScreenOnOff.Text = "Screen Grid's State: " + (GLOBALOBJECTS.GridComponent[GLOBALSETTINGS.GRID_INDEX_SCREEN].bDrawGrid ? "On" : "Off");

            meScreenSpacingX.Text = "Screen Grid's X Spacing: " + GLOBALOBJECTS.GridComponent[GLOBALSETTINGS.GRID_INDEX_SCREEN].GridParams.vGridSpacing.X;
            meScreenSpacingY.Text = "Screen Grid's Y Spacing: " + GLOBALOBJECTS.GridComponent[GLOBALSETTINGS.GRID_INDEX_SCREEN].GridParams.vGridSpacing.Y;

            meScreenColor.Text = "Screen Grid's Color: " + GLOBALSETTINGS.ActualGridColors[GLOBALOBJECTS.GridComponent[GLOBALSETTINGS.GRID_INDEX_SCREEN].GridParams.iColorIndex].ToString();
        }


        private void meOnOffSelected(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            // Maps the entry index to a grid: with eight entries the divisor is 4, so selection 2
            // gives 0 and selection 5 gives 1. The handlers index GridComponent directly by this
            // result while the labels go through GRID_INDEX_LOGICAL and GRID_INDEX_SCREEN, so the
            // two agree only while those constants are 0 and 1. A ninth entry would leave the
            // divisor at 4 but give selection 8 the index 2.
            int whichMenu = e.MenuSelection / (menuEntries.Count / 2);

            GLOBALOBJECTS.GridComponent[whichMenu].bDrawGrid = !GLOBALOBJECTS.GridComponent[whichMenu].bDrawGrid;

            SetMenuEntryText();
        }

        private void meSpacingXSmallIncrease(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            int whichMenu = e.MenuSelection / (menuEntries.Count / 2);

            // Spacing is stored as a float but read back truncated to an int before stepping, so a
            // spacing of 7.5 becomes 12 rather than 12.5.
            int newValue = (int)GLOBALOBJECTS.GridComponent[whichMenu].GridParams.vGridSpacing.X;
            newValue += m_iGridSpacingInterval;
            // Out-of-range results are discarded: at 200 the sum is 205, so spacing stays at 200.
            if (newValue <= m_iMaxGridSpacing)
            {
                GLOBALOBJECTS.GridComponent[whichMenu].GridParams.vGridSpacing.X = newValue;
            }

            SetMenuEntryText();
        }

        private void meSpacingXSmallDecrease(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            int whichMenu = e.MenuSelection / (menuEntries.Count / 2);

            int newValue = (int)GLOBALOBJECTS.GridComponent[whichMenu].GridParams.vGridSpacing.X;
            newValue -= m_iGridSpacingInterval;
            // At the minimum of 5 the difference is 0, which fails the check, so spacing stays at
            // 5; the label is refreshed either way.
            if (newValue >= m_iMinGridSpacing)
            {
                GLOBALOBJECTS.GridComponent[whichMenu].GridParams.vGridSpacing.X = newValue;
            }

            SetMenuEntryText();
        }

        private void meSpacingYSmallIncrease(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            int whichMenu = e.MenuSelection / (menuEntries.Count / 2);

            // This uses the same stepping and bounds as the X handlers, applied to the Y component
            // of the chosen grid's spacing.
            int newValue = (int)GLOBALOBJECTS.GridComponent[whichMenu].GridParams.vGridSpacing.Y;
            newValue += m_iGridSpacingInterval;
            if (newValue <= m_iMaxGridSpacing)
            {
                GLOBALOBJECTS.GridComponent[whichMenu].GridParams.vGridSpacing.Y = newValue;
            }

            SetMenuEntryText();
        }

        private void meSpacingYSmallDecrease(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            int whichMenu = e.MenuSelection / (menuEntries.Count / 2);

            int newValue = (int)GLOBALOBJECTS.GridComponent[whichMenu].GridParams.vGridSpacing.Y;
            newValue -= m_iGridSpacingInterval;
            if (newValue >= m_iMinGridSpacing)
            {
                GLOBALOBJECTS.GridComponent[whichMenu].GridParams.vGridSpacing.Y = newValue;
            }

            SetMenuEntryText();
        }

        private void meColorSmallIncrease(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            int whichMenu = e.MenuSelection / (menuEntries.Count / 2);

            int newValue = GLOBALOBJECTS.GridComponent[whichMenu].GridParams.iColorIndex;
            ++newValue;
            // Color indices cycle through 0 to 8: stepping past 8 wraps to 0, and the decrease
            // handler below wraps 0 back to 8.
            if (newValue >= 9)
            {
                newValue = 0;
            }

            GLOBALOBJECTS.GridComponent[whichMenu].GridParams.iColorIndex = newValue;

            SetMenuEntryText();
        }

        private void meColorSmallDecrease(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            int whichMenu = e.MenuSelection / (menuEntries.Count / 2);

            int newValue = GLOBALOBJECTS.GridComponent[whichMenu].GridParams.iColorIndex;
            --newValue;
            // Going below 0 wraps to the top index 8, matching the nine-value cycle of the
            // increase handler.
            if (newValue < 0)
            {
                newValue = 8;
            }

            GLOBALOBJECTS.GridComponent[whichMenu].GridParams.iColorIndex = newValue;

            SetMenuEntryText();
        }

        /// <summary>
        /// Responds to user input.
        /// </summary>
        public override void HandleInputSummary(InputSummary inputSummary)
        {
            // This adds nothing to the base menu's input handling; entry changes reach this screen
            // only through the events wired in the constructor.
            base.HandleInputSummary(inputSummary);
        }

        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }
    }
}
