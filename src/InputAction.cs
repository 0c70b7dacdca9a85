/*
 * Bundles one input event: its type, an optional payload object and the player who caused it, plus
 * a flag that code consuming the action can set once it has handled it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Plank
{
    public class InputAction
    {
        /// <summary>
        /// InputSummary matches actions on this field and reports the PlayerIndex of the first
        /// matching action in its list.
        /// </summary>
        public InputActionType InputActionType;
        public object InputActionObject;
        public PlayerIndex PlayerIndex;

        /// <summary>
        /// Starts false from both constructors; nothing in this class sets it.
        /// </summary>
        public bool bProcessedFlag;

        /// <summary>
        /// Debug-only check of the action object; performs no checks.
        /// </summary>
        /// <param name="type"></param>
        [System.Diagnostics.Conditional("DEBUG")]
        void VerifyNoObjectRequired(InputActionType type)
        {
        }


        /// <summary>
        /// primary ctor
        /// </summary>
        /// <param name="p_InputActionType"></param>
        /// <param name="p_InputActionObject"></param>
        public InputAction(InputActionType p_InputActionType, object p_InputActionObject, PlayerIndex p_iPlayerIndex)
        {
            this.InputActionType = p_InputActionType;
            this.InputActionObject = p_InputActionObject;
            this.PlayerIndex = p_iPlayerIndex;
        }

        /// <summary>
        /// For action types that carry no payload, so InputActionObject is left null.
        /// </summary>
        public InputAction(InputActionType type, PlayerIndex p_iPlayerIndex)
        {
            this.InputActionType = type;
            this.InputActionObject = null;
            this.PlayerIndex = p_iPlayerIndex;
        }
    }
}
