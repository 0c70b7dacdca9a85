using Microsoft.Xna.Framework;

namespace Plank
{
    /// <summary>
    /// Simulates an eye blink.
    /// But doesn't depend on how long each Update took or anything.
    /// Just applies it in virtual time, very precisely, forcing eyes closed for iBlinkDurationMS,
    /// then eyes open for some amount of time between iMinTimeBetweenBlinks and iMaxTimeBetweenBlinks
    /// </summary>
    public class BlinkState
    {
        /// <summary>
        /// True while the eyes are forced closed.
        /// </summary>
        public bool Blinking { get { return m_bEyesOpen == false; } }

        public BlinkState(int iBlinkDurationMS, int iMinTimeBetweenBlinks, int iMaxTimeBetweenBlinks)
        {
            m_iBlinkDurationMS = iBlinkDurationMS;
            m_iMinTimeBetweenBlinks = iMinTimeBetweenBlinks;
            m_iMaxTimeBetweenBlinks = iMaxTimeBetweenBlinks;
            InitiateNewEyesOpenPeriod();
        }

        /// <summary>
        /// Timing uses whole milliseconds; the fractional part of each frame is dropped. The phase
        /// flips once the countdown goes below zero, and the overshoot is not carried into the next
        /// period.
        /// </summary>
        public void Update(GameTime gt)
        {
            m_iCurrentDuration -= (int)gt.ElapsedGameTime.TotalMilliseconds;
            if (m_iCurrentDuration < 0)
            {
                if (m_bEyesOpen == true)
                    InitiateNewBlinkingPeriod();
                else
                    InitiateNewEyesOpenPeriod();
            }
        }

        private void InitiateNewEyesOpenPeriod()
        {
            m_bEyesOpen = true;
            // Random.Next excludes the upper bound, so the gap runs from the minimum up to one
            // less than the maximum. The maximum must not be below the minimum, or Next throws.
            m_iCurrentDuration = HELPMATH.m_Random.Next(m_iMinTimeBetweenBlinks, m_iMaxTimeBetweenBlinks);
        }

        private void InitiateNewBlinkingPeriod()
        {
            m_bEyesOpen = false;
            m_iCurrentDuration = m_iBlinkDurationMS;
        }

        private readonly int m_iBlinkDurationMS;
        private readonly int m_iMinTimeBetweenBlinks;
        private readonly int m_iMaxTimeBetweenBlinks;

        private int m_iCurrentDuration;
        private bool m_bEyesOpen = true;

    }
}
