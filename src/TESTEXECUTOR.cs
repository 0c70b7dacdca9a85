/*
 * Runs a scripted sequence of test commands taken from the settings manager, one step per DoWork
 * call. Each command is dispatched to a registered handler by a case-insensitive name match, and
 * only "sleep" is registered here. A handler may need several calls to finish and is the one that
 * moves m_iCurrentCommand forward, using m_bCurrentlyInCommand to tell whether its setup has
 * already run. Start resets the index and the in-command flag before a run.
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace Plank
{
    /// <summary>
    /// This class contains information about how to perform each of the commands available in
    /// test mode
    /// </summary>
    public class TESTEXECUTOR
    {
        public delegate void ProcessTestCommand();
        private class TestFunctionPair
        {
            public string m_szCommandString;
            public ProcessTestCommand m_ptcFunction;

            public TestFunctionPair(string p_szCommandString, ProcessTestCommand p_ptcFunction)
            {
                m_szCommandString = p_szCommandString;
                m_ptcFunction = p_ptcFunction;
            }
        }

        private List<TESTCOMMANDSTRING> m_TestCommandArray;
        private bool m_bInitialized;
        private int m_iCurrentCommand;
        /// <summary>
        /// Shared across DoWork calls: false means the current command's handler has not yet done
        /// its setup.
        /// </summary>
        private bool m_bCurrentlyInCommand;

        private Timer m_Timer;
        private int m_DurationToSleep;

        private List<TestFunctionPair> m_TestFunctionPairList;

        private void ProcessSleep()
        {
            if (!m_bCurrentlyInCommand)
            {
                m_Timer = new Timer();
                // The first parameter is the wait in milliseconds; with a parameter of 500, later
                // calls keep polling until more than 500 ms have elapsed.
                HELPGENERIC.TryParseStringToInt(m_TestCommandArray[m_iCurrentCommand].szParam[0], out m_DurationToSleep);

                m_bCurrentlyInCommand = true;
            }
            else
            {
                if (m_Timer.GetElapsedMS() > m_DurationToSleep)
                {
                    m_Timer = null;
                    m_bCurrentlyInCommand = false;
                    // Advancing the index here is what lets DoWork dispatch the next command on
                    // its following call.
                    m_iCurrentCommand++;
                }
            }
        }

        public TESTEXECUTOR(TESTSETTINGSMANAGER TestSettingsManager)
        {
            m_TestCommandArray = TestSettingsManager.GetTestCommandList();
            m_bInitialized = false;
            m_Timer = null;

            m_TestFunctionPairList = new List<TestFunctionPair>();

            m_TestFunctionPairList.Add(
                new TestFunctionPair("sleep",
                    new ProcessTestCommand(ProcessSleep)));
        }

        public void Start()
        {
            // ProcessSleep creates its own Timer when a sleep begins, replacing this one.
            m_Timer = new Timer();
            m_iCurrentCommand = 0;
            m_bCurrentlyInCommand = false;

            m_bInitialized = true;
        }

        public void DoWork()
        {
            // Runs the first handler whose name matches the current command ignoring case; an
            // unknown command runs nothing and never advances. Past the last command it does
            // nothing.
            if (m_iCurrentCommand >= m_TestCommandArray.Count)
            {
                return;
            }
            for (int i = 0; i < m_TestFunctionPairList.Count; i++)
            {
                if (HELPGENERIC.StringsAreIdenticalI(
                    m_TestFunctionPairList[i].m_szCommandString,
                    m_TestCommandArray[m_iCurrentCommand].szCommand))
                {
                    m_TestFunctionPairList[i].m_ptcFunction();
                    break;
                }
            }
        }
    }
}
