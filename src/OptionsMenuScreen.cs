using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;

namespace Plank
{
    /// <summary>
    /// The pop up screen for options
    /// </summary>
    internal class OptionsMenuScreen : MenuScreen
    {

        /// <summary>
        /// Constants for the number of seconds per change in the automatic slide transition
        /// </summary>
        const float fSecondsPerSlideChange = 0.1f;
        /// <summary>
        /// Scene duration steps by 0.1 seconds and stays between 0.1 and 10.
        /// </summary>
        const float fSecondsPerSlideMin = 0.1f;
        const float fSecondsPerSlideMax = 10.0f;

        /// <summary>
        /// some declarations
        /// </summary>
        private MenuEntry meAutoAdvance;
        private MenuEntry meSecondsPerSlide;
        private MenuEntry meAudio;
        private MenuEntry meBGM;        // open the background music list popup

        /// <summary>
        /// Working copy edited by the menu; m_OldOptions keeps the values from opening so discard
        /// can restore them.
        /// </summary>
        OPTIONS m_Options;      // current options
        OPTIONS m_OldOptions;   // options at time of open

        /// <summary>
        /// this allow our parent to get updates from us
        /// </summary>
        event EventHandler<OPTIONS> m_EventHandler;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="options">Here are the initial options</param>
        /// <param name="p_EventHandler">Called with the new options when they change or this screen goes away</param>
        public OptionsMenuScreen(OPTIONS options, EventHandler<OPTIONS> p_EventHandler) 
            : base("Options", GLOBALSETTINGS.fDefaultMenuTitleHeight, GLOBALSETTINGS.fOptionsMenuEntryHeight, eAlignHoriz.Left, MenuVerticalAlignment.Center, null)
        {
            m_EventHandler = p_EventHandler;
            // Both are copies, so edits here never touch the caller's object until it is passed
            // back through the handler.
            m_Options = new OPTIONS(options);
            m_OldOptions = new OPTIONS(options);

            // Toggle and inc/dec entries get no title here because SetMenuEntryText fills in their
            // text.
            meAutoAdvance = CreateMenuEntryToggle(   null, "Move automatically through scenes", meAutoAdvanceSelected);

            meSecondsPerSlide = CreateMenuEntryIncDec( null, "Number of seconds to show each scene", meSecondsPerSlideSmallIncrease, meSecondsPerSlideSmallDecrease);
            
            meAudio = CreateMenuEntryToggle(null, "Enable or disable sound effects", meAudioSelected);
            
            meBGM = CreateMenuEntryIncDec(null, "Choose musical accompaniment", meBGMSmallIncrease, meBGMSmallDecrease);

            CreateMenuEntry("Reset To Defaults", "Reset settings to the defaults", meResetToDefaultsSelected);

            CreateMenuEntry("Keep Settings And Exit", "Keep settings and return to Avatar Planking", meBackAndSaveSelected);

            CreateMenuEntry("Discard Settings And Exit", "Return to Avatar Planking without keeping settings", meBackNoSaveSelected);

            SetMUB(SharedMUBs.MUBSlideshowLeft);
            SetMenuEntryText();

            // this is a popup
            IsPopup = true;
        }

        /// <summary>
        /// Fill in the contents of the menu entries
        /// </summary>
        void SetMenuEntryText()
        {
            meAutoAdvance.Text = "Auto Advance: <" + (m_Options.bAutoAdvance ? "Yes" : "No") + ">";
            meSecondsPerSlide.Text = "Scene Duration: <" + m_Options.fSecondsPerSlide.ToString("F02") + ">";
            meAudio.Text = "Sound Effects: <" + (m_Options.bAudio ? "On" : "Off") + ">";
            meBGM.Text = "Music: <" + m_Options.BGM.ToString() + ">";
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
                // Back reports the edited options, same as keep-and-exit; the base class then
                // handles the exit itself.
                m_EventHandler(null, m_Options);
            }

            base.HandleInputSummary(InputSummary);
        }

        /// <summary>
        /// Event handler for when the Auto Advance toggle is changed.
        /// </summary>
        void meAutoAdvanceSelected(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            Plank.GLOBALOBJECTS.Sounds.PlayOnce("MenuMove");
            m_Options.bAutoAdvance = !m_Options.bAutoAdvance;
            SetMenuEntryText();
        }

