/*
 * Keeps a fixed-size list of recent text messages and draws them as one block that stays fully
 * visible for a set time, then fades out and is cleared. The add methods push messages into the
 * array and restart one shared timer, so any new message keeps the whole block on screen. Update
 * moves the state from Displaying to Fading to NonVisible by comparing that timer with the
 * duration and fade settings, and Draw derives the text alpha from the same timer. With
 * msgListType set to None, every member returns early and nothing is allocated.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Plank
{
    /// <summary>
    /// Settings for a message list, copied into the component at construction; the duration and
    /// fade are milliseconds, compared with the Timer's elapsed value.
    /// </summary>
    public struct MsgListSettings
    {
        public readonly int iMsgDurationMS;
        public readonly int iMsgFadeoutMS;
        public Vector2 vMsgStart;
        public float fMsgTextSpacing;
        public float fMsgTextHeight;
        public eAlignHoriz alignHoriz;
        public eAlignVert alignVert;
        public uint uiMsgLimit;
        public eFonts FontMsgComponent;
        public MsgListType msgListType;

        public MsgListSettings(int p_iMsgDurationMS, int p_iMsgFadeoutMS, Vector2 p_vMsgStart, float p_fMsgTextSpacing, float p_fMsgTextHeight, eAlignHoriz p_alignHoriz, eAlignVert p_alignVert, uint p_uiMsgLimit,
            eFonts p_FontMsgComponent, MsgListType p_MsgListType)
        {
            iMsgDurationMS = p_iMsgDurationMS;
            iMsgFadeoutMS = p_iMsgFadeoutMS;
            vMsgStart = p_vMsgStart;
            fMsgTextSpacing = p_fMsgTextSpacing;
            fMsgTextHeight = p_fMsgTextHeight;
            alignHoriz = p_alignHoriz;
            alignVert = p_alignVert;
            uiMsgLimit = p_uiMsgLimit;
            FontMsgComponent = p_FontMsgComponent;
            msgListType = p_MsgListType;

        }
    }

    public class MessageListComponent : DrawableGameComponent
    {
        enum ErrorComponentState
        {
            NonVisible,
            Displaying,
            Fading
        }

        readonly MsgListSettings m_Settings;

        /// <summary>
        /// Holds up to uiMsgLimit messages, with the newest in the last slot; null marks an empty
        /// slot.
        /// </summary>
        string[] m_szDebugMessages;

        SpriteBatch spriteBatch;

        /// <summary>
        /// Stays false until Initialize creates the array, so messages added earlier are dropped
        /// instead of indexing a null array.
        /// </summary>
        bool m_bInitialized;

        ErrorComponentState m_State;
        
        Timer m_TimerSinceLastUpdated = new Timer();

        public MessageListComponent(Game game, MsgListSettings settings)
            : base(game)
        {
            m_Settings = settings;
            if (m_Settings.msgListType == MsgListType.None)
                return;

            m_bInitialized = false;
            m_TimerSinceLastUpdated.Start();
        }

        public override void Initialize()
        {
            if (m_Settings.msgListType == MsgListType.None)
                return;

            base.Initialize();

            m_szDebugMessages = new string[m_Settings.uiMsgLimit];

            //initialize all messsages to null
            for (int i = 0; i < m_szDebugMessages.Length; i++)
            {
                m_szDebugMessages[i] = null;
            }

            spriteBatch = new SpriteBatch(GraphicsDevice);
            m_bInitialized = true;
        }


        public override void Update(GameTime gameTime)
        {
            if (m_Settings.msgListType == MsgListType.None)
                return;

            switch (m_State)
            {
                case ErrorComponentState.NonVisible:
                    return;


                case ErrorComponentState.Displaying:
                    // Example: with a 3000 ms duration and a 1000 ms fade, the block is solid
                    // until 3000 ms after the last message, fades until 4000 ms, then clears.
                    if (m_TimerSinceLastUpdated.GetElapsedMS() > m_Settings.iMsgDurationMS)
                    {
                        m_State = ErrorComponentState.Fading;
                        
                    }
                    break;

                case ErrorComponentState.Fading:
                    if (m_TimerSinceLastUpdated.GetElapsedMS() > m_Settings.iMsgDurationMS
                                                                + m_Settings.iMsgFadeoutMS)
                    {
                        m_State = ErrorComponentState.NonVisible;
                        // Clearing the slots makes the next message start a fresh block instead of
                        // bringing back the faded lines.
                        for (int i = 0; i < m_szDebugMessages.Length; i++)
                        {
                            m_szDebugMessages[i] = null;
                        }
                    }


                    break;
            }
            base.Update(gameTime);
        }



        public override void Draw(GameTime gameTime)
        {
            if (m_Settings.msgListType == MsgListType.None)
                return;

            Color c;
            switch (m_State)
            {
                case ErrorComponentState.NonVisible:
                    return;

                case ErrorComponentState.Displaying:
                    c = Color.White;
                    break;
                case ErrorComponentState.Fading:
                    //fading
                    c = Color.White;
                    // Example: 3500 ms elapsed with the settings above gives 500 ms into the fade,
                    // a factor of 0.5 and alpha 127; the clamp stops frames drawn past the fade
                    // end from going negative.
                    float fElapsedMS = m_TimerSinceLastUpdated.GetElapsedMS() - m_Settings.iMsgDurationMS;
                    float fFactor = 1.0f - (fElapsedMS / m_Settings.iMsgFadeoutMS);
                    fFactor = MathHelper.Clamp(fFactor, 0.0f, 1.0f);
                    c.A = (byte)(255.0f * fFactor);
                    break;
                default:
                    return;
            }
            Vector2 vCurrMsgDrawPos = m_Settings.vMsgStart;
            for (int iMsgIndex = 0; iMsgIndex < m_szDebugMessages.Length; iMsgIndex++)
            {

                // Empty slots are skipped without advancing the position, so a partly filled list
                // still starts at vMsgStart with no gaps, oldest line first.
                if (m_szDebugMessages[iMsgIndex] != null)
                {
                    SharedFonts.DrawString(spriteBatch, m_Settings.FontMsgComponent,
                    m_szDebugMessages[iMsgIndex], vCurrMsgDrawPos, c, m_Settings.fMsgTextHeight, m_Settings.alignHoriz, m_Settings.alignVert);
                    vCurrMsgDrawPos.Y += m_Settings.fMsgTextSpacing + m_Settings.fMsgTextHeight;
                }

            }
        }


        public void AddDebugMessage(string szMessage)
        {
            if (m_Settings.msgListType == MsgListType.None)
                return;

            if (!m_bInitialized)
                return;

            // Shifts every message one slot toward the front and discards slot 0, so a uiMsgLimit
            // of 3 keeps only the last three messages; the array needs at least one slot for the
            // write below.
            for(int i = 0; i < m_szDebugMessages.Length-1; i++)
            {
                m_szDebugMessages[i] = m_szDebugMessages[i + 1];
            }

            m_szDebugMessages[m_szDebugMessages.Length-1] = szMessage;

            // Restarting the timer here resets the display and fade for the whole list, not just
            // for this message.
            m_TimerSinceLastUpdated.Start();
            m_State = ErrorComponentState.Displaying;
        }

        public void AddDebugMessages(string[] szMessages)
        {
            if (m_Settings.msgListType == MsgListType.None)
                return;

            // Each call restarts the timer, so the block's timing counts from the last message in
            // the array.
            foreach (var szMessage in szMessages)
            {
                AddDebugMessage(szMessage);
            }
        }


        public void AddWarningScreen(string szMessage)
        {
            if (m_Settings.msgListType == MsgListType.None)
                return;

            AddDebugMessage(szMessage);
        }


   
    }
}
