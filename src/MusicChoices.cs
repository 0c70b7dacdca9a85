using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;

namespace Plank
{
    /// <summary>
    /// The pop up screen for choosing music
    /// </summary>
    internal class MusicChoices : MenuScreen
    {
        event EventHandler<MenuActionEventArgs<NO_TAG>> m_EventHandler;   // storage from the constructor
        BackgroundMusic m_currentBGMusic;       // the current background music
        /// <summary>
        /// Menu position maps to a BackgroundMusic value through this array, so the displayed order
        /// can differ from the enum order.
        /// </summary>
        BackgroundMusic[] m_MenuOrder =         // here is the order the choices show up in the menu
        {
            BackgroundMusic.Classical,
            BackgroundMusic.Happy,
            BackgroundMusic.off
        };

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="p_currentBGMusic">The current background music, or Off</param>
        /// <param name="p_EventHandler">Handles music being chosen </param>
        public MusicChoices(BackgroundMusic p_currentBGMusic, EventHandler<MenuActionEventArgs<NO_TAG>> p_EventHandler)
            : base("Choose Tunage", GLOBALSETTINGS.fDefaultMenuTitleHeight, GLOBALSETTINGS.fDefaultMenuEntryHeight, eAlignHoriz.Center, MenuVerticalAlignment.Center, null)
        {
            m_EventHandler = p_EventHandler;
            m_currentBGMusic = p_currentBGMusic;

            for (int i = 0; i < m_MenuOrder.Length; i++)
            {
                // Names and help text come from the OPTIONS tables indexed by the enum value, so
                // those tables must stay in the same order as BackgroundMusic.
                CreateMenuEntry(
                    OPTIONS.szBackgroundMusicNames[(int)m_MenuOrder[i]],
                    OPTIONS.szBackgroundMusicHelpText[(int)m_MenuOrder[i]],
                    meSelected);
            }

            SetMUB(SharedMUBs.MUBSSOptionsCenter);
            AutoFadeOut = false;
            // this is a popup
            IsPopup = true;
        }

        /// <summary>
        /// An option was selected, close without input but pass the output eventargs
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void meSelected(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            // The menu index is turned back into the enum value before reporting, and the handler
            // gets a null sender.
            m_EventHandler(null, new MenuActionEventArgs<NO_TAG>((int)m_MenuOrder[e.MenuSelection], e.PlayerIndex));
            ExitScreen();

        }

        /// <summary>
        /// user hit back, so just exit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void HandleInputSummary(InputSummary InputSummary)
        {
            if (InputSummary.ContainsInputActionType(InputActionType.Back))
            {
                // Back reports null args so the receiver can tell cancel from a choice; the base
                // class then handles the back action itself.
                m_EventHandler(null, null);
            }

            base.HandleInputSummary(InputSummary);
        }

        /// <summary>
        /// update
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="otherScreenHasFocus"></param>
        /// <param name="coveredByOtherScreen"></param>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            // Dims whatever lies behind this popup to two thirds of the transition alpha.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            base.Draw(spriteBatch);
        }

    }

}
