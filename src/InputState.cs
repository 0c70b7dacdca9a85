/*
 * Polls keyboard, gamepad and touch input once per frame for up to MaxInputs players.
 * Edge-triggered queries compare each player's current state with the one kept from the previous
 * Update. Update must run each frame before any query: it shifts current states into the Last
 * arrays, polls new ones, refreshes pad capabilities on a connection change, recomputes the
 * held-direction flags and drains pending gestures. For D-pad and left-stick left and right, a
 * direction held past the delay also makes IsNewButtonPress return true whenever the shared update
 * counter is a multiple of the auto-repeat frequency, which gives menu-style auto-repeat.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
namespace Plank
{
    public class InputState
    {
        /// <summary>
        /// Sizes every per-player array at construction; the any-player query paths always check
        /// exactly players One to Four.
        /// </summary>
        public static int MaxInputs = 4;
        /// <summary>
        /// Defaults come from GLOBALSETTINGS when the type initializes, and each instance copies
        /// them into its own fields, so changing these statics later affects only instances created
        /// afterwards.
        /// </summary>
        public static double fDefaultMenuDelayLR = GLOBALSETTINGS.fDefaultMenuDelayLR;
        public static int iDefaultAutoRepeatFrequency = GLOBALSETTINGS.iDefaultAutoRepeatFrequency;
        public static float fDefaultDeadZone = GLOBALSETTINGS.fDeadZone;
        /// <summary>
        /// Milliseconds a direction must stay down before its held flag turns on; compared against
        /// TimeSpan.TotalMilliseconds.
        /// </summary>
        private double _fDelayLR = fDefaultMenuDelayLR;
        public double fDelayLR { get { return _fDelayLR; } set { _fDelayLR = value; } }
        /// <summary>
        /// Number of Update calls between auto-repeat presses; it must not be zero, because
        /// ProcessHeldButtons takes the update counter modulo this value.
        /// </summary>
        private int _iAutoRepeatFrequency = iDefaultAutoRepeatFrequency;
        public int iAutoRepeatFrequency { get { return _iAutoRepeatFrequency; } set { _iAutoRepeatFrequency = value; } }
        /// <summary>
        /// A thumbstick axis must go beyond this magnitude to count as a direction being down.
        /// </summary>
        private float _fDeadZone = fDefaultDeadZone;
        public float fDeadZone { get { return _fDeadZone; } set { _fDeadZone = value; } }
        public readonly KeyboardState[] CurrentKeyboardStates;
        public readonly GamePadState[] CurrentGamePadStates;
        public readonly KeyboardState[] LastKeyboardStates;
        public readonly GamePadState[] LastGamePadStates;
        public readonly GamePadCapabilities[] PadCaps;

        /// <summary>
        /// Per player, the last time each direction was seen up; held time is measured from here.
        /// </summary>
        private DateTime[] dtLastDPadLeftHeld;
        private DateTime[] dtLastDPadRightHeld;
        private DateTime[] dtLastLStickLeftHeld;
        private DateTime[] dtLastLStickRightHeld;
        /// <summary>
        /// Set once a direction has stayed down past the delay, and cleared on the first frame it
        /// is up.
        /// </summary>
        public bool[] bDPadLeftHeld;
        public bool[] bDPadRightHeld;
        public bool[] bLStickLeftHeld;
        public bool[] bLStickRightHeld;
        /// <summary>
        /// Counts Update calls and is shared by all players and directions; only its value modulo
        /// the auto-repeat frequency is used.
        /// </summary>
        private int iUpdateCounter;
        /// <summary>
        /// Holds only the gestures read during the latest Update.
        /// </summary>
        public readonly List<GestureSample> Gestures = new List<GestureSample>();
        public TouchCollection TouchState;

        public InputState()
        {
            CurrentKeyboardStates = new KeyboardState[MaxInputs];
            CurrentGamePadStates = new GamePadState[MaxInputs];
            LastKeyboardStates = new KeyboardState[MaxInputs];
            LastGamePadStates = new GamePadState[MaxInputs];
            bDPadLeftHeld = new bool[MaxInputs];
            bDPadRightHeld = new bool[MaxInputs];
            bLStickLeftHeld = new bool[MaxInputs];
            bLStickRightHeld = new bool[MaxInputs];
            dtLastDPadLeftHeld = new DateTime[MaxInputs];
            dtLastDPadRightHeld = new DateTime[MaxInputs];
            dtLastLStickLeftHeld = new DateTime[MaxInputs];
            dtLastLStickRightHeld = new DateTime[MaxInputs];

            PadCaps = new GamePadCapabilities[MaxInputs];
            for (int i = 0; i < MaxInputs; i++)
            {
                // Capabilities are queried once here, and again in Update only when a pad's
                // connection state changes.
                PadCaps[i] = GamePad.GetCapabilities((PlayerIndex)i);
            }

            for (int i = 0; i < MaxInputs; i++ )
            {
                // Starting the clocks at construction means a direction that is already down
                // counts as held from this moment.
                dtLastDPadLeftHeld[i] = dtLastDPadRightHeld[i] = DateTime.Now;
                dtLastLStickLeftHeld[i] = dtLastLStickRightHeld[i] = DateTime.Now;
            }
        }
        public void SetDelay(double d)
        {
            _fDelayLR = d;
        }
        public void SetAutoRepeatFrequency(int i)
        {
            _iAutoRepeatFrequency = i;
        }
        public void SetDeadZone(float f)
        {
            _fDeadZone = f;
        }
        /// <summary>
        /// Thumbstick directions are judged by the raw axis value against this instance's dead
        /// zone, not by GamePadState.IsButtonDown. For example, with a dead zone of 0.25, a
        /// left-stick X of -0.3 reports LeftThumbstickLeft down and -0.2 does not. Passing by ref
        /// lets array elements be read in place without copying the struct.
        /// </summary>
        public bool IsButtonDown(ref GamePadState GamePadState, Buttons buttons)
        {
            switch (buttons)
            {
                case Buttons.LeftThumbstickUp:
                    return (GamePadState.ThumbSticks.Left.Y > _fDeadZone);
                case Buttons.LeftThumbstickDown:
                    return (GamePadState.ThumbSticks.Left.Y < -_fDeadZone);
                case Buttons.LeftThumbstickRight:
                    return (GamePadState.ThumbSticks.Left.X > _fDeadZone);
                case Buttons.LeftThumbstickLeft:
                    return (GamePadState.ThumbSticks.Left.X < -_fDeadZone);
                case Buttons.RightThumbstickUp:
                    return (GamePadState.ThumbSticks.Right.Y > _fDeadZone);
                case Buttons.RightThumbstickDown:
                    return (GamePadState.ThumbSticks.Right.Y < -_fDeadZone);
                case Buttons.RightThumbstickRight:
                    return (GamePadState.ThumbSticks.Right.X > _fDeadZone);
                case Buttons.RightThumbstickLeft:
                    return (GamePadState.ThumbSticks.Right.X < -_fDeadZone);
            }
            return GamePadState.IsButtonDown(buttons);
        }
        public bool IsButtonUp(ref GamePadState GamePadState, Buttons buttons)
        {
            return !IsButtonDown(ref GamePadState, buttons);
        }
        /// <summary>
        /// iGamePad must lie between 0 and MaxInputs - 1.
        /// </summary>
        public bool IsButtonDown(int iGamePad, Buttons buttons)
        {
            return IsButtonDown(ref CurrentGamePadStates[iGamePad], buttons);
        }
        public bool IsButtonUp(int iGamePad, Buttons buttons)
        {
            return !IsButtonDown(iGamePad, buttons);
        }
        /// <summary>
        /// Uses the capabilities cached at construction or at the last connection change.
        /// </summary>
        public bool IsGuitar(int iGamePad)
        {
            return (PadCaps[iGamePad].GamePadType == GamePadType.Guitar ||
                PadCaps[iGamePad].GamePadType == GamePadType.AlternateGuitar);
        }
        /// <summary>
        /// Example: with a 500 ms delay, pressing D-pad left at time t keeps the flag false until
        /// the first update after t + 500 ms; from then on it stays true every frame until release.
        /// </summary>
        public void UpdateProcessHolds()
        {
            for (int i = 0; i < InputState.MaxInputs; i++)
            {
                if (IsButtonDown(i, Buttons.DPadLeft))
                {
                    TimeSpan dt = DateTime.Now - dtLastDPadLeftHeld[i];
                    if (dt.TotalMilliseconds > _fDelayLR)
                    {
                        bDPadLeftHeld[i] = true;
                    }
                }
                else
                {
                    // Resetting the timestamp on every up frame makes the delay count from the
                    // last frame the direction was up.
                    dtLastDPadLeftHeld[i] = DateTime.Now;
                    bDPadLeftHeld[i] = false;
                }

                if (IsButtonDown(i, Buttons.DPadRight))
                {
                    TimeSpan dt = DateTime.Now - dtLastDPadRightHeld[i];
                    if (dt.TotalMilliseconds > _fDelayLR)
                    {
                        bDPadRightHeld[i] = true;
                    }
                }
                else
                {
                    dtLastDPadRightHeld[i] = DateTime.Now;
                    bDPadRightHeld[i] = false;
                }

                if (IsButtonDown(i, Buttons.LeftThumbstickLeft))
                {
                    TimeSpan dt = DateTime.Now - dtLastLStickLeftHeld[i];
                    if (dt.TotalMilliseconds > _fDelayLR)
                    {
                        bLStickLeftHeld[i] = true;
                    }
                }
                else
                {
                    dtLastLStickLeftHeld[i] = DateTime.Now;
                    bLStickLeftHeld[i] = false;
                }

                if (IsButtonDown(i, Buttons.LeftThumbstickRight))
                {
                    TimeSpan dt = DateTime.Now - dtLastLStickRightHeld[i];
                    if (dt.TotalMilliseconds > _fDelayLR)
                    {
                        bLStickRightHeld[i] = true;
                    }
                }
                else
                {
                    dtLastLStickRightHeld[i] = DateTime.Now;
                    bLStickRightHeld[i] = false;
                }
            }
        }
        public void Update()
        {
            for (int i = 0; i < InputState.MaxInputs; i++)
            {
                // Current must be copied into Last before polling; otherwise both would hold the
                // same state and no press or release would register.
                LastKeyboardStates[i] = CurrentKeyboardStates[i];
                LastGamePadStates[i] = CurrentGamePadStates[i];
                CurrentKeyboardStates[i] = Keyboard.GetState((PlayerIndex)i);
                CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);
                if (CurrentGamePadStates[i].IsConnected != LastGamePadStates[i].IsConnected )
                {
                    PadCaps[i] = GamePad.GetCapabilities((PlayerIndex)i);
                }
            }

            // The held flags are derived from the freshly polled states, so this must follow the
            // polling loop.
            UpdateProcessHolds();

            TouchState = TouchPanel.GetState();

            // The loop drains the gesture queue so none carry over to the next frame.
            Gestures.Clear();
            while (TouchPanel.IsGestureAvailable)
            {
                Gestures.Add(TouchPanel.ReadGesture());
            }
            // Incremented after the held flags are updated, so queries made this frame see the new
            // count.
            iUpdateCounter++;
        }
        public bool IsNewKeyPress(Keys key, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            // A press counts only on the frame the key goes from up to down. With no controlling
            // player, players One to Four are tried in order and the first match wins; if none
            // match, playerIndex is left as Four from the last attempt.
            if (controllingPlayer.HasValue)
            {
                // Read input from the specified player.
                playerIndex = controllingPlayer.Value;

                int i = (int)playerIndex;

                if (CurrentKeyboardStates[i].IsKeyDown(key) && LastKeyboardStates[i].IsKeyUp(key))
                {
                    return true;
                }
                return false;
            }
            else
            {
                // Accept input from any player.
                return (IsNewKeyPress(key, PlayerIndex.One, out playerIndex) ||
                        IsNewKeyPress(key, PlayerIndex.Two, out playerIndex) ||
                        IsNewKeyPress(key, PlayerIndex.Three, out playerIndex) ||
                        IsNewKeyPress(key, PlayerIndex.Four, out playerIndex));
            }
        }
        public void EatButtonPress(PlayerIndex player, Buttons button)
        {
                // Copies the player's whole current pad state into Last, so until the next Update
                // no button on that pad counts as newly pressed or released. The held-direction
                // auto-repeat in ProcessHeldButtons is not affected.
                LastGamePadStates[(int)player] = CurrentGamePadStates[(int)player];
        }
        public bool IsNewButtonPress(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            if (controllingPlayer.HasValue)
            {
                // Read input from the specified player.
                playerIndex = controllingPlayer.Value;

                int i = (int)playerIndex;

                // Goes through ProcessHeldButtons, so held directions can also report a press.
                return ProcessHeldButtons(button, i);
            }
            else
            {
                // Accept input from any player.
                return (IsNewButtonPress(button, PlayerIndex.One, out playerIndex) ||
                        IsNewButtonPress(button, PlayerIndex.Two, out playerIndex) ||
                        IsNewButtonPress(button, PlayerIndex.Three, out playerIndex) ||
                        IsNewButtonPress(button, PlayerIndex.Four, out playerIndex));
            }
        }
        /// <summary>
        /// Defaults to any player and discards which player matched.
        /// </summary>
        public bool IsNewButtonPress(Buttons button, PlayerIndex? controllingPlayer = null)
        {
            PlayerIndex playerIndex;
            return IsNewButtonPress(button, controllingPlayer, out playerIndex);
        }
        public bool IsNewButtonRelease(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            if (controllingPlayer.HasValue)
            {
                // Read input from the specified player.
                playerIndex = controllingPlayer.Value;

                int i = (int)playerIndex;

                // A release is the opposite edge, up this frame and down in the previous one, with
                // thumbstick directions judged by the dead zone on both sides.
                return (IsButtonUp(ref CurrentGamePadStates[i], button) &&
                        IsButtonDown(ref LastGamePadStates[i], button));
            }
            else
            {
                // Accept input from any player.
                return (IsNewButtonRelease(button, PlayerIndex.One, out playerIndex) ||
                        IsNewButtonRelease(button, PlayerIndex.Two, out playerIndex) ||
                        IsNewButtonRelease(button, PlayerIndex.Three, out playerIndex) ||
                        IsNewButtonRelease(button, PlayerIndex.Four, out playerIndex));
            }
        }
        public bool IsNewButtonRelease(Buttons button, PlayerIndex? controllingPlayer)
        {
            PlayerIndex playerIndex;
            return IsNewButtonRelease(button, controllingPlayer, out playerIndex);
        }
        private bool ProcessHeldButtons(Buttons button, int iPlayerIndex)
        {
            // Example: with a frequency of 5 and D-pad left held past the delay, this returns true
            // on each Update whose counter is a multiple of 5. Because the counter is shared, the
            // first repeat can come up to four frames after the flag turns on.
            if (iUpdateCounter % _iAutoRepeatFrequency == 0)
            {
                if (button == Buttons.DPadLeft && bDPadLeftHeld[iPlayerIndex])
                    return true;
                if (button == Buttons.DPadRight && bDPadRightHeld[iPlayerIndex])
                    return true;
                if (button == Buttons.LeftThumbstickLeft && bLStickLeftHeld[iPlayerIndex])
                    return true;
                if (button == Buttons.LeftThumbstickRight && bLStickRightHeld[iPlayerIndex])
                    return true;
            }
            // Otherwise this is the plain edge test, which also covers every button other than the
            // four tracked directions.
            if (IsButtonDown(ref CurrentGamePadStates[iPlayerIndex], button) &&
                IsButtonUp(ref LastGamePadStates[iPlayerIndex], button))
                return true;
            return false;
        }
    }
}
