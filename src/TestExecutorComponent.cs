using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Plank
{
    /// <summary>
    /// Runs one test command per Update. A command's function is called every frame until it
    /// returns true, and then the index moves on.
    /// </summary>
    public class TestExecutorComponent : GameComponent
    {
        enum TaskType
        {
            /// <summary>
            /// Threaded commands run a step each frame through Update and may span many frames.
            /// Immediate commands are run all at once by ExecuteAndRemoveImmediateTasks.
            /// </summary>
            Threaded,//ProcessTestCommand is run in a thread to allow screens to be changed
            Immediate//ProcessTestCommand is run immediately, not in a thread
        }
        /// <summary>
        /// Each TestCommand must have an associated function. 
        /// So any class that wants to execute a particular test command looks through this 
        /// list to see if he is on the list. If he is on the list,
        /// then the class and the command match up.
        /// </summary>
        private class TestFunctionPair
        {
            public TestFunctionPair(string p_szCommandString, ProcessTestCommand p_ptcFunction, TaskType taskType)
            { m_szCommandString = p_szCommandString; m_ptcFunction = p_ptcFunction; m_TaskType = taskType; }
            public string m_szCommandString;
            public ProcessTestCommand m_ptcFunction;
            public TaskType m_TaskType;
        }

        /// <summary>
        /// Must not block. Return false to be called again next frame, and true once the command is
        /// finished.
        /// </summary>
        public delegate bool ProcessTestCommand(string szParam);
        private List<TESTCOMMANDSTRING> m_TestCommandList;
        private bool m_bInitialized;
        private int m_iCurrentCommand;
        /// <summary>
        /// One timer is shared by Sleep, WaitForEligibleGamer and ScreenSelect. A null timer means
        /// "no command in progress", so each command must set it back to null when it finishes.
        /// </summary>
        private int m_DurationToSleep;
        private Timer m_Timer;
        private int m_TimeoutValue;
        private bool m_bWaitingForMenuSelect;
        private string m_szMenuItemToSelect;
        private List<TestFunctionPair> m_TestFunctionPairList;
        protected object m_Lock;

        public TestExecutorComponent(Game game, TESTSETTINGSMANAGER TestSettingsManager)
            : base(game)
        {
            //If anyone else tries to lock this object while it is locked, they will
            //get to the point of trying to get a lock where they will immediatley be
            //blocked.
            //This lock must be shared by all classes dealing with this object
            m_Lock = new object();
            lock (m_Lock)
            {
                m_TestFunctionPairList = new List<TestFunctionPair>();
                // Command names are matched without regard to case, and the first registered pair
                // with a given name wins.
                m_TestFunctionPairList.Add(new TestFunctionPair("Sleep", ProcessSleep, TaskType.Threaded));
                m_TestFunctionPairList.Add(new TestFunctionPair("WaitForEligibleGamer", ProcessWaitForEligibleGamer, TaskType.Threaded));
                m_TestFunctionPairList.Add(new TestFunctionPair("ScreenSelect", ProcessScreenSelect, TaskType.Threaded));
                m_TestFunctionPairList.Add(new TestFunctionPair("loggingenableall", LoggingEnableAll, TaskType.Immediate));
                m_TestFunctionPairList.Add(new TestFunctionPair("loggingdisableall", LoggingDisableAll, TaskType.Immediate));
                m_TestFunctionPairList.Add(new TestFunctionPair("loggingenable", LoggingEnable, TaskType.Immediate));
                m_TestFunctionPairList.Add(new TestFunctionPair("loggingdisable", LoggingDisable, TaskType.Immediate));
                m_TestFunctionPairList.Add(new TestFunctionPair("loggingenableprependcategory", LoggingPrependCategoryEnable, TaskType.Immediate));
                m_TestFunctionPairList.Add(new TestFunctionPair("loggingdisableprependcategory", LoggingPrependCategoryDisable, TaskType.Immediate));

                //get a copy of the commands
                m_TestCommandList = TestSettingsManager.GetTestCommandList();
                //remove any commands that do not have an associated function
                RemoveNonExecutableTestCommands();

                m_bInitialized = false;
                m_Timer = null;
                m_TimeoutValue = 0;

                m_bWaitingForMenuSelect = false;
                m_szMenuItemToSelect = "";
            }
        }

        /// <summary>
        /// All task types of "Immediate" are removed from the command list before
        /// the tests are started.
        /// This executes them immediately, so we are not
        /// subject to any latencies.
        /// e.g. We want to set the log level to verbose right away, we don't want
        /// it to wait until the main menu screen as it did before
        /// </summary>
        public void ExecuteAndRemoveImmediateTasks()
        {
            int i = 0;
            while (i < m_TestCommandList.Count)
            {
                // Not locked, so call this before Update starts touching the command list.
                TestFunctionPair tfp = FindTestFunctionPair(m_TestCommandList[i].szCommand);
                if (tfp.m_TaskType == TaskType.Immediate)
                {
                    bool bSuccess = false;
                    do
                    {
                        // Only szParam[0] is used, so every command needs at least one parameter.
                        // An empty szParam array throws.
                        bSuccess = tfp.m_ptcFunction(m_TestCommandList[i].szParam[0]);
                        if (bSuccess)
                        {
                            // The list entry is removed right after this, so raising
                            // m_iCurrentCommand here also shifts where Update starts. Calling this
                            // after Start has set the index to 0 skips that many threaded
                            // commands.
                            m_iCurrentCommand++;
                        }
                    } while (bSuccess == false);
                    m_TestCommandList.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Restarts the scan after each removal, because removing from a List while foreach walks
        /// it throws.
        /// </summary>
        private void RemoveNonExecutableTestCommands()
        {
            bool bFoundAnotherToErase = false;
            do
            {
                bFoundAnotherToErase = false;
                foreach (TESTCOMMANDSTRING tcs in m_TestCommandList)
                {
                    if (IsExecutableTestCommand(tcs) == false)
                    {
                        m_TestCommandList.Remove(tcs);
                        bFoundAnotherToErase = true;
                        break;
                    }
                }
            } while (bFoundAnotherToErase);
        }

        private bool IsExecutableTestCommand(TESTCOMMANDSTRING TestCommand)
        {
            foreach (TestFunctionPair tfp in m_TestFunctionPairList)
            {
                if (HELPGENERIC.StringsAreIdenticalI(tfp.m_szCommandString, TestCommand.szCommand))
                {
                    return true;
                }
            }
            return false;
        }

        // Start the test executor
        public void Start()
        {
            // Resets the index and timer, so calling it again restarts the script from the first
            // command.
            lock (m_Lock)
            {
                // No command is in progress yet, so the first one starts its own timer.
                m_Timer = null;
                m_iCurrentCommand = 0;
                m_bInitialized = true;
            }
        }

        // Initialize the test executor
        public override void Initialize()
        {
            base.Initialize();
            Start();
        }

        // Find the test function pair in the list
        private TestFunctionPair FindTestFunctionPair(String szCommand)
        {
            for (int i = 0; i < m_TestFunctionPairList.Count; i++)
            {
                if (HELPGENERIC.StringsAreIdenticalI(m_TestFunctionPairList[i].m_szCommandString, szCommand))
                {
                    return m_TestFunctionPairList[i];
                }
            }

            return null;
        }

        public override void Update(GameTime gameTime)
        {
            //!!! This lock primarily blocks the use of m_TestCommandList, 
            //so it needs to be shared anywhere that m_TestCommandList is used.
            lock (m_Lock)
            {
                // Once every command has finished, Update does nothing more except call the base.
                if (m_iCurrentCommand < m_TestCommandList.Count())
                {
                    TestFunctionPair tfp = FindTestFunctionPair(m_TestCommandList[m_iCurrentCommand].szCommand);
                    // Holds m_Lock while the command's function runs, so
                    // ScreenIsDoneMakingSelection and ScreenNeedsToMakeSelection wait until that
                    // step returns.
                    if (tfp.m_ptcFunction(m_TestCommandList[m_iCurrentCommand].szParam[0]) == true)
                    {
                        m_iCurrentCommand++;
                    }
                }
                base.Update(gameTime);
            }
        }

        /// <summary>
        /// Screens call this to release a pending ScreenSelect. ProcessScreenSelect notices the
        /// change on its next Update.
        /// </summary>
        public void ScreenIsDoneMakingSelection()
        {
            lock (m_Lock)
            {
                m_bWaitingForMenuSelect = false;
            }
        }

        /// <summary>
        /// The out value is always assigned, and it is an empty string whenever no selection is
        /// pending.
        /// </summary>
        public bool ScreenNeedsToMakeSelection(out string szMenuItemToSelect)
        {
            lock (m_Lock)
            {
                szMenuItemToSelect = "";
                if (m_bWaitingForMenuSelect)
                {
                    szMenuItemToSelect = m_szMenuItemToSelect;
                    return true;
                }
                return false;
            }
        }

        ///<summary>
        /// USE:
        /// 1)The TestExecutor calls this function in its thread running in another class
        /// QUICK TEST EXECUTOR DESCRIPTION
        /// Receive command on the stack
        /// Has an associated function (looked up in a list)
        /// Begin function being execution (if it's not begun already)
        /// Must return, because this function must NOT BLOCK. It must return so 
        ///    the thread can check to see if he's done right away.
        /// Check to see if condition has been met.
        /// If condition met, the function returns true
        /// TestExecutor goes to next command
        /// Repeated
        /// 
        /// 2) Someone else on the second thread calls ScreenIsDoneMakingSelection 
        /// when he has finished making a selection (but not before). This basically
        /// tells the test threader. "Now it's time to come out of this function."
        ///This function resets the m_bWaitingForMenuSelect variable so that the
        ///main TestExecutor thread will continue.
        ///Technically the TestExecutor thread will wait in this function until
        ///ScreenIsDoneMakingSelection is called to get out of it. Make sense?
        ///
        ///Here's the basic idea: The TestExecutor has to wait until the
        ///ScreenIsDoneMakingSelection function is called, at which point
        ///he can continue on to the next TestCommand
        ///
        /// 3) Menu screens call ScreenNeedsToMakeSelection to learn which entry to
        /// select
        ///
        /// After a long period of time, it could be that this function won't get called
        /// because the screen may have advanced from when it was initially called. That's
        /// not the screen's fault--he probably called it along with the rest of his stuff.
        /// To correct for this, the TestExecutor stores a timer to keep track of how long
        /// ProcessScreenSelect has been called. If the time out value has elapsed, he
        /// just assumes the screen has been changed and the ProcessMenuSelect function
        /// just ignores what the screen is doing.
        ///</summary>

        //
        //********
        //
        /// <summary>
        /// Test Commands and their functions are located below this line
        /// <summary>
        //
        //********
        //
        private bool ProcessScreenSelect(string szParam)
        {
            if (m_Timer == null)
            {
                //Starting function
                m_Timer = new Timer();
                // The timeout is in the units of GetElapsedMS. 1000000 ms is about 16.7 minutes.
                m_TimeoutValue = 1000000;
                m_szMenuItemToSelect = szParam;
                //go through and replace all underscores with spaces for the user's convenience
                m_szMenuItemToSelect = m_szMenuItemToSelect.Replace('_', ' ');
                m_bWaitingForMenuSelect = true;
                // The first call only sets up the state. It always returns false, so even a
                // finished command takes at least two frames.
                return false;
            }
            bool bGoAhead = false;
            //wait until screen says he's done
            if (m_Timer.GetElapsedMS() > m_TimeoutValue)
            {
                bGoAhead = true;
            }
            if (m_bWaitingForMenuSelect == false)//The screens are required to change this to false 
            {//in ScreenIsDoneMakingSelection when it's OK
                bGoAhead = true;
            }
            if (bGoAhead)
            {
                // Clears the shared timer so the next command that uses it starts fresh.
                m_TimeoutValue = 0;
                m_Timer = null;
                m_szMenuItemToSelect = "";
                return true;
            }
            return false;
        }
        private bool ProcessSleep(string szParam)
        {
            if (m_Timer == null)
            {
                //Starting function
                m_Timer = new Timer();
                if (HELPGENERIC.TryParseStringToInt(szParam, out m_DurationToSleep) == false)
                {
                    // A parameter that does not parse gives a sleep of 0, which still takes two
                    // frames to finish.
                    m_DurationToSleep = 0;
                }
                return false;
            }
            if (m_Timer.GetElapsedMS() > m_DurationToSleep)
            {
                //Stopping function
                m_Timer = null;
                return true;
            }
            return false;
        }

        private bool ProcessWaitForEligibleGamer(string szParam)
        {
            if (m_Timer == null)
            {
                m_Timer = new Timer();
                if (HELPGENERIC.TryParseStringToInt(szParam, out m_TimeoutValue) == false)
                {
                    // Used when the parameter does not parse.
                    m_TimeoutValue = 10000; // pick something
                }

                return false;
            }

            bool bGoAhead = false;

            //wait until screen says he's done
            if (m_Timer.GetElapsedMS() > m_TimeoutValue)
            {
                bGoAhead = true;
            }
            else
            {
                SignedInGamer eligibleGamer = HELPGENERIC.FindEligibleSignedInGamer();
                if (eligibleGamer != null)
                {
                    bGoAhead = true;
                }
            }
            if (bGoAhead)
            {
                m_TimeoutValue = 0;
                m_Timer = null;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each of these logging commands reports done at once.
        /// </summary>
        private bool LoggingEnableAll(string szParam)
        {
            LOGGING.EnableAllCategories();
            return true;
        }

        private bool LoggingDisableAll(string szParam)
        {
            LOGGING.DisableAllCategories();
            return true;
        }

        private bool LoggingEnable(string szParam)
        {
            LOGGING.EnableCategory(szParam);
            return true;
        }

        private bool LoggingDisable(string szParam)
        {
            LOGGING.DisableCategory(szParam);
            return true;
        }

        private bool LoggingPrependCategoryEnable(string szParam)
        {
            int iCategorySpaces;
            HELPGENERIC.TryParseStringToInt(szParam, out iCategorySpaces);
            LOGGING.EnableCategoryLogging(iCategorySpaces);
            return true;
        }

        private bool LoggingPrependCategoryDisable(string szParam)
        {
            LOGGING.DisableCategoryLogging();
           return true;
        }
    }//TestExecutorComponent
}
