/*
 * Tracks the elapsed time of a timed transition against a duration in milliseconds. Update adds
 * each frame's elapsed game time, and the read-only properties derive progress and remaining time
 * from that total.
 */
using System;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework;

namespace Plank
{
	public class MoveBase
	{
        //objects
        private int m_DurationMS;
        private TimeSpan m_ts;
        bool m_bIsInitiated;
        /// <summary>
        /// Leaves the duration at 0 for subclasses that set it later through Initiate.
        /// </summary>
        protected MoveBase()
        {
            m_DurationMS = 0;
            m_ts = new TimeSpan(0);
            m_bIsInitiated = false;
        }
		public MoveBase(int iDurationMS) 
		{
			m_DurationMS = iDurationMS;
			m_ts = new TimeSpan(0);
			m_bIsInitiated = true;
		}
        protected void Initiate(int iDurationMS)
        {
            m_DurationMS = iDurationMS;
            m_bIsInitiated = true;
        }


        /// <summary>
        /// Fraction of the duration elapsed, clamped to 0..1: 250 ms into a 1000 ms move gives
        /// 0.25.
        /// </summary>
        public float LerpValue { get { return MathHelper.Clamp((float)m_ts.TotalMilliseconds / m_DurationMS, 0, 1); } }
        /// <summary>
        /// The test is strictly greater, so at exactly the duration the move still reports that it
        /// is not done.
        /// </summary>
        public bool IsDone { get { return (m_ts.TotalMilliseconds > m_DurationMS); } }
        public int TimePassedMS { get { return (int)m_ts.TotalMilliseconds; } }
        public int TimeRemainingMS
        {
            get
            {
                if (IsDone)
                {
                    return 0;
                }
                else
                {
                    return m_DurationMS - (int)m_ts.TotalMilliseconds;
                }
            }
        }
        public void Update(GameTime gameTime)
        {
            m_ts += gameTime.ElapsedGameTime;
        }
	}
}
