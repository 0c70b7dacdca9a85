using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Plank
{
    /// <summary>
    /// State machine for FrameAdvance during debugging
    /// </summary>
    struct FRAMEADVANCEMODE
    {
        private bool m_bEnabled;////when true, pause game on next frame
        private FRAMEADVANCECOMMAND m_Command;

        public bool bEnabled { get { return m_bEnabled; } }
        public FRAMEADVANCECOMMAND Command { get { return m_Command; } }

        public FRAMEADVANCEMODE(bool p_bEnabled, FRAMEADVANCECOMMAND p_Command)
        {
            m_bEnabled = p_bEnabled;
            m_Command = p_Command;
        }

        /// <summary>
        /// Mutates in place, so it only takes effect on a stored variable or field, not on a copy
        /// returned by a property.
        /// </summary>
        public void Set(bool p_bEnabled, FRAMEADVANCECOMMAND p_Command)
        {
            m_bEnabled = p_bEnabled;
            m_Command = p_Command;
        }
    }
}
