/*
 * Runs a timed sequence of states of any type T: main states played in order after Start(), and
 * optional exit states played after Exit(). Each state's length is tracked by a new MoveBase
 * timer. Start, Exit, ReturnToInitialState and every Update push a StateInfo snapshot to the
 * callback given to the constructor. The snapshot holds current and last state, time left, lerp,
 * and started, finished and changed flags. Callers add states, call Start(), then Update each
 * frame. After the last exit state the machine either resets to the initial state or stays
 * finished.
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using System;

namespace Plank
{
    public class HelpState<T>
    {
        /// <summary>
        /// Update dispatches on this phase. NotStarted follows construction or a reset. MainState
        /// lasts from Start until Exit, and stays on the last main state once the list runs out.
        /// ExitState covers the exit list. CompletelyFinished follows the exit list when no reset
        /// is wanted.
        /// </summary>
        private enum InternalState
        {
            NotStarted,
            MainState,
            ExitState,
            CompletelyFinished
        }

        private List<StateAndDuration<T>> m_MainStates;
        private List<StateAndDuration<T>> m_ExitStates;

        private InternalState m_InternalState;
        /// <summary>
        /// Timer for the state at m_iStateIndex. A new one is created whenever a state begins; it
        /// is null until Start or Exit first creates one.
        /// </summary>
        private MoveBase m_Timer;
        /// <summary>
        /// Indexes m_MainStates or m_ExitStates, depending on m_InternalState.
        /// </summary>
        private int m_iStateIndex;
        /// <summary>
        /// StateInfo has to be a struct, because its fields are written without it ever being
        /// constructed. Each callback therefore receives a copy of the snapshot as it stood at that
        /// moment.
        /// </summary>
        private StateInfo<T> m_StateManagerInfo;
        /// <summary>
        /// True: finishing the exit states resets to m_InitialState in NotStarted. False: the
        /// machine ends in CompletelyFinished.
        /// </summary>
        private readonly bool m_bReturnToInitialStateAfterEnd;
        private readonly T m_InitialState;
        private readonly Action<StateInfo<T>> m_StateManagerInfoUpdated;

        public HelpState(T InitialState, bool bReturnToInitialStateAfterEnd, Action<StateInfo<T>> StateManagerInfoUpdatedDelegate)
        {
            m_MainStates = new List<StateAndDuration<T>>();
            m_ExitStates = new List<StateAndDuration<T>>();
            m_InitialState = InitialState;
            m_bReturnToInitialStateAfterEnd = bReturnToInitialStateAfterEnd;
            m_StateManagerInfoUpdated = StateManagerInfoUpdatedDelegate;
            SetInitialState(true);
        }

        /// <summary>
        /// Resets the snapshot to the initial state with zero time left and zero lerp. From the
        /// constructor there is no earlier state, so lastState equals currentState and no change is
        /// flagged. A later reset flags bStateChanged so the listener sees the jump back.
        /// </summary>
        private void SetInitialState(bool bCalledFromConstructor)
        {
            m_StateManagerInfo.bHasStarted = false;
            m_StateManagerInfo.bHasFinished = false;
            m_StateManagerInfo.currentState = m_InitialState;
            m_StateManagerInfo.fStateLerp = 0.0f;
            m_StateManagerInfo.iCurrentStateTimeLeft = 0;
            if (bCalledFromConstructor)
            {
                m_StateManagerInfo.bStateChanged = false;
                m_StateManagerInfo.lastState = m_StateManagerInfo.currentState;
            }
            else
                m_StateManagerInfo.bStateChanged = true;
            m_InternalState = InternalState.NotStarted;
            m_iStateIndex = 0;
        }

        private void SetExitState()
        {
            m_InternalState = InternalState.ExitState;
            m_iStateIndex = 0;
            // Index 0 is read without a check, so at least one exit state is required; Exit()
            // tests the count before calling this.
            m_Timer = new MoveBase(m_ExitStates[0].iDuration);
            m_StateManagerInfo.currentState = m_ExitStates[m_iStateIndex].state;
            m_StateManagerInfo.iCurrentStateTimeLeft = m_Timer.TimeRemainingMS;
            m_StateManagerInfo.fStateLerp = m_Timer.LerpValue;
            m_StateManagerInfo.bStateChanged = true;
        }
        private void SetCompletelyFinishedState()
        {
            m_InternalState = InternalState.CompletelyFinished;
            // lastState was set to the final exit state at the top of
            // UpdateExternalStateExitState. The machine therefore rests on that state, reporting
            // the expired timer's time left and lerp.
            m_StateManagerInfo.currentState = m_StateManagerInfo.lastState;
            m_StateManagerInfo.bHasFinished = true;
            m_StateManagerInfo.bStateChanged = true;
            m_StateManagerInfo.iCurrentStateTimeLeft = m_Timer.TimeRemainingMS; // say last state time left
            m_StateManagerInfo.fStateLerp = m_Timer.LerpValue;
        }

        /// <summary>
        /// States play in the order added, and a repeated state simply plays again.
        /// </summary>
        public void AddMainState(T state, int iDuration)
        {
            StateAndDuration<T> sad;
            sad.state = state;
            sad.iDuration = iDuration;
            m_MainStates.Add(sad);

        }
        public void AddExitState(T state, int iDuration)
        {
            StateAndDuration<T> sad;
            sad.state = state;
            sad.iDuration = iDuration;
            m_ExitStates.Add(sad);

        }

        /// this will never quit to Exit States.  Exit() does that.
        public void Start()
        {
            m_iStateIndex = 0;

            // Index 0 is read unchecked, so at least one main state must have been added. From
            // NotStarted, lastState is set to the first main state itself. From any other phase,
            // including mid-exit, it records the state being left; play then restarts at main
            // state 0.
            if (m_InternalState == InternalState.NotStarted)
            {
                m_StateManagerInfo.lastState = m_MainStates[m_iStateIndex].state;
                WriteLine(2, "Start() has been called, and this hasn't been started before.  Setting last external state to the same as current state: [" + m_StateManagerInfo.lastState + "]");
            }
            else
            {
                m_StateManagerInfo.lastState = m_StateManagerInfo.currentState;
                WriteLine(2, "Start() has been called, while the statemanager was in action.  Setting last external state to [" + m_StateManagerInfo.lastState + "]");
            }

            m_InternalState = InternalState.MainState;
            m_Timer = new MoveBase(m_MainStates[m_iStateIndex].iDuration);
            m_StateManagerInfo.currentState = m_MainStates[m_iStateIndex].state;
            m_StateManagerInfo.bStateChanged = true;
            m_StateManagerInfo.iCurrentStateTimeLeft = m_Timer.TimeRemainingMS;
            m_StateManagerInfo.fStateLerp = m_Timer.LerpValue;

            m_StateManagerInfoUpdated(m_StateManagerInfo);
        }

        /// this will quit to the internal Exit state, if there is one.
        /// if you want to get back to the main states from there, call Start() again.
        public void Exit()
        {
            // Only MainState can exit. In any other phase this logs and returns, and no callback
            // fires.
            if (m_InternalState != InternalState.MainState)
            {
                WriteLine(1, "Exit() was called.  However, because the internal state was [" + m_InternalState + "] we didn't do anything.");
            }
            else
            {

                // With no exit states the phase stays MainState, but the callback still fires with
                // the snapshot as it was.
                if (m_ExitStates.Count != 0)
                {
                    m_StateManagerInfo.lastState = m_MainStates[m_iStateIndex].state;
                    SetExitState();
                    WriteLine(2, "Exit() was called.  Setting internal state to [ExitState], and external state to [" + m_StateManagerInfo.currentState + "]");
                }
                m_StateManagerInfoUpdated(m_StateManagerInfo);
            }
        }

        /// <summary>
        /// Works in any phase and always reports a change back to the initial state, even if the
        /// machine was already there.
        /// </summary>
        public void ReturnToInitialState()
        {

            SetInitialState(false);
            m_StateManagerInfoUpdated(m_StateManagerInfo);
        }

        private void UpdateExternalStateNotStarted()
        {
            m_StateManagerInfo.bStateChanged = false;
        }

        private void UpdateExternalStateMainState(GameTime gameTime)
        {

            m_StateManagerInfo.bHasStarted = true;
            // lastState takes the state held before any advance below, so after a transition
            // lastState and currentState hold the old and new states.
            m_StateManagerInfo.lastState = m_MainStates[m_iStateIndex].state;
            m_StateManagerInfo.bStateChanged = false;
            m_StateManagerInfo.bHasFinished = false;

            if (m_Timer != null)
                m_Timer.Update(gameTime);

            // Start creates the timer before this phase is entered, so it is set by the time
            // IsDone is read.
            if (m_Timer.IsDone)
            {
                m_StateManagerInfo.bStateChanged = true;
                m_iStateIndex += 1;
                // Past the end of the main list, the index steps back and the change flag is
                // cleared, so the machine stays on the final main state with its finished timer.
                // Example with two main states: when the second timer is done the index goes from
                // 1 to 2, equals Count, and returns to 1.
                if (m_iStateIndex == m_MainStates.Count)
                {
                    // We're done!
                    m_StateManagerInfo.bStateChanged = false;
                    m_iStateIndex -= 1;
                    m_StateManagerInfo.iCurrentStateTimeLeft = m_Timer.TimeRemainingMS;
                    m_StateManagerInfo.fStateLerp = m_Timer.LerpValue;
                    m_StateManagerInfo.currentState = m_MainStates[m_iStateIndex].state;
                }
                else
                {
                    m_StateManagerInfo.currentState = m_MainStates[m_iStateIndex].state;
                    m_Timer = new MoveBase(m_MainStates[m_iStateIndex].iDuration);
                    m_StateManagerInfo.iCurrentStateTimeLeft = m_Timer.TimeRemainingMS;
                    m_StateManagerInfo.fStateLerp = m_Timer.LerpValue;
                    WriteLine(2, "UpdateExternalStateMainState: Timer is done, moving along to next Main State, from [" + m_StateManagerInfo.lastState + "] to [" + m_StateManagerInfo.currentState + "]");
                }
            }
            else
            {
                m_StateManagerInfo.currentState = m_MainStates[m_iStateIndex].state;
                m_StateManagerInfo.iCurrentStateTimeLeft = m_Timer.TimeRemainingMS;
                m_StateManagerInfo.fStateLerp = m_Timer.LerpValue;
                m_StateManagerInfo.bStateChanged = false;

                // no need for state change - we're only changing time left.
            }
        }

        private void UpdateExternalStateExitState(GameTime gameTime)
        {

            m_StateManagerInfo.bHasStarted = true;
            m_StateManagerInfo.lastState = m_ExitStates[m_iStateIndex].state;
            m_StateManagerInfo.bStateChanged = false;
            m_StateManagerInfo.bHasFinished = false;

            if (m_Timer != null)
                m_Timer.Update(gameTime);

            if (m_Timer.IsDone)
            {
                m_StateManagerInfo.bStateChanged = true;
                m_iStateIndex += 1;
                // After the last exit state, either wrap back to the initial state or finish,
                // depending on m_bReturnToInitialStateAfterEnd.
                if (m_iStateIndex == m_ExitStates.Count)
                {
                    if (m_bReturnToInitialStateAfterEnd)
                    {
                        WriteLine(2, "UpdateExternalStateExitState: Timer is done, since 'wrapping' is on, setting internal state to [NotStarted], external to initial state: [" + m_InitialState + "]");
                        SetInitialState(false);
                    }
                    else
                    {
                        WriteLine(2, "UpdateExternalStateExitState: Timer is done, setting internal state to [CompletelyFinished], external to: [" + m_StateManagerInfo.lastState + "]");
                        SetCompletelyFinishedState();
                    }
                }
                else
                {
                    m_Timer = new MoveBase(m_ExitStates[m_iStateIndex].iDuration);
                    m_StateManagerInfo.currentState = m_ExitStates[m_iStateIndex].state;
                    m_StateManagerInfo.iCurrentStateTimeLeft = m_Timer.TimeRemainingMS;
                    m_StateManagerInfo.fStateLerp = m_Timer.LerpValue;
                    WriteLine(2, "UpdateExternalStateExitState: Timer is done, moving along to next Exit State, from [" + m_StateManagerInfo.lastState + "] to [" + m_StateManagerInfo.currentState + "]");
                }
            }
            else
            {
                m_StateManagerInfo.bStateChanged = false;
                m_StateManagerInfo.currentState = m_ExitStates[m_iStateIndex].state;
                m_StateManagerInfo.iCurrentStateTimeLeft = m_Timer.TimeRemainingMS;
                m_StateManagerInfo.fStateLerp = m_Timer.LerpValue;
            }
        }

        /// <summary>
        /// The callback fires after each Update in every phase, including NotStarted and
        /// CompletelyFinished, not only when the state changes.
        /// </summary>
        public void Update(GameTime gameTime)
        {

            switch (m_InternalState)
            {
                case InternalState.NotStarted:
                    UpdateExternalStateNotStarted();
                    break;
                case InternalState.MainState:
                    UpdateExternalStateMainState(gameTime);
                    break;
                case InternalState.ExitState:
                    UpdateExternalStateExitState(gameTime);
                    break;
                case InternalState.CompletelyFinished:
                    break;
            }

            m_StateManagerInfoUpdated(m_StateManagerInfo);
        }

        public void WriteLine(int iLogLevel, string sz)
        {
            LOGGING.WriteLineC(iLogLevel, sz);
        }

    }
}
