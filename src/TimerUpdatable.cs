using System;
using Microsoft.Xna.Framework;

namespace Plank
{
	/// <summary>
	/// Used to track how much time has elapsed in a level.
	/// </summary>
	public class TimerUpdatable
	{
		// ----------------------
		// Member data
		// ----------------------
		TimeSpan m_ts = new TimeSpan(0);
		/// <summary>
		/// The constructor calls Start, so a new timer runs straight away even though this field
		/// starts as paused.
		/// </summary>
		bool m_bPaused = true;

		// ----------------------
		// Constructors/destructors
		// ----------------------
		public TimerUpdatable()
		{
			Start();
		}

		// ----------------------
		// Public methods
		// ----------------------
		public void Start()
		{
			m_bPaused = false;
		}
		public void Pause()
		{
			m_bPaused = true;
		}
		public void Unpause()
		{
			m_bPaused = false;
		}

		public TimeSpan GetElapsed()
		{
			return m_ts;
		}
		public int GetElapsedMS()
		{
			// The cast to int overflows after about 24.8 days of elapsed time.
			return (int)GetElapsed().TotalMilliseconds;
		}

		public override string ToString()
		{
			return GetElapsed().ToString();
		}

		/// <summary>
		/// Time is added only when Update is called and the timer is not paused. Time during a
		/// pause is never added back.
		/// </summary>
		public void Update(GameTime gameTime)
		{
			if (!m_bPaused)
				m_ts += gameTime.ElapsedGameTime;

		}	// Update()
	}	// class TimerUpdatable
}	// namespace Plank