        void meSecondsPerSlideSmallIncrease(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            Plank.GLOBALOBJECTS.Sounds.PlayOnce("MenuMove");
            // The last argument of UpdateFloat is false in both directions, so at 10.0 an increase
            // stays within the 10.0 limit.
            HELPMATH.UpdateFloat(ref m_Options.fSecondsPerSlide, fSecondsPerSlideChange, fSecondsPerSlideMin, fSecondsPerSlideMax, false);
            SetMenuEntryText();
        }

        void meSecondsPerSlideSmallDecrease(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            Plank.GLOBALOBJECTS.Sounds.PlayOnce("MenuMove");
            HELPMATH.UpdateFloat(ref m_Options.fSecondsPerSlide, -fSecondsPerSlideChange, fSecondsPerSlideMin, fSecondsPerSlideMax, false);
            SetMenuEntryText();
        }

        /// <summary>
        /// Event handler for when audio.
        /// </summary>
        void meAudioSelected(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            Plank.GLOBALOBJECTS.Sounds.PlayOnce("MenuMove");
            m_Options.bAudio = !m_Options.bAudio;
            SetMenuEntryText();

            // Send audio change immediately, so we hear it change right away.
            m_EventHandler(sender, m_Options);
        }

        /// <summary>
        /// Event handler for when background music is changed
        /// </summary>
        void meBGMSmallIncrease(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            Plank.GLOBALOBJECTS.Sounds.PlayOnce("MenuMove");

            // Wraps past the last value to off, so count must follow the last real choice.
            int iNext = (int)m_Options.BGM + 1;
            if (iNext == (int)(BackgroundMusic.MAX))
            {
                iNext = (int)BackgroundMusic.off;
            }
            m_Options.BGM = (BackgroundMusic)iNext;
            SetMenuEntryText();

            // Send music change immediately, so we hear it change right away.
            m_EventHandler(sender, m_Options);
        }

        void meBGMSmallDecrease(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            Plank.GLOBALOBJECTS.Sounds.PlayOnce("MenuMove");

            int iNext = (int)m_Options.BGM - 1;
            // Below off wraps to Classical, so Classical is taken to be the last value before
            // count.
            if ((iNext < (int)(BackgroundMusic.off)))
            {
                iNext = (int)BackgroundMusic.Classical;
            }
            m_Options.BGM = (BackgroundMusic)iNext;
            SetMenuEntryText();

            // Send music change immediately, so we hear it change right away.
            m_EventHandler(sender, m_Options);
        }

        /// <summary>
        /// Event handler for when the Back to Main Menu menu entry is selected.
        /// </summary>
        void meBackAndSaveSelected(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            // This exits the screen and calls the exit screen func passed into this class.
            m_EventHandler(sender, m_Options);
            // The handler is called before ExitScreen so the caller has the options before the
            // screen goes.
            ExitScreen();
        }


        /// <summary>
        /// Discard settings
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void meBackNoSaveSelected(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            // This exits the screen but sends the original options to the caller
            m_EventHandler(sender, m_OldOptions);
            // Discard sends the copy taken at open, undoing any audio or music already sent live.
            ExitScreen();
        }


        /// <summary>
        /// Event handler for when the Reset to Defaults is selected.
        /// </summary>
        void meResetToDefaultsSelected(object sender, MenuActionEventArgs<NO_TAG> e)
        {
            // Set the internal values
            m_Options.SetDefaults();
            // Send the changes to the caller
            m_EventHandler(sender, m_Options);
        }

        /// <summary>
        /// Load graphics content for the screen.
        /// </summary>
        public override void LoadContent(Microsoft.Xna.Framework.Content.ContentManager c)
        {
        }

        /// <summary>
        /// Unload graphics content for the screen.
        /// </summary>
        public override void UnloadContent()
        {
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

            // Rebuilt every frame so the entry text follows m_Options even after a change made
            // elsewhere.
            SetMenuEntryText();
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            base.Draw(spriteBatch);
        }
    }
}
