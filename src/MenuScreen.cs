/*
 * Implements an abstract menu screen that keeps an ordered list of entries, turns raw gamepad,
 * keyboard and touch input into a list of abstract actions, and applies those actions to move a
 * selection or fire the chosen entry's events. Each HandleInput call runs TranslateInputState to
 * build an InputSummary, then HandleInputSummary walks that list, wrapping or clamping
 * selectedEntry and keeping the scroll window around it. Update advances a fade/visibility state
 * shared by input, alpha and drawing, and tells each entry whether it is selected. Draw lays out
 * only the entries inside the scroll window, offsets them by a transition function, and adds
 * scroll arrows and a title inside one sprite batch. Subclasses fill the list through the Create
 * helpers and can replace the per-action handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Plank
{
    /// <summary>
    /// HandleInput is sealed, so every input path runs through TranslateInputState and then
    /// HandleInputSummary; derived menus customise behaviour by overriding HandleInputSummary or
    /// the On* handlers, not by reading input directly.
    /// </summary>
    abstract class MenuScreen : GameScreen
    {
        #region Constants

        /// <summary>
        /// Copied from global settings at compile time; the delay and fade values configure the
        /// visibility state object below, and the window size is the starting value of
        /// iScrollWindow.
        /// </summary>
        const int iDefaultScrollWindowSize = GLOBALSETTINGS.iDefaultScrollWindowSize;
        const int iDelayBeforeFading = GLOBALSETTINGS.iDelayBeforeFading;
        const int iFadeDuration = GLOBALSETTINGS.iFadeDuration;

        #endregion

        #region Private Members...

            /// <summary>
            /// Drawn centred at the top of the safe area, and also measured by the font to size a
            /// relative title image.
            /// </summary>
            private readonly string menuTitle;

            /// <summary>
            /// Font height used to scale every entry; the vertical pitch between entries is this
            /// value times fExtraMenuSpaceFactor.
            /// </summary>
            private readonly float m_fMenuEntryHeight;
            /// <summary>
            /// Both the font height of the title and, for Top alignment, the gap pushed in front of
            /// the first entry slot.
            /// </summary>
            private readonly float m_fMenuTitleHeight;

            /// <summary>
            /// When a pointer texture is set, every entry uses the unselected colour, so the
            /// selected colour only shows in non-pointer menus.
            /// </summary>
            private readonly Color FontColorMenuEntryUnselected = GLOBALSETTINGS.FontColorMenuEntryUnselected;
            private readonly Color FontColorMenuEntrySelected   = GLOBALSETTINGS.FontColorMenuEntrySelected;

            /// <summary>
            /// Multiplier on entry height giving slot pitch; layout and tap hit rectangles both use
            /// it, so they stay in step.
            /// </summary>
            private readonly float fExtraMenuSpaceFactor = GLOBALSETTINGS.fExtraMenuSpaceFactor;

            private readonly eAlignHoriz m_FontJustification;
            private readonly MenuVerticalAlignment m_MenuVerticalAlignment;

            /// <summary>
            /// Maximum number of entries shown at once, and also the step used by UpPage and
            /// DownPage.
            /// </summary>
            private int iScrollWindow = iDefaultScrollWindowSize;
            /// <summary>
            /// Index of the first visible entry when the list is longer than the window;
            /// AdjustScrollWindow keeps selectedEntry inside iScrollAmount to iScrollAmount +
            /// iScrollWindow - 1.
            /// </summary>
            private int iScrollAmount;

            private readonly Texture2D texMenuUpMarker   = GLOBALSETTINGS.texMenuUpMarker;
            private readonly Texture2D texMenuDownMarker = GLOBALSETTINGS.texMenuDownMarker;

            /// <summary>
            /// Font used only for the title string and for measuring it in DrawTitleMEBImage.
            /// </summary>
            private readonly eFonts FontMainMenuTitle = GLOBALSETTINGS.FontMenuTitleDefault;

            private bool m_bDrawHitGrid = GLOBALSETTINGS.bDrawHitGrids;

            /// <summary>
            /// Order in this list is the index carried by selectedEntry, input actions and layout
            /// slots.
            /// </summary>
            protected List<MenuEntry> menuEntries = new List<MenuEntry>();
            /// <summary>
            /// Index into menuEntries of the highlighted entry; navigation wraps or clamps it
            /// against menuEntries.Count.
            /// </summary>
            protected int selectedEntry = 0;

            /// <summary>
            /// Its state gates input and drawing (Invisible blocks both), and its fMenuAlpha
            /// multiplies into every alpha the menu draws with.
            /// </summary>
            protected MENUVISIBILITYSTATE m_MenuVisibilityState = new MENUVISIBILITYSTATE(iDelayBeforeFading, iFadeDuration);
            /// <summary>
            /// IsActive from the previous Update, used to detect focus gained and lost edges;
            /// starting true means a screen that is inactive on its first Update is treated as
            /// losing focus and pauses its fade.
            /// </summary>
            private bool m_bWasActiveLastUpdate = true;
            /// <summary>
            /// Gates only the MenuBack and MenuMove sounds played by the base handling; handlers on
            /// entries are unaffected.
            /// </summary>
            private bool m_bBaseMenuPlaysSound = true;
            /// <summary>
            /// When true, regaining focus forces the menu back to Visible instead of leaving it
            /// faded.
            /// </summary>
            private bool m_bShowMenuOnRegainingFocus = true;

            /// <summary>
            /// Buttons and keys listed here are passed into every HELPMENUMAPPING query and into
            /// WasMenuRelevantInputReceived, so they neither reveal the menu nor produce actions.
            /// </summary>
            private List<Buttons> m_ButtonsToIgnore = new List<Buttons>();
            private List<Keys> m_KeysToIgnore = new List<Keys>();

            /// <summary>
            /// Maps screen state, graphic kind, transition position and item slot to an offset
            /// added to the drawn position of the title, entries and arrows.
            /// </summary>
            private TransitionFunction m_transitionFunction = new TransitionFunction(DefaultTransitionFunction);

            /// <summary>
            /// When non-null, entry text stops being coloured by selection.
            /// </summary>
            protected Texture2D m_Pointer = null;
            protected float m_fPointerSize = 0.0f;

            private bool m_bMEBsHaveBeenSet = false;

            /// <summary>
            /// When set, DrawTitleMEBImage draws either m_TitleSprite or the image's texture behind
            /// the title text.
            /// </summary>
            MEBImage m_TitleMEBImage;
            /// <summary>
            /// Obtained from SharedSprites in SetMUB and advanced every Update, so it animates even
            /// while the menu is faded.
            /// </summary>
            AnimatableSprite m_TitleSprite = null;
            Texture2D m_TitleTexture = null;
        #endregion

        /// <summary>
        /// Passes a null transition function, which the main constructor turns into
        /// DefaultTransitionFunction.
        /// </summary>
        public MenuScreen(string p_menuTitle, float p_fMenuTitleHeight, float p_fMenuEntryHeight, eAlignHoriz p_FontJustification, MenuVerticalAlignment p_MenuVerticalAlignment, INFOGLYPHS[] infoGlyphArray = null)
            : this(p_menuTitle, p_fMenuTitleHeight, p_fMenuEntryHeight, p_FontJustification, p_MenuVerticalAlignment, infoGlyphArray, null)
        {
        }

        /// <summary>
        /// Stores layout settings and starts the menu visible with half-second transitions; entries
        /// are added afterwards through the Create helpers.
        /// </summary>
        public MenuScreen(string p_menuTitle, float p_fMenuTitleHeight, float p_fMenuEntryHeight, eAlignHoriz p_FontJustification, MenuVerticalAlignment p_MenuVerticalAlignment, INFOGLYPHS[] infoGlyphArray, TransitionFunction transitionFunction)
            : base(infoGlyphArray)
        {
            this.menuTitle = p_menuTitle;
            this.m_fMenuEntryHeight = p_fMenuEntryHeight;
            this.m_fMenuTitleHeight = p_fMenuTitleHeight;
            this.m_FontJustification = p_FontJustification;
            this.m_MenuVerticalAlignment = p_MenuVerticalAlignment;

            // Half a second each way feeds the base screen's TransitionPosition and
            // TransitionAlpha used by the transition function and alpha maths.
            TransitionOnTime  = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            // Starting Visible means the first press acts at once instead of only revealing the
            // menu.
            m_MenuVisibilityState.SetState(MenuVisibilityState.Visible);

            // Only taps are enabled; TranslateInputProcessGestures turns each tap into a Select
            // for the entry under it.
            this.EnabledGestures = GestureType.Tap;

            // A null argument keeps the default, replacing whatever the field initializer
            // assigned.
            m_transitionFunction = (transitionFunction != null) ? transitionFunction : new TransitionFunction(DefaultTransitionFunction);
        }

        #region Public Menu Generation

            /// <summary>
            /// Select and all three increase actions run incFunction and the three decrease actions
            /// run decFunction, so pressing select behaves like a step up. The entry is appended,
            /// so its index equals the entry count before the call.
            /// </summary>
            protected MenuEntry CreateMenuEntryIncDec(string szText, string szHelpText, EventHandler<MenuActionEventArgs<NO_TAG>> incFunction, EventHandler<MenuActionEventArgs<NO_TAG>> decFunction)
            {
                MenuEntry menuEntry = new MenuEntry(szText);

                if (szHelpText != null)
                {
                    menuEntry.HelpText = szHelpText;
                }

                menuEntry.Selected          += incFunction;
                menuEntry.SmallIncrease     += incFunction;
                menuEntry.LargeIncrease     += incFunction;
                menuEntry.HugeIncrease      += incFunction;

                menuEntry.SmallDecrease     += decFunction;
                menuEntry.LargeDecrease     += decFunction;
                menuEntry.HugeDecrease      += decFunction;

                menuEntries.Add(menuEntry);

                return menuEntry;
            }

            /// <summary>
            /// The same handler runs for select and for every left or right step, so any of them
            /// flips the value; a null handler gives an entry that ignores all these actions.
            /// </summary>
            protected MenuEntry CreateMenuEntryToggle(string szText, string szHelpText, EventHandler<MenuActionEventArgs<NO_TAG>> selectedFunction)
            {
                MenuEntry menuEntry = new MenuEntry(szText);

                if (szHelpText != null)
                {
                    menuEntry.HelpText = szHelpText;
                }

                if (selectedFunction != null)
                {
                    menuEntry.Selected          += selectedFunction;
                    menuEntry.SmallIncrease     += selectedFunction;
                    menuEntry.LargeIncrease     += selectedFunction;
                    menuEntry.HugeIncrease      += selectedFunction;

                    menuEntry.SmallDecrease     += selectedFunction;
                    menuEntry.LargeDecrease     += selectedFunction;
                    menuEntry.HugeDecrease      += selectedFunction;
                }

                menuEntries.Add(menuEntry);

                return menuEntry;
            }

            /// <summary>
            /// Only Select is wired, so left and right steps reach the entry's own methods with no
            /// handler added here.
            /// </summary>
            protected MenuEntry CreateMenuEntry(string szText, string szHelpText, EventHandler<MenuActionEventArgs<NO_TAG>> selectedFunction)
            {
                MenuEntry menuEntry = new MenuEntry(szText);

                if (szHelpText != null)
                {
                    menuEntry.HelpText = szHelpText;
                }

                if (selectedFunction != null)
                {
                    menuEntry.Selected += selectedFunction;
                }

                menuEntries.Add(menuEntry);

                return menuEntry;
            }

            /// <summary>
            /// Creates an entry with no Select handler, useful as a label or a placeholder such as
            /// one titled "Dummy".
            /// </summary>
            protected MenuEntry CreateMenuEntry(string szText, string szHelpText)
            {
                return CreateMenuEntry(szText, szHelpText, null);
            }

        /// <summary>
        /// Applies a style bundle: one MEB to every entry already created, an optional transition
        /// override and an optional title image; entries created after this call are not styled.
        /// </summary>
        protected void SetMUB(MUB mub)
        {
            // Covers only entries already in the list at this point.
            SetMEBOnAllEntries(mub.mebAllEntries);

            if (mub.transitionFunction != null)
            {
                m_transitionFunction = mub.transitionFunction;
            }

            if (mub.mebImageTitle != null)
            {
                this.m_TitleMEBImage = mub.mebImageTitle;

                // bSpriteOrTexture true selects the animated sprite path; false uses the plain
                // texture, and the draw code branches the same way.
                if (this.m_TitleMEBImage.bSpriteOrTexture)
                {
                    //we have a sprite
                    this.m_TitleSprite = SharedSprites.GetAnimatableSprite(this.m_TitleMEBImage.animatableSpriteDescriptor);
                    this.m_TitleSprite.Play(true);
                }
                else
                {
                    //we have a texture
                    this.m_TitleTexture = this.m_TitleMEBImage.tex;
                }
            }
        
            this.m_bMEBsHaveBeenSet = true;
        }

        /// <summary>
        /// Assigns the same MEB object to every current entry; entries added later keep whatever
        /// they had.
        /// </summary>
        protected void SetMEBOnAllEntries(MEB meb)
        {
            foreach (MenuEntry menuEntry in this.MenuEntries)
            {
                
                menuEntry.MebInfo = meb;
                
            }

            this.m_bMEBsHaveBeenSet = true;
        }

        #endregion

        #region Default transition functions

        /// <summary>
        /// This will be applied to each menu item on transitions
        /// </summary>
        private static Vector2 DefaultTransitionFunction(ScreenState screenState, MenuGraphicType type, float fTransitionPosition, int iItem, int iNumItems)
        {
            //off to the left
            switch (type)
            {
                // The title slides upward by ten logical units per unit of transition position,
                // for both directions.
                case MenuGraphicType.Title:
                    {
                        return new Vector2(0.0f, (fTransitionPosition * 10.0f) * -1.0f);
                    }

                // Items and arrows share one offset, ignoring iItem and iNumItems, so the whole
                // list slides as a block.
                case MenuGraphicType.Item:
                case MenuGraphicType.Arrows:
                    switch (screenState)
                    {
                        // Leaving slides right by position squared times the logical width; at
                        // position 0.5 on width W the offset is 0.25W, and at 1 it is a full W,
                        // off screen.
                        case Plank.ScreenState.TransitionOff:
                            return new Vector2((float)Math.Pow(fTransitionPosition, 2), 0.0f) * ScreenMath.m_vLogicalScreenDims.X;

                        // Arriving slides in from the left, using half the width, so position 0.5
                        // gives -0.125W and 0 gives no offset.
                        case Plank.ScreenState.TransitionOn:
                            return new Vector2((float)Math.Pow(fTransitionPosition, 2) * -1.0f, 0.0f) * ScreenMath.m_vLogicalScreenDims.X * 0.5f;

                        default:
                            return new Vector2(0.0f, 0.0f);
                    }
            }

            // Any other graphic type gets no offset.
            return new Vector2(0.0f, 0.0f);
        }

        #endregion

        /// <summary>
        /// Exposes the live list, so callers that add or remove through it change indices used by
        /// selectedEntry and layout.
        /// </summary>
        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        /// <summary>
        /// Not clamped and not followed by a call to AdjustScrollWindow, so iScrollAmount is only
        /// brought back in range on the next processed input action.
        /// </summary>
        public int ScrollWindow
        {
            get { return iScrollWindow; }
            set { iScrollWindow = value; }
        }

        /// <summary>
        /// Delegates to the visibility state, which owns the timing of the automatic fade.
        /// </summary>
        protected bool AutoFadeOut
        {
            get { return m_MenuVisibilityState.AutoFadeOut; }
            set { m_MenuVisibilityState.AutoFadeOut = value; }
        }

        public MenuVerticalAlignment MenuVerticalAlignment
        {
            get { return m_MenuVerticalAlignment; }
        }

        public bool DrawHitGrid
        {
            get { return m_bDrawHitGrid; }
            set { m_bDrawHitGrid = value; }
        }

        public bool BaseMenuPlaysSound
        {
            get { return m_bBaseMenuPlaysSound; }
            set { m_bBaseMenuPlaysSound = value; }
        }

        protected bool ShowMenuOnRegainingFocus
        {
            get { return m_bShowMenuOnRegainingFocus; }
            set { m_bShowMenuOnRegainingFocus = value; }
        }

        #region Button Filtering (Work in progress)

        /// <summary>
        /// Removing every filter lets all buttons in HELPMENUMAPPING's list reveal the menu and
        /// produce actions again.
        /// </summary>
        protected void ClearIgnoredButtons()
        {
            m_ButtonsToIgnore.Clear();
        }

        /// <summary>
        /// Marked Conditional on DEBUG, so the compiler drops every call to it in other builds.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void CheckIfWeCareAboutThisButtonAnyway(Buttons Button)
        {
            HELPMENUMAPPING.m_ButtonsMenusCareAbout.Contains(Button);
        }

        /// <summary>
        /// List semantics allow duplicates; a button added twice needs two removals before it
        /// counts again.
        /// </summary>
        protected void AddIgnoredButton(Buttons Button)
        {
            CheckIfWeCareAboutThisButtonAnyway(Button);
            m_ButtonsToIgnore.Add(Button);
        }

        /// <summary>
        /// Removes only the first matching occurrence; removing a button not in the list does
        /// nothing.
        /// </summary>
        protected void RemoveIgnoredButton(Buttons Button)
        {
            CheckIfWeCareAboutThisButtonAnyway(Button);
            m_ButtonsToIgnore.Remove(Button);
        }
        #endregion

        #region Key Filtering (Work in progress)

        [System.Diagnostics.Conditional("DEBUG")]
        private void CheckIfWeCareAboutThisKeyAnyway(Keys Key)
        {
            HELPMENUMAPPING.m_KeysMenusCareAbout.Contains(Key);
        }

        /// <summary>
        /// Clearing lets every key in HELPMENUMAPPING's list reveal the menu and produce actions
        /// again.
        /// </summary>
        protected void ClearIgnoredKeys()
        {
            m_KeysToIgnore.Clear();
        }

        /// <summary>
        /// As with buttons, duplicates are kept and each needs its own removal.
        /// </summary>
        protected void AddIgnoredKey(Keys Key)
        {
            CheckIfWeCareAboutThisKeyAnyway(Key);
            m_KeysToIgnore.Add(Key);
        }

        protected void RemoveIgnoredKey(Keys Key)
        {
            CheckIfWeCareAboutThisKeyAnyway(Key);
            m_KeysToIgnore.Remove(Key);
        }
        #endregion

        /// <summary>
        /// A non-null pointer switches entry text to the unselected colour with colourising off.
        /// </summary>
        public void SetPointer(Texture2D p_Pointer, float p_fPointerSize)
        {
            m_Pointer = p_Pointer;
            m_fPointerSize = p_fPointerSize;
        }

        #region Handle User Input...

            /// <summary>
            /// Slides the window just enough to contain selectedEntry. With window 5 and scroll 0,
            /// selecting 7 gives 7 &gt;= 5, so scroll becomes 7 - 5 + 1 = 3, showing 3 to 7;
            /// selecting 2 afterwards sets scroll to 2.
            /// </summary>
            private void AdjustScrollWindow()
            {
                if (selectedEntry < iScrollAmount)
                {
                    iScrollAmount = selectedEntry;
                }

                if (selectedEntry >= (iScrollAmount + iScrollWindow))
                {
                    iScrollAmount = selectedEntry - iScrollWindow + 1;
                }
            }

            private bool WasMenuRelevantInputReceived(InputState input)
            {
                Buttons? buttonPressed;
                PlayerIndex? iPlayer;

                return WasMenuRelevantInputReceived(input, out buttonPressed, out iPlayer);
            }

            /// <summary>
            /// Reports the first relevant input in a fixed order: buttons, then keys, then any
            /// gesture. Only a button press fills buttonPressed, so a reveal caused by a key or tap
            /// is never eaten.
            /// </summary>
            private bool WasMenuRelevantInputReceived(InputState input, out Buttons? buttonPressed, out PlayerIndex? p_PlayerWhoPressedButton)
            {
                buttonPressed = null;
                p_PlayerWhoPressedButton = null;

                PlayerIndex playerIndex;

                foreach (Buttons Button in HELPMENUMAPPING.m_ButtonsMenusCareAbout)
                {
                    // ControllingPlayer restricts which pad counts; playerIndex reports which pad
                    // pressed.
                    if (input.IsNewButtonPress(Button, ControllingPlayer, out playerIndex))
                    {
                        //check if menu cares about this button
                        if (m_ButtonsToIgnore.Contains(Button) == false)
                        {
                            buttonPressed = Button;
                            p_PlayerWhoPressedButton = playerIndex;
                            return true;
                        }
                    }
                }

                foreach (Keys Key in HELPMENUMAPPING.m_KeysMenusCareAbout)
                {
                    if (input.IsNewKeyPress(Key, ControllingPlayer, out playerIndex))
                    {
                        //check if menu cares about this key
                        if (m_KeysToIgnore.Contains(Key) == false)
                        {
                            p_PlayerWhoPressedButton = playerIndex;
                            return true;
                        }
                    }
                }

                // Any gesture counts, reported as player one; only taps are enabled for this
                // screen.
                if (input.Gestures.Count > 0)
                {
                    p_PlayerWhoPressedButton = PlayerIndex.One;
                    return true;
                }

                return false;
            }

            private InputSummary TranslateInputState(InputState input)
            {
                // Starts empty; each returned summary carries the raw input so handlers can
                // inspect it.
                InputSummary inputSummary = new InputSummary();
                inputSummary.InputState = input;

                Buttons? ButtonPressed;
                PlayerIndex? p_PlayerWhoPressedButton;
                PlayerIndex p_PlayerIndexOut;

                //if the relevant button that was pressed wasn't visible just now, we're going to eat the button.  Show the menu, but don't process button presses.
                if (WasMenuRelevantInputReceived(input, out ButtonPressed, out p_PlayerWhoPressedButton))
                {
                    // The previous state is read before forcing Visible, so the code can tell
                    // whether this press is the one that revealed the menu.
                    MenuVisibilityState vsPreviousState;
                    vsPreviousState = m_MenuVisibilityState.GetState();
                    m_MenuVisibilityState.SetState(MenuVisibilityState.Visible);

                    // Coming from fully Invisible, the press only shows the menu: the button is
                    // consumed and an empty summary returned. From any other state, such as mid
                    // fade, the press also acts.
                    if (vsPreviousState == MenuVisibilityState.Invisible)
                    {
                        if (ButtonPressed != null)
                        {
                            input.EatButtonPress(p_PlayerWhoPressedButton.Value, ButtonPressed.Value);
                        }
                        return inputSummary;
                    }
                }

                //do nothing if we're completely invisible
                if (m_MenuVisibilityState.GetState() == MenuVisibilityState.Invisible)
                {
                    // An empty summary means HandleMenuing does nothing this frame.
                    return inputSummary;
                }

                //up > up page > down > down page
                if (HELPMENUMAPPING.IsMenuUp(input, m_ButtonsToIgnore, m_KeysToIgnore, ControllingPlayer, out p_PlayerIndexOut))
                {
                    // Up, UpPage, Down and DownPage are separate checks, so several can be queued
                    // in one frame and are applied in this order.
                    inputSummary.InputActions.Add(new InputAction(InputActionType.Up, p_PlayerIndexOut));
                }

                if (HELPMENUMAPPING.IsMenuUpPage(input, m_ButtonsToIgnore, m_KeysToIgnore, ControllingPlayer, out p_PlayerIndexOut))
                {
                    inputSummary.InputActions.Add(new InputAction(InputActionType.UpPage, p_PlayerIndexOut));
                }

                if (HELPMENUMAPPING.IsMenuDown(input, m_ButtonsToIgnore, m_KeysToIgnore, ControllingPlayer, out p_PlayerIndexOut))
                {
                    inputSummary.InputActions.Add(new InputAction(InputActionType.Down, p_PlayerIndexOut));
                }

                if (HELPMENUMAPPING.IsMenuDownPage(input, m_ButtonsToIgnore, m_KeysToIgnore, ControllingPlayer, out p_PlayerIndexOut))
                {
                    inputSummary.InputActions.Add(new InputAction(InputActionType.DownPage, p_PlayerIndexOut));
                }

                #region Clean Code

                // Select, steps and Back form one else-if chain, so at most one is added per frame
                // with Select taking priority. The target index is captured now, before any Up or
                // Down queued above is applied.
                if (HELPMENUMAPPING.IsMenuSelect(input, m_ButtonsToIgnore, m_KeysToIgnore, ControllingPlayer, out p_PlayerIndexOut))
                {
                    inputSummary.InputActions.Add(new InputAction(InputActionType.Select, selectedEntry, p_PlayerIndexOut));
                }
                else if (HELPMENUMAPPING.IsMenuRightSmall(input, m_ButtonsToIgnore, m_KeysToIgnore, ControllingPlayer, out p_PlayerIndexOut))
                {
                    inputSummary.InputActions.Add(new InputAction(InputActionType.IncSmall, selectedEntry, p_PlayerIndexOut));
                }
                else if (HELPMENUMAPPING.IsMenuLeftSmall(input, m_ButtonsToIgnore, m_KeysToIgnore, ControllingPlayer, out p_PlayerIndexOut))
                {
                    inputSummary.InputActions.Add(new InputAction(InputActionType.DecSmall, selectedEntry, p_PlayerIndexOut));
                }
                else if (HELPMENUMAPPING.IsMenuRightMedium(input, m_ButtonsToIgnore, m_KeysToIgnore, ControllingPlayer, out p_PlayerIndexOut))
                {
                    inputSummary.InputActions.Add(new InputAction(InputActionType.IncMedium, selectedEntry, p_PlayerIndexOut));
                }
                else if (HELPMENUMAPPING.IsMenuLeftMedium(input, m_ButtonsToIgnore, m_KeysToIgnore, ControllingPlayer, out p_PlayerIndexOut))
                {
                    inputSummary.InputActions.Add(new InputAction(InputActionType.DecMedium, selectedEntry, p_PlayerIndexOut));
                }
                else if (HELPMENUMAPPING.IsMenuRightLarge(input, m_ButtonsToIgnore, m_KeysToIgnore, ControllingPlayer, out p_PlayerIndexOut))
                {
                    inputSummary.InputActions.Add(new InputAction(InputActionType.IncLarge, selectedEntry, p_PlayerIndexOut));
                }
                else if (HELPMENUMAPPING.IsMenuLeftLarge(input, m_ButtonsToIgnore, m_KeysToIgnore, ControllingPlayer, out p_PlayerIndexOut))
                {
                    inputSummary.InputActions.Add(new InputAction(InputActionType.DecLarge, selectedEntry, p_PlayerIndexOut));
                }
                else if (HELPMENUMAPPING.IsMenuCancel(input, m_ButtonsToIgnore, m_KeysToIgnore, ControllingPlayer, out p_PlayerIndexOut))
                {
                    inputSummary.InputActions.Add(new InputAction(InputActionType.Back, p_PlayerIndexOut));
                }
                #endregion

                // A ScreenSelect test command selects the visible entry it names, once no screen
                // (such as a notice queued this frame) stands above this menu.
                string szMenuItemToSelect;
                // Matching compares text case-insensitively, only among entries in the scroll
                // window; the first match is queued as player one and the executor is told the
                // request is handled.
                if (GLOBALOBJECTS.TestExecutorComponent.ScreenNeedsToMakeSelection(out szMenuItemToSelect)
                    && ScreenManager.GetScreens().Last() == this)
                {
                    int iLowItemOnDisplay;
                    int iHighItemOnDisplay;
                    GetLowAndHighMenuItems(out iLowItemOnDisplay, out iHighItemOnDisplay);
                    for (int iItem = iLowItemOnDisplay; iItem <= iHighItemOnDisplay; iItem++)
                    {
                        if (HELPGENERIC.StringsAreIdenticalI(menuEntries[iItem].Text, szMenuItemToSelect))
                        {
                            inputSummary.InputActions.Add(new InputAction(InputActionType.Select, iItem, PlayerIndex.One));
                            GLOBALOBJECTS.TestExecutorComponent.ScreenIsDoneMakingSelection();
                            break;
                        }
                    }
                }

                // Taps are appended last, so their Selects run after any pad or keyboard actions
                // from the same frame.
                TranslateInputProcessGestures(input, inputSummary);

                return inputSummary;
            }

            /// <summary>
            /// Hit-tests each tap against full-width rectangles over the visible slots; the first
            /// containing rectangle queues a Select of that entry, without moving selectedEntry.
            /// </summary>
            private void TranslateInputProcessGestures(InputState input, InputSummary inputSummary)
            {
                //process Gestures at the end.
                foreach (GestureSample sample in input.Gestures)
                {
                    if (sample.GestureType == GestureType.Tap)                  
                    {
                        //convert screen space (taps) into logical space
                        Vector2 vTapPos = ScreenMath.ScreenToLogicalPos(sample.Position);
                        Point pTapPos = new Point();

                        // Truncates the logical position to whole units for Rectangle.Contains.
                        pTapPos.X = (int)vTapPos.X;
                        pTapPos.Y = (int)vTapPos.Y;

                        int iLowItemOnDisplay;
                        int iHighItemOnDisplay;

                        GetLowAndHighMenuItems(out iLowItemOnDisplay, out iHighItemOnDisplay);

                        for (int iItem = iLowItemOnDisplay; iItem <= iHighItemOnDisplay; iItem++)
                        {
                            Rectangle rectMenuItem = new Rectangle();
                            
                            // Spans from -W/2 to +W/2, matching a logical space centred on x = 0;
                            // the transition offset is not added, so rectangles stay at rest
                            // positions during slides.
                            rectMenuItem.X      = (int) (0.0f - ScreenMath.m_vLogicalScreenDims.X / 2.0f);
                            rectMenuItem.Y      = (int) GetYPositionForMenuItem(iItem);
                            rectMenuItem.Width  = (int) ScreenMath.m_vLogicalScreenDims.X;
                            // Height is the full slot pitch, so adjacent rectangles touch and each
                            // point in the list falls in one slot.
                            rectMenuItem.Height = (int) GetHeightOfSlotLogical();

                            if (rectMenuItem.Contains(pTapPos))
                            {                                  
                                inputSummary.InputActions.Add(new InputAction(InputActionType.Select, iItem, PlayerIndex.One));
                                break;
                            }
                        }
                    }
                }
            }

            #region Menu Input Handling

            /// <summary>
            /// Translation and handling are split so an override of HandleInputSummary sees the
            /// same summary the base would process.
            /// </summary>
            public sealed override void HandleInput(InputState input)
            {
                InputSummary inputSummary = TranslateInputState(input);
                HandleInputSummary(inputSummary);
            }

            /// <summary>
            /// Applies queued actions in list order. Actions already flagged processed are skipped,
            /// so an override can mark actions it handled before calling the base.
            /// </summary>
            private void HandleMenuing(InputSummary inputSummary)
            {
                bool bMoved = false;

                foreach (InputAction inputAction in inputSummary.InputActions)
                {
                    if (inputAction.bProcessedFlag == false)
                    {
                        switch (inputAction.InputActionType)
                        {
                            case InputActionType.Gesture:
                                break;

                            #region 'Selecting' Menu Entries

                                // Uses the index stored in the action, not the current
                                // selectedEntry, so tap and test selections fire without moving
                                // the highlight.
                                case InputActionType.Select:
                                {
                                    OnSelectEntry((int) inputAction.InputActionObject, inputAction.PlayerIndex);
                                    break;
                                }

                                case InputActionType.DecSmall:
                                {
                                    OnSmallDecreaseEntry((int) inputAction.InputActionObject, inputAction.PlayerIndex);
                                    break;
                                }

                                case InputActionType.IncSmall:
                                {
                                    OnSmallIncreaseEntry((int) inputAction.InputActionObject, inputAction.PlayerIndex);
                                    break;
                                }

                                // Medium steps call the entry's Large events and Large steps its
                                // Huge events; Small maps to Small.
                                case InputActionType.DecMedium:
                                {
                                    OnLargeDecreaseEntry((int) inputAction.InputActionObject, inputAction.PlayerIndex);
                                    break;
                                }

                                case InputActionType.IncMedium:
                                {
                                    OnLargeIncreaseEntry((int) inputAction.InputActionObject, inputAction.PlayerIndex);
                                    break;
                                }

                                case InputActionType.DecLarge:
                                {
                                    OnHugeDecreaseEntry((int) inputAction.InputActionObject, inputAction.PlayerIndex);
                                    break;
                                }

                                case InputActionType.IncLarge:
                                {
                                    OnHugeIncreaseEntry((int) inputAction.InputActionObject, inputAction.PlayerIndex);
                                    break;
                                }

                            #endregion

                            // The back sound plays before OnCancel, and only when base sounds are
                            // enabled.
                            case InputActionType.Back:
                            {
                                    if (m_bBaseMenuPlaysSound)
                                    {
                                        GLOBALOBJECTS.Sounds.PlayOnce("MenuBack");
                                    }
                               

                                OnCancel(inputAction.PlayerIndex);
                                break;
                            }

                            // Up and Down wrap around: moving up from 0 in a list of 10 lands on
                            // 9, and down from 9 returns to 0.
                            case InputActionType.Up:
                                {
                                    selectedEntry--;

                                    if (selectedEntry < 0)
                                    {
                                        selectedEntry = menuEntries.Count - 1;
                                    }

                                    bMoved = true;

                                    break;
                                }

                            case InputActionType.Down:
                                {
                                    selectedEntry++;

                                    if (selectedEntry >= menuEntries.Count)
                                    {
                                        selectedEntry = 0;
                                    }

                                    bMoved = true;

                                    break;
                                }

                            // Paging clamps instead of wrapping: with 10 entries and window 4,
                            // UpPage from 2 gives -2, clamped to 0.
                            case InputActionType.UpPage:
                                {
                                    selectedEntry -= iScrollWindow;

                                    if (selectedEntry < 0)
                                    {
                                        selectedEntry = 0;
                                    }

                                    bMoved = true;
                                    break;
                                }

                            // DownPage from 8 with window 4 gives 12, clamped to the last index,
                            // 9.
                            case InputActionType.DownPage:
                                {
                                    selectedEntry += iScrollWindow;

                                    if (selectedEntry >= menuEntries.Count)
                                    {
                                        selectedEntry = menuEntries.Count - 1;
                                    }

                                    bMoved = true;
                                    break;
                                }
                        }
                    }

                    // Runs after every action, including ones that do not move, keeping
                    // iScrollAmount in step with selectedEntry.
                    AdjustScrollWindow();

                    // bMoved is never reset inside the loop, so this sound check runs again for
                    // each action after the first move in the same pass.
                    if (bMoved)
                    {
                        bool bPlaySFX = true;

                        // No move sound when the first entry reads "Dummy" or is empty
                        // (case-insensitive), or when there are fewer than two entries.
                        if (menuEntries.Count > 0 && HELPGENERIC.StringsAreIdenticalI(menuEntries[0].Text, "Dummy"))
                        {
                            bPlaySFX = false;
                        }

                        if (menuEntries.Count > 0 && HELPGENERIC.StringsAreIdenticalI(menuEntries[0].Text, ""))
                        {
                            bPlaySFX = false;
                        }

                        if (menuEntries.Count <= 1)
                        {
                            bPlaySFX = false;
                        }


                        if (bPlaySFX)
                        {
                            if (m_bBaseMenuPlaysSound)
                            {
                                GLOBALOBJECTS.Sounds.PlayOnce("MenuMove");
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Overridable point between translation and handling; calling the base applies the
            /// default navigation and entry events.
            /// </summary>
            public virtual void HandleInputSummary(InputSummary InputSummary)
            {
                HandleMenuing(InputSummary);
            }

            /// <summary>
            /// Returns quietly on an empty list; otherwise entryIndex must be a valid index, as
            /// produced by the translation step.
            /// </summary>
            protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
            {
                if (menuEntries.Count == 0)
                {
                    return;
                }

                menuEntries[entryIndex].OnSelectEntry(entryIndex, playerIndex);
            }

            protected virtual void OnSmallIncreaseEntry(int entryIndex, PlayerIndex playerIndex)
            {
                if (menuEntries.Count == 0)
                {
                    return;
                }

                menuEntries[entryIndex].OnSmallIncreaseEntry(entryIndex, playerIndex);
            }

            protected virtual void OnSmallDecreaseEntry(int entryIndex, PlayerIndex playerIndex)
            {
                if (menuEntries.Count == 0)
                {
                    return;
                }

                menuEntries[entryIndex].OnSmallDecreaseEntry(entryIndex, playerIndex);
            }

            protected virtual void OnLargeIncreaseEntry(int entryIndex, PlayerIndex playerIndex)
            {
                if (menuEntries.Count == 0)
                {
                    return;
                }

                menuEntries[entryIndex].OnLargeIncreaseEntry(entryIndex, playerIndex);
            }

            protected virtual void OnLargeDecreaseEntry(int entryIndex, PlayerIndex playerIndex)
            {
                if (menuEntries.Count == 0)
                {
                    return;
                }

                menuEntries[entryIndex].OnLargeDecreaseEntry(entryIndex, playerIndex);
            }

            protected virtual void OnHugeIncreaseEntry(int entryIndex, PlayerIndex playerIndex)
            {
                if (menuEntries.Count == 0)
                {
                    return;
                }

                menuEntries[entryIndex].OnHugeIncreaseEntry(entryIndex, playerIndex);
            }

            protected virtual void OnHugeDecreaseEntry(int entryIndex, PlayerIndex playerIndex)
            {
                if (menuEntries.Count == 0)
                {
                    return;
                }

                menuEntries[entryIndex].OnHugeDecreaseEntry(entryIndex, playerIndex);
            }

            /// <summary>
            /// Handler for when the user has cancelled the menu.
            /// </summary>
            protected virtual void OnCancel(PlayerIndex playerIndex)
            {
                // Default cancel closes this screen through the screen manager's normal exit
                // transition.
                ExitScreen();
            }
            #endregion
        #endregion

        #region Update and Draw

        /// <summary>
        /// Detects focus edges: on regaining focus it optionally forces Visible and resumes the
        /// fade timer, on losing focus it pauses it, and the timer advances every frame either way.
        /// </summary>
        private void UpdateMenuVisibilityState(GameTime gameTime)
        {
            if ((m_bWasActiveLastUpdate == false) && (IsActive == true))
            {
                if (m_bShowMenuOnRegainingFocus)
                {
                    m_MenuVisibilityState.SetState(MenuVisibilityState.Visible);
                }

                m_MenuVisibilityState.Unpause();
            }
            else if ((m_bWasActiveLastUpdate == true) && (IsActive == false))
            {
                m_MenuVisibilityState.Pause();
            }

            // Stored after the edge tests so the next frame compares against this frame's value.
            m_bWasActiveLastUpdate = IsActive;
            m_MenuVisibilityState.Update(gameTime);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // The base update runs first so IsActive and the transition fields are current before
            // the visibility and entry updates use them.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            UpdateMenuVisibilityState(gameTime);
            // Info glyphs fade together with the menu.
            InfoGlyphAlpha = m_MenuVisibilityState.GetInfo().fMenuAlpha;

            if (this.m_TitleSprite != null)
            {
                this.m_TitleSprite.Update(gameTime);
            }

            for (int i = 0; i < menuEntries.Count; i++)
            {
                // No entry is marked selected while the screen is inactive.
                bool isSelected = IsActive && (i == selectedEntry);

                menuEntries[i].Update(isSelected, gameTime);
            }
        }

        /// Helpers to draw the menu


        ///Basically, if there are less menu items than the scroll window, iLow is 0 and iHigh is the last menu item
        ///Otherwise, iLow is the first visible index after scrolling.  iHigh is the last visible index after scrolling.
        private void GetLowAndHighMenuItems(out int iLow, out int iHigh)
        {
            // With 3 entries and window 5 the range is 0 to 2; with 10 entries, window 4 and
            // scroll 3 it is 3 to 6. An empty list gives 0 to -1, so loops over the range do not
            // run.
            if (this.menuEntries.Count <= this.iScrollWindow)
            {
                iLow = 0;
                iHigh = this.MenuEntries.Count - 1;
            }
            else
            {
                iLow = this.iScrollAmount;
                iHigh = this.iScrollAmount + this.iScrollWindow - 1;
            }
        }

        /// <summary>
        /// Slot pitch; for entry height 40 and factor 1.5 each slot is 60 logical units tall.
        /// </summary>
        private float GetHeightOfSlotLogical()
        {
            return fExtraMenuSpaceFactor * m_fMenuEntryHeight;
        }

        /// <summary>
        /// Returns the top Y of a slot counted from the first visible entry. Top alignment starts
        /// below the safe area and the title; Center starts so the drawn block sits about y = 0;
        /// any other alignment starts at 0.
        /// </summary>
        private float GetYPositionForMenuItemSlot(int iSlot)
        {
            float fStartY = 0.0f;
            float fTop = ScreenMath.TopOfSafeArea;

            fTop += m_fMenuTitleHeight;

            if (m_MenuVerticalAlignment == MenuVerticalAlignment.Top)
            {
                fStartY = fTop;
            }
            else if (m_MenuVerticalAlignment == MenuVerticalAlignment.Center)
            {
                if (this.MenuEntries.Count > 0)
                {
                    int iNumberOfItemsDrawn = Math.Min(iScrollWindow, this.menuEntries.Count);

                    // Example: height 40, pitch 60, 4 entries drawn gives 60 * -0.5 * 3 - 20 =
                    // -110; a title of 60 adds 30 and the tuning subtracts 2.5, so slot 0 is at
                    // -82.5 and slot 3 at 97.5.
                    fStartY = GetHeightOfSlotLogical() * -0.5f * (iNumberOfItemsDrawn - 1) - (m_fMenuEntryHeight * 0.5f);
                    fStartY += m_fMenuTitleHeight / 2.0f;
                    fStartY -= 2.5f;//TUNING
                }
            }

            fStartY += iSlot * GetHeightOfSlotLogical();

            return fStartY;
        }

        /// <summary>
        /// Converts a list index to a window slot by subtracting the first visible index, so
        /// scrolling shifts entries up without changing slot positions.
        /// </summary>
        private float GetYPositionForMenuItem(int iMenuItem)
        {
            int iLowItemOnDisplay;
            int iHighItemOnDisplay;

            GetLowAndHighMenuItems(out iLowItemOnDisplay, out iHighItemOnDisplay);

            return GetYPositionForMenuItemSlot(iMenuItem - iLowItemOnDisplay);
        }

        /// <summary>
        /// Left alignment starts at the safe area's left edge; every other alignment starts at x =
        /// 0, the logical centre.
        /// </summary>
        private float GetXPosition(eAlignHoriz just)
        {
            float fStartX;
            if (just == eAlignHoriz.Left)
            {
                fStartX = ScreenMath.LeftOfSafeArea;
            }
            else
            {
                fStartX = 0.0f;
            }

            return fStartX;
        }

        private void DrawMenuItems(eAlignHoriz just, SpriteBatch spriteBatch)
        {
            DrawMenuItemsText(spriteBatch, just);
            DrawMenuMarkers(spriteBatch, just);
        }

        /// <summary>
        /// Begins the batch that the marker and title drawing also use; DrawMenuTitle ends it, so
        /// these three must run in that order.
        /// </summary>
        private void DrawMenuItemsText(SpriteBatch spriteBatch, eAlignHoriz just)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                
            int iLowItemOnDisplay;
            int iHighItemOnDisplay;

            GetLowAndHighMenuItems(out iLowItemOnDisplay, out iHighItemOnDisplay);

            float fStartX = GetXPosition(just);

            for (int i = iLowItemOnDisplay; i <= iHighItemOnDisplay; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                bool isSelected = IsActive && (i == selectedEntry);

                Color fontcolor;
                bool bColorizeMenuEntry;

                // Pointer menus draw all text in the unselected colour and tell the entry not to
                // colourise.
                if (m_Pointer != null)
                {
                    fontcolor = FontColorMenuEntryUnselected;
                    bColorizeMenuEntry = false;
                }
                else
                {
                    fontcolor = isSelected ? FontColorMenuEntrySelected : FontColorMenuEntryUnselected;
                    bColorizeMenuEntry = true;
                }

                Vector2 pos;
                pos.X = fStartX;
                pos.Y = GetYPositionForMenuItem(i);

                // Passes the slot index and the visible count; the default function ignores both.
                Vector2 vExtraTransitionOffset = m_transitionFunction(this.ScreenState, MenuGraphicType.Item, this.TransitionPosition, i - iLowItemOnDisplay, iHighItemOnDisplay - iLowItemOnDisplay + 1);
                pos = pos + vExtraTransitionOffset;
       
                // Scale is set every frame so a changed entry height takes effect at once.
                menuEntry.SetScale(m_fMenuEntryHeight);
                // Entries titled exactly "Dummy" keep their slot and can still be tapped but draw
                // nothing; this comparison is case-sensitive.
                if (menuEntry.Text != "Dummy")
                {
                    menuEntry.Draw(ScreenManager, pos, fontcolor, GetTotalAlpha(), just, isSelected, bColorizeMenuEntry);
                }
            }
        }

        /// <summary>
        /// Draws up and down triangles when entries exist beyond the window; both are 10 logical
        /// units wide with height set by the texture's aspect ratio.
        /// </summary>
        private void DrawMenuMarkers(SpriteBatch spriteBatch, eAlignHoriz just)
        {
            int iLowItemOnDisplay;
            int iHighItemOnDisplay;

            float fSize = 10.0f;

            GetLowAndHighMenuItems(out iLowItemOnDisplay, out iHighItemOnDisplay);

            Vector2 vPos = new Vector2();


            if (just == eAlignHoriz.Center)
            {
                vPos.X = GetXPosition(just);
            }
            else
            {
                // For non-centred menus the arrow is pushed right by half its width from the text
                // start.
                vPos.X = GetXPosition(just) + (fSize / 2.0f);
            }

            Texture2D tex;

            float fSizeAfterCompensatingForAspectRatio = ScreenMath.BitmapHeightFromWidth(SharedGraphics.m_TriangleUp, fSize);

            if (menuEntries.Count > 0)
            {
                // Both arrows slide with the screen's transition.
                Vector2 vArrowOffset = m_transitionFunction(this.ScreenState, MenuGraphicType.Arrows, this.TransitionPosition, 0, 0);

                // Appears once the window has scrolled past the first entry, half an arrow height
                // above slot 0.
                if (this.iScrollAmount > 0)
                {
                    vPos.Y = GetYPositionForMenuItemSlot(0) - fSizeAfterCompensatingForAspectRatio / 2.0f;

                    tex = SharedGraphics.m_TriangleUp;

                    HELPSPRITE.DrawSpriteW(spriteBatch, tex, fSize, vPos + vArrowOffset, 0.0f, SpriteEffects.None, ColorWithMenuAlpha(Color.White));
                }

                // Appears when entries lie past the last visible one, which can only happen when
                // the list is longer than the window; it sits half an arrow height below the last
                // slot's bottom.
                if (iHighItemOnDisplay < (this.menuEntries.Count - 1))
                {
                    vPos.Y = GetYPositionForMenuItemSlot(this.iScrollWindow - 1) + GetHeightOfSlotLogical() + fSizeAfterCompensatingForAspectRatio / 2.0f;
                    tex = SharedGraphics.m_TriangleDown;

                    HELPSPRITE.DrawSpriteW(spriteBatch, tex, fSize, vPos + vArrowOffset, 0.0f, SpriteEffects.None, ColorWithMenuAlpha(Color.White));
                }
            }
        }

        /// <summary>
        /// Product of the base transition alpha and the menu fade alpha.
        /// </summary>
        protected float GetAlphaAsFloat()
        {
            float fTotalAlpha = this.TransitionAlpha;

            fTotalAlpha *= this.m_MenuVisibilityState.GetInfo().fMenuAlpha;

            return fTotalAlpha;
        }

        protected byte GetAlphaAsByte()
        {
            float fTotalAlpha = this.TransitionAlpha;

            fTotalAlpha *= this.m_MenuVisibilityState.GetInfo().fMenuAlpha;

            byte bTotalAlpha = (byte)fTotalAlpha;

            return bTotalAlpha;
        }

        /// <summary>
        /// Subtracts the transition fade instead of multiplying, treating TransitionAlpha as 0 to
        /// 255. With menu alpha 0.8 and TransitionAlpha 204, 0.8 - 0.2 = 0.6; with TransitionAlpha
        /// 51 it is 0.8 - 0.8 = 0, and anything lower is clamped to 0.
        /// </summary>
        protected override float GetTotalAlpha()
        {
            float fTotalAlpha = this.m_MenuVisibilityState.GetInfo().fMenuAlpha;

            fTotalAlpha -= (1.0f - (this.TransitionAlpha / 255.0f));

            fTotalAlpha = Math.Max(fTotalAlpha, 0.0f);

            return fTotalAlpha;
        }

        /// <summary>
        /// Rebuilds the colour with GetTotalAlpha as its alpha, so arrows and title fade with the
        /// menu and the transition.
        /// </summary>
        protected override Color ColorWithMenuAlpha(Color color)
        {
            return new Color((float)color.R, (float)color.G, (float)color.B, GetTotalAlpha());
        }

        /// <summary>
        /// Draws the title image then the text at x = 0 on the safe area top, shifted by the
        /// transition function, and ends the batch begun by the entry drawing.
        /// </summary>
        private void DrawMenuTitle(SpriteBatch spriteBatch)
        {
            Vector2 pos = new Vector2();

            float fTotalAlpha = GetTotalAlpha();

            pos.X = 0.0f;
            pos.Y = ScreenMath.TopOfSafeArea;


            

            Color titleColor = ColorWithMenuAlpha(Color.White);
            Color titleShadowColor = ColorWithMenuAlpha(Color.Black);

            pos = pos + m_transitionFunction(this.ScreenState, MenuGraphicType.Title, this.TransitionPosition, 0, 0);
            
            

            DrawTitleMEBImage(spriteBatch, pos, titleColor);


            SharedFonts.DrawString(spriteBatch, FontMainMenuTitle, menuTitle, pos,
                                                    titleColor, m_fMenuTitleHeight,
                                                    eAlignHoriz.Center, eAlignVert.Top, false);

            spriteBatch.End();
        }

        /// <summary>
        /// Centres the image on the title's mid-height plus its own offset; a Constant size is used
        /// as given, otherwise vSize scales the measured text size.
        /// </summary>
        private void DrawTitleMEBImage(SpriteBatch spriteBatch, Vector2 titlePosition, Color titleColor)
        {
            if (this.m_TitleMEBImage != null)
            {
                Vector2 vTitlePosition = titlePosition;

                // Text width comes from the font at the title height, so a title 300 by 50 with
                // scale (1.2, 2) gives an image 360 by 100.
                Vector2 vTitleTextSize = new Vector2( SharedFonts.StringLengthFromHeight(menuTitle, FontMainMenuTitle, this.m_fMenuTitleHeight), this.m_fMenuTitleHeight);
                Vector2 vActualOrWithScaleSize;

                if (this.m_TitleMEBImage.mebSizeType == MEBSizeType.Constant)
                {
                    vActualOrWithScaleSize = this.m_TitleMEBImage.vSize;
                }
                else
                {
                    vActualOrWithScaleSize = vTitleTextSize * this.m_TitleMEBImage.vSize;
                }                   
                
                vTitlePosition.Y = vTitlePosition.Y + vTitleTextSize.Y / 2;
                vTitlePosition = vTitlePosition + this.m_TitleMEBImage.vOffset;

                                
                if (this.m_TitleMEBImage.bSpriteOrTexture == false)
                {
                    HELPSPRITE.DrawSpriteCenter(spriteBatch, this.m_TitleMEBImage.tex, vTitlePosition, vActualOrWithScaleSize, 0.0f, SpriteEffects.None, titleColor);
                }
                else//We actually have a sprite
                {
                    this.m_TitleSprite.DrawCenter(spriteBatch, vTitlePosition, vActualOrWithScaleSize, 0.0f, SpriteEffects.None, titleColor);
                }
            }
        
        }

        /// <summary>
        /// The base screen always draws; the menu parts are skipped when fully faded or when the
        /// screen lacks focus, so a covered menu shows no entries.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            if (m_MenuVisibilityState.GetState() == MenuVisibilityState.Invisible)
            {
                return;
            }

            if (IsActive == false)
            {
                return;
            }

            SpriteBatch screenSpriteBatch = ScreenManager.SpriteBatch;


            //Draw this last cuz he's a big guy

            if (screenSpriteBatch != null)
            {
                // Entries must come before the title because the batch opened for the entries is
                // closed at the end of the title drawing.
                DrawMenuItems(m_FontJustification, ScreenManager.SpriteBatch);
                DrawMenuTitle(ScreenManager.SpriteBatch);
            }
        }
        #endregion
    }
}
