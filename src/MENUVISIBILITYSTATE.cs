/*
 * Tracks whether a menu is visible, fading or invisible, and turns that into an alpha value.
 * Update adds elapsed seconds unless paused, converts them to milliseconds and compares them with
 * the delay and fade durations given to the constructor. Each state change resets the elapsed
 * time, so each duration is measured from the start of its own state. GetInfo reads the same clock
 * to produce the alpha.
 */
using Microsoft.Xna.Framework;


namespace Plank
{
    internal class MENUVISIBILITYSTATE
    {
        private MenuVisibilityState m_state;

        /// <summary>
        /// Both durations are in milliseconds and are compared with the elapsed seconds multiplied
        /// by 1000.
        /// </summary>
        private int m_iDelayBeforeFading;
        private int m_iFadeDuration;

        private bool m_bAutoFadeOut;
        public bool AutoFadeOut
        {
            get { return m_bAutoFadeOut; }
            set { m_bAutoFadeOut = value; }
        }
        private float m_fElapsedTime;

        private bool m_bPaused;

        public MENUVISIBILITYSTATE(int iDelayBeforeFading, int iFadeDuration)
        {
            m_iDelayBeforeFading = iDelayBeforeFading;
            m_iFadeDuration = iFadeDuration;
        }

        /// <summary>
        /// Only Visible restarts the clock. Invisible keeps the time already added, and Fading is
        /// ignored because fading begins only through Update.
        /// </summary>
        public void SetState(MenuVisibilityState p_state)
        {
            switch (p_state)
            {
                case MenuVisibilityState.Visible:
                    m_state = MenuVisibilityState.Visible;
                    m_fElapsedTime = 0.0f;
                    break;
                case MenuVisibilityState.Invisible:
                    m_state = MenuVisibilityState.Invisible;
                    break;
                case MenuVisibilityState.Fading:
                    break;
                default:
                    break;
            }
        }

        public void Pause()
        {
            m_bPaused = true;
        }

        public void Unpause()
        {
            m_bPaused = false;
        }

        public bool IsPaused
        {
            get { return m_bPaused; }
        }

        public MenuVisibility GetInfo()
        {
            MenuVisibility mvi = new MenuVisibility();
            int iElapsedTime = (int)(1000.0f * m_fElapsedTime);

            switch (m_state)
            {
                case MenuVisibilityState.Visible:
                    mvi.fMenuAlpha = 1.0f;
                    mvi.bVisible = true;
                    break;
                case MenuVisibilityState.Fading:
                    // Alpha falls linearly: with a 500 ms fade and 0.25 s elapsed, iElapsedTime is
                    // 250 and alpha is 1 - 250/500 = 0.5. The clamp keeps a late frame from giving
                    // a negative alpha before Update switches to Invisible.
                    mvi.fMenuAlpha = 1.0f - (float)iElapsedTime / (float)m_iFadeDuration;
                    mvi.fMenuAlpha = MathHelper.Clamp(mvi.fMenuAlpha, 0.0f, 1.0f);
                    mvi.bVisible = true;
                    break;
                case MenuVisibilityState.Invisible:
                    mvi.fMenuAlpha = 0.0f;
                    mvi.bVisible = false;
                    break;
                default:
                    break;
            }

            mvi.state = m_state;

            return mvi;
        }

        public MenuVisibilityState GetState()
        {
            return m_state;
        }

        public void Update(GameTime gameTime)
        {
            // Pausing freezes the clock, but the checks below still run, so a paused menu keeps
            // its state and alpha.
            if (!m_bPaused)
            {
                m_fElapsedTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
            }

            int iElapsedTime = (int)(1000.0f * m_fElapsedTime);

            switch (m_state)
            {
                case MenuVisibilityState.Visible:
                    // Without AutoFadeOut the menu stays Visible. Invisible has no exit here and
                    // needs SetState(Visible).
                    if (AutoFadeOut && iElapsedTime > m_iDelayBeforeFading)
                    {
                        m_state = MenuVisibilityState.Fading;
                        m_fElapsedTime = 0.0f;
                    }
                    break;

                case MenuVisibilityState.Fading:
                    if (iElapsedTime > m_iFadeDuration)
                    {
                        m_state = MenuVisibilityState.Invisible;
                        m_fElapsedTime = 0.0f;
                    }
                    break;
                case MenuVisibilityState.Invisible:
                    break;
                default:
                    break;
            }
        }
    }
}
