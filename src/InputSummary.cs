using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Plank
{
    /// <summary>
    /// Class for holding input state and actions obtained in one update pass
    /// </summary>
    public class InputSummary
    {
        public InputState InputState;               // cumulative state of all input devices
        /// <summary>
        /// Actions are kept in the order they were added, and one type may appear more than once.
        /// </summary>
        public List<InputAction> InputActions;      // list of distinct actions including who caused the action

        public InputSummary()
        {
            InputActions = new List<InputAction>();
        }

        /// <summary>
        /// Search for an action of the input list by type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool ContainsInputActionType(InputActionType type)
        {
            PlayerIndex pi;
            return ContainsInputActionType(type, out pi);
        }

        /// <summary>
        /// another version, which returns playerindex
        /// removed ref so no warnings on nullable hold caller
        /// </summary>
        /// <param name="type"></param>
        /// <param name="pi"></param>
        /// <returns></returns>
        public bool ContainsInputActionType(InputActionType type, out PlayerIndex pi)
        {
            foreach (InputAction ia in InputActions)
            {
                if (type == ia.InputActionType)
                {
                    // Only the first matching action counts, so its player wins when several
                    // players gave the same input.
                    pi = ia.PlayerIndex;
                    return true;
                }
            }
            // PlayerIndex.Four is filler on a miss; check the return value before using it.
            pi = PlayerIndex.Four;
            return false;
        }
    }
}
