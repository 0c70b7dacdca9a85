using System;
using Microsoft.Xna.Framework;

namespace Plank
{
    /// <summary>
    /// Event arguments that name the player who raised the event.
    /// </summary>
    public class PlayerIndexEventArgs : EventArgs
    {
        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            PlayerIndex = playerIndex;
        }

        public PlayerIndex PlayerIndex { get; private set; }
    }
}
