#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
#endregion

//DESCRIPTION: This is a general class which provides a huge array of functions which are useful for
//             making menus and help screens. DO NOT EDIT THESE!

//SET_THIS: Nothing to set in this file, all you do is call its functions as you please.

namespace Plank
{
    //DO NOT EDIT THESE!
    class HELPMENUMAPPING
    {
        //List combining all buttons we care about.
        public static readonly List<Buttons> m_ButtonsMenusCareAbout = new List<Buttons>()
        { Buttons.A, Buttons.B, Buttons.Y, Buttons.DPadDown, 
          Buttons.DPadLeft, Buttons.DPadRight, Buttons.DPadUp, Buttons.LeftThumbstickDown, Buttons.LeftThumbstickUp,
          Buttons.LeftThumbstickLeft, Buttons.LeftThumbstickRight };

        //List combining all keyboard keys we care about.
        public static readonly List<Keys> m_KeysMenusCareAbout = new List<Keys>()
        { Keys.Up, Keys.Down, Keys.Left, Keys.Right, Keys.Enter };

        //MENU_SELECT
        static readonly List<Buttons> m_MenuSelectButtons = new List<Buttons>(){Buttons.A, Buttons.Start};
        static readonly List<Keys> m_MenuSelectKeys = new List<Keys>() { Keys.Space, Keys.Enter };

        //MENU_CANCEL
        static readonly List<Buttons> m_MenuCancelButtons = new List<Buttons>() { Buttons.B, Buttons.Back };
        static readonly List<Keys> m_MenuCancelKeys = new List<Keys>() { Keys.Escape };

        //MENU_UP
        static readonly List<Buttons> m_MenuUpButtons = new List<Buttons>() { Buttons.DPadUp, Buttons.LeftThumbstickUp };
        static readonly List<Keys> m_MenuUpKeys = new List<Keys>() { Keys.Up };

        //MENU_DOWN
        static readonly List<Buttons> m_MenuDownButtons = new List<Buttons>() { Buttons.DPadDown, Buttons.LeftThumbstickDown };
        static readonly List<Keys> m_MenuDownKeys = new List<Keys>() { Keys.Down };

        //MENU_UP_PAGE
        static readonly List<Buttons> m_MenuUpPageButtons = new List<Buttons>() { Buttons.LeftTrigger };
        static readonly List<Keys> m_MenuUpPageKeys = new List<Keys>() { Keys.PageUp };

        //MENU_DOWN_PAGE
        static readonly List<Buttons> m_MenuDownPageButtons = new List<Buttons>() { Buttons.RightTrigger };
        static readonly List<Keys> m_MenuDownPageKeys = new List<Keys>() { Keys.PageDown };

        //MENU_LEFT_SMALL
        static readonly List<Buttons> m_MenuLeftSmallButtons = new List<Buttons>() { Buttons.DPadLeft, Buttons.LeftThumbstickLeft, Buttons.RightThumbstickLeft };
        static readonly List<Keys> m_MenuLeftSmallKeys = new List<Keys>() { Keys.Left };

        //MENU_RIGHT_SMALL
        static readonly List<Buttons> m_MenuRightSmallButtons = new List<Buttons>() { Buttons.DPadRight, Buttons.LeftThumbstickRight, Buttons.RightThumbstickRight };
        static readonly List<Keys> m_MenuRightSmallKeys = new List<Keys>() { Keys.Right };

        //MENU_LEFT_MEDIUM
        static readonly List<Buttons> m_MenuLeftMediumButtons = new List<Buttons>() { Buttons.LeftShoulder };
        static readonly List<Keys> m_MenuLeftMediumKeys = null;

        //MENU_RIGHT_MEDIUM
        static readonly List<Buttons> m_MenuRightMediumButtons = new List<Buttons>() { Buttons.RightShoulder };
        static readonly List<Keys> m_MenuRightMediumKeys = null;

        //MENU_LEFT_LARGE
        static readonly List<Buttons> m_MenuLeftLargeButtons = null; //Nothing on xbox 360 controller!
        static readonly List<Keys> m_MenuLeftLargeKeys = null; //Nothing on keyboard!

        //MENU_RIGHT_LARGE
        static readonly List<Buttons> m_MenuRightLargeButtons = null; //Nothing on xbox 360 controller!
        static readonly List<Keys> m_MenuRightLargeKeys = null; //Nothing on keyboard!

        //MENU_PAUSE
        static readonly List<Buttons> m_MenuPauseButtons = new List<Buttons>() { Buttons.Back, Buttons.Start };
        static readonly List<Keys> m_MenuPauseKeys = new List<Keys>() { Keys.Escape };

        //DO NOT EDIT THIS! THIS CHECKS FOR INPUTS
        static bool CheckIfInputReceived(InputState inputState, List<Buttons> buttonList, List<Keys> keyList,
                                        List<Buttons> buttonIgnoreList, List<Keys> keyIgnoreList,
                                        PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            if (buttonList != null)
            {
                foreach (Buttons button in buttonList)
                {
                    if (inputState.IsNewButtonPress(button, controllingPlayer, out playerIndex))
                    {
                        if (buttonIgnoreList != null)
                        {
                            if (buttonIgnoreList.Contains(button))
                                continue;
                        }
                        return true;
                    }
                }
            }
            
            if (keyList != null)
            {
                foreach (Keys key in keyList)
                {
                    if (inputState.IsNewKeyPress(key, controllingPlayer, out playerIndex))
                    {
                        if (keyIgnoreList != null)
                        {
                            if (keyIgnoreList.Contains(key))
                                continue;
                        }
                        return true;
                    }
                }
            }
            playerIndex = PlayerIndex.One;
            return false;
        }

