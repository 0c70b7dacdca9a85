#region Using Statements

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
#endregion Using Statements

namespace Plank
{
    #region SlideShowChoices

    /// <summary>
    /// Lets the user choose the background music for the slide show
    /// and reports the chosen options back through the event handler.
    /// </summary>
    class SlideShowChoices : MenuScreen
    {
        #region Fields

        /// <summary>
        /// Menu entries are created in this order, so the selected entry index maps straight into
        /// this array.
        /// </summary>
        BackgroundMusic[] m_MenuOrder =
       {
            BackgroundMusic.Classical,
            BackgroundMusic.Happy,
            BackgroundMusic.off
      };


        OPTIONS m_Options;

        #endregion Fields

        #region Initialization


        public SlideShowChoices( OPTIONS options, EventHandler<OPTIONS> p_EventHandler )
            : base( "Choose Tunage", GLOBALSETTINGS.fDefaultMenuTitleHeight, GLOBALSETTINGS.fDefaultMenuEntryHeight, eAlignHoriz.Center, MenuVerticalAlignment.Center, null )
        {
            m_EventHandler = p_EventHandler;
            m_Options = options;

            // Each entry's label and help text are looked up by the enum value cast to int, so the
            // OPTIONS name tables must be indexed in the same order as BackgroundMusic.
            for ( int i = 0; i < m_MenuOrder.Length; i++ )
                CreateMenuEntry( OPTIONS.szBackgroundMusicNames[(int)m_MenuOrder[i]], OPTIONS.szBackgroundMusicHelpText[(int)m_MenuOrder[i]], meSelected );


            SetMUB( SharedMUBs.MUBSSOptionsCenter );

            AutoFadeOut = false;
        }

        void meSelected( Object sender, MenuActionEventArgs<NO_TAG> e )
        {
            // selectedEntry indexes m_MenuOrder, which holds exactly one value per menu entry
            // created in the constructor.
            m_Options.BGM = m_MenuOrder[selectedEntry];
            // bAudio ends up false only when the music is off.
            m_Options.bAudio = m_Options.BGM != BackgroundMusic.off;

            // Choosing any entry, including off, resets the slide timing to the default with music
            // and turns auto advance on.
            m_Options.fSecondsPerSlide = OPTIONS.DefaultSecondsPerSlideWithMusic;
            m_Options.bAutoAdvance = true;
            
            // The handler gets the same OPTIONS object that was passed in, with its fields changed
            // in place.
            m_EventHandler( null, m_Options );

            ExitScreen();
        }

        #endregion Initialization

        #region Handle Input

        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInputSummary( InputSummary InputSummary )
        {
            if ( InputSummary.ContainsInputActionType( InputActionType.Back ) )
            {
                // Back reports the options unchanged, before the base class handles the cancel.
                m_EventHandler( null, m_Options );
            }

            base.HandleInputSummary(InputSummary);
        }

        #endregion Handle Input

        #region Update and Draw

        /// <summary>
        /// Required override to do stuff
        /// </summary>
        public override void Update( GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen )
        {
            base.Update( gameTime, otherScreenHasFocus, coveredByOtherScreen );

        }

        /// <summary>
        /// Required override to specify exactly what to draw
        /// </summary>
        public override void Draw( SpriteBatch spriteBatch )
        {
            base.Draw( spriteBatch );
        }


        #endregion Update and Draw

        #region Events
        event EventHandler<OPTIONS> m_EventHandler;
        #endregion

    }

    #endregion SlideShowChoices
}