        //MENU SELECT
        public static bool IsMenuSelect(InputState inputState, List<Buttons> buttonIgnoreList, List<Keys> keyIgnoreList,
                                    PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return CheckIfInputReceived(inputState, m_MenuSelectButtons, m_MenuSelectKeys, buttonIgnoreList, keyIgnoreList, 
                                        controllingPlayer, out playerIndex);
        }

        //MENU CANCEL
        public static bool IsMenuCancel(InputState inputState, List<Buttons> buttonIgnoreList, List<Keys> keyIgnoreList,
                                    PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return CheckIfInputReceived(inputState, m_MenuCancelButtons, m_MenuCancelKeys, buttonIgnoreList, keyIgnoreList, 
                                        controllingPlayer, out playerIndex);
        }

        //MENU UP
        public static bool IsMenuUp(InputState inputState, List<Buttons> buttonIgnoreList, List<Keys> keyIgnoreList,
                                    PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return CheckIfInputReceived(inputState, m_MenuUpButtons, m_MenuUpKeys, buttonIgnoreList, keyIgnoreList, 
                                        controllingPlayer, out playerIndex);
        }

        //MENU UP PAGE
        public static bool IsMenuUpPage(InputState inputState, List<Buttons> buttonIgnoreList, List<Keys> keyIgnoreList,
                                    PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return CheckIfInputReceived(inputState, m_MenuUpPageButtons, m_MenuUpPageKeys, buttonIgnoreList, keyIgnoreList, 
                                        controllingPlayer, out playerIndex);
        }

        //MENU DOWN
        public static bool IsMenuDown(InputState inputState, List<Buttons> buttonIgnoreList, List<Keys> keyIgnoreList,
                                    PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return CheckIfInputReceived(inputState, m_MenuDownButtons, m_MenuDownKeys, buttonIgnoreList, keyIgnoreList, 
                                        controllingPlayer, out playerIndex);
        }

        //MENU DOWN PAGE
        public static bool IsMenuDownPage(InputState inputState, List<Buttons> buttonIgnoreList, List<Keys> keyIgnoreList,
                                    PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return CheckIfInputReceived(inputState, m_MenuDownPageButtons, m_MenuDownPageKeys, buttonIgnoreList, keyIgnoreList, 
                                        controllingPlayer, out playerIndex);
        }

        //MENU LEFT SMALL
        public static bool IsMenuLeftSmall(InputState inputState, List<Buttons> buttonIgnoreList, List<Keys> keyIgnoreList,
                                    PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return CheckIfInputReceived(inputState, m_MenuLeftSmallButtons, m_MenuLeftSmallKeys, buttonIgnoreList, keyIgnoreList, 
                                        controllingPlayer, out playerIndex);
        }

        //MENU RIGHT SMALL
        public static bool IsMenuRightSmall(InputState inputState, List<Buttons> buttonIgnoreList, List<Keys> keyIgnoreList,
                                    PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return CheckIfInputReceived(inputState, m_MenuRightSmallButtons, m_MenuRightSmallKeys, buttonIgnoreList, keyIgnoreList, 
                                        controllingPlayer, out playerIndex);
        }

        //MENU LEFT MEDIUM
        public static bool IsMenuLeftMedium(InputState inputState, List<Buttons> buttonIgnoreList, List<Keys> keyIgnoreList,
                                    PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return CheckIfInputReceived(inputState, m_MenuLeftMediumButtons, m_MenuLeftMediumKeys, buttonIgnoreList, keyIgnoreList, 
                                        controllingPlayer, out playerIndex);
        }

        //MENU RIGHT MEDIUM
        public static bool IsMenuRightMedium(InputState inputState, List<Buttons> buttonIgnoreList, List<Keys> keyIgnoreList,
                                    PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return CheckIfInputReceived(inputState, m_MenuRightMediumButtons, m_MenuRightMediumKeys, buttonIgnoreList, keyIgnoreList, 
                                        controllingPlayer, out playerIndex);
        }
        
        //MENU LEFT LARGE
        public static bool IsMenuLeftLarge(InputState inputState, List<Buttons> buttonIgnoreList, List<Keys> keyIgnoreList,
                                    PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return CheckIfInputReceived(inputState, m_MenuLeftLargeButtons, m_MenuLeftLargeKeys, buttonIgnoreList, keyIgnoreList, 
                                        controllingPlayer, out playerIndex);
        }

        //MENU RIGHT LARGE
        public static bool IsMenuRightLarge(InputState inputState, List<Buttons> buttonIgnoreList, List<Keys> keyIgnoreList,
                                    PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return CheckIfInputReceived(inputState, m_MenuRightLargeButtons, m_MenuRightLargeKeys, buttonIgnoreList, keyIgnoreList, 
                                        controllingPlayer, out playerIndex);
        }

        //MENU PAUSE
        public static bool IsPauseGame(InputState inputState, List<Buttons> buttonIgnoreList, List<Keys> keyIgnoreList,
                                   PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            return CheckIfInputReceived(inputState, m_MenuPauseButtons, m_MenuPauseKeys, buttonIgnoreList, keyIgnoreList, 
                                        controllingPlayer, out playerIndex);
        }
    }
}
