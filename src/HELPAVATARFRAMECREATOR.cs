/*
 * Builds an array of AvatarFrame objects by handing the inputs out to up to six worker threads.
 * AvatarFrameCreator starts the allowed workers. On the calling thread it then gives the next
 * unassigned input to each idle worker and collects finished frames into the slot matching that
 * input's index, so the output order follows the input order whatever order the jobs finish in.
 * Each worker and the caller share one status field as a handshake: SubmitJob sets it to
 * Processing, the worker sets it to DataReady, and GetData sets it back to WaitingForJob. Once
 * every frame is collected, the workers are told to exit and are waited on before the array is
 * returned.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.Threading;
namespace Plank
{
    /// <summary>
    /// Worker that builds one AvatarFrame per submitted job. The exit flag, the exit marker and the
    /// status are volatile because one thread writes them and another polls them.
    /// </summary>
    public class RunningThread
    {
        volatile bool m_bExitFlag;
        int m_iHWThread;
        Thread m_Thread;
        volatile bool m_bHasExitted;
        volatile ThreadStatus m_ThreadStatus;
        AVATARTOADD m_AvatarToAdd;
        AvatarFrame m_Character3D;
        public RunningThread(int iThread)
        {
            m_bExitFlag = false;
            m_bHasExitted = false;
            m_Thread = null;
            m_iHWThread = iThread;
            m_ThreadStatus = ThreadStatus.WaitingForJob;
        }
        public void StartYourThread()
        {
            m_Thread = new Thread(this.ThreadProc);
            m_Thread.Name = "Thread " + m_iHWThread.ToString();
            m_Thread.Start();
        }
        public void SubmitJob(AVATARTOADD a)
        {
            // The input is stored before the status becomes Processing, because the worker only
            // leaves its wait loop on that change and must then find the new job in place.
            m_AvatarToAdd = a;
            m_ThreadStatus = ThreadStatus.Processing;
        }
        public bool IsDataReady()
        {
            return m_ThreadStatus == ThreadStatus.DataReady;
        }
        public AvatarFrame GetData()
        {
            // Puts the worker back to sleep until the next SubmitJob, so the caller should call
            // this only after IsDataReady has returned true.
            m_ThreadStatus = ThreadStatus.WaitingForJob;
            return m_Character3D;
        }
        void ThreadProc()
        {
            // Pins the worker to the hardware thread number given to the constructor.
            Thread.CurrentThread.SetProcessorAffinity(new int[] { m_iHWThread });
            do
            {
                // Waits while there is no job or the last result is still uncollected, checking
                // the exit flag every 5 ms as well.
                while ((m_ThreadStatus == ThreadStatus.WaitingForJob || m_ThreadStatus == ThreadStatus.DataReady) && !m_bExitFlag)
                {
                    Thread.Sleep(5);
                }
                // Skipped when the exit flag was set during the wait, so no frame is built after
                // shutdown is requested.
                if (!m_bExitFlag)
                {
                    m_Character3D = new AvatarFrame(m_AvatarToAdd);
                    m_ThreadStatus = ThreadStatus.DataReady;
                }
            }
            while (!m_bExitFlag);
            // Set after the loop ends, so HasExitted reports true only once the worker has
            // finished with the shared fields.
            m_bHasExitted = true;
        }

        public bool HasExitted()
        {
            return m_bHasExitted;
        }

        public void SetExitFlag()
        {
            m_bExitFlag = true;
        }
    }

    class HELPAVATARFRAMECREATOR
    {
        static int m_HelpScreenIndex;
        /// <summary>
        /// Starts a worker for each index below iNumHWThreads whose bAllowed entry is true and
        /// leaves the other slots null.
        /// </summary>
        static void StartThreads(bool[] bAllowed, int iNumHWThreads, RunningThread[] Threads)
        {
            for (int a = 0; a < iNumHWThreads; a++)
            {
                if (bAllowed[a])
                {
                    Threads[a] = new RunningThread(a);
                    Threads[a].StartYourThread();
                }
                else
                {
                    Threads[a] = null;
                }
            }
        }
        static void KillThreads(RunningThread[] Threads)
        {
            for (int a = 0; a < Threads.Length; a++)
            {
                if (Threads[a] != null)
                {
                    Threads[a].SetExitFlag();
                }
            }
        }
        /// <summary>
        /// Signals every worker first and then polls each in turn every 20 ms, so all of them wind
        /// down at the same time rather than one after another.
        /// </summary>
        static void KillAndWaitForThreadsToExit(RunningThread[] Threads)
        {
            KillThreads(Threads);
            for (int a = 0; a < Threads.Length; a++)
            {
                if (Threads[a] != null)
                {
                    while (!Threads[a].HasExitted())
                    {
                        Thread.Sleep(20);
                    }
                }
            }
        }
        /// <summary>
        /// Returns the first index that is still false, or -1 when every entry is true; for example
        /// [true, true, false, false] gives 2.
        /// </summary>
        static int FindNextAvailableJob(bool[] bJobsAssigned)
        {
            int iReturnIndex = -1;
            for (int a = 0; a < bJobsAssigned.Length; a++)
            {
                if (bJobsAssigned[a] == false)
                {
                    iReturnIndex = a;
                    break;
                }
            }
            return iReturnIndex;
        }
        public static AvatarFrame[] AvatarFrameCreator(SpriteBatch spriteBatch, AVATARTOADD[] AvatarToAdd, bool[] bAllowed)
        {
            AvatarFrame[] m_Characters3D;
            // bAllowed and the thread arrays are indexed up to this count, so bAllowed must have
            // at least six entries.
            int iNumHWThreads = 6;
            int iNumCharacters = AvatarToAdd.Length;
            RunningThread[] Threads;
            int[] AvatarAssignedToThread;
            bool[] AvatarHasBeenProcessed;

            Texture2D[] Skulls = { SharedGraphics.m_texButtonB, SharedGraphics.m_texButtonB };
            // The static index advances on every call and wraps to 0 after the last entry, so
            // successive calls alternate between the two entries.
            Texture2D skull = Skulls[m_HelpScreenIndex];
            if (++m_HelpScreenIndex >= Skulls.Length)
            {
                m_HelpScreenIndex = 0;
            }
            AvatarHasBeenProcessed = new bool[iNumCharacters];
            
            Threads = new RunningThread[iNumHWThreads];
            StartThreads(bAllowed, iNumHWThreads, Threads);

            int JobsSubmitted = 0, JobsOutput = 0;
            m_Characters3D = new AvatarFrame[iNumCharacters];
            for (int a = 0; a < iNumCharacters; a++)
            {
                m_Characters3D[a] = null;
            }
            AvatarAssignedToThread = new int[iNumHWThreads];
            for (int a = 0; a < iNumHWThreads; a++)
            {
                AvatarAssignedToThread[a] = -1; //-1 means not working on one
            }
            for (int a = 0; a < iNumCharacters; a++)
            {
                AvatarHasBeenProcessed[a] = false;
            }

            // Runs at least once; with zero inputs, one pass assigns nothing and the loop ends
            // after a single 10 ms sleep.
            do
            {
                //loop through all the threads, see if it's not assigned, if so, assign it if there are tasks to assign.
                for (int t = 0; t < iNumHWThreads; t++)
                {
                    // Each allowed idle worker gets the lowest-index input not yet handed out. For
                    // example, with three inputs and only workers 0 and 2 allowed, input 0 goes to
                    // worker 0 and input 1 to worker 2, and input 2 waits for the first one
                    // collected.
                    if (bAllowed[t] && AvatarAssignedToThread[t] == -1)
                    {
                        // JobsSubmitted equals the number of true entries in
                        // AvatarHasBeenProcessed, so while it is below iNumCharacters a false
                        // entry exists and FindNextAvailableJob cannot return -1.
                        if (JobsSubmitted < iNumCharacters)
                        {
                            int iFoundJob = FindNextAvailableJob(AvatarHasBeenProcessed);
                            Threads[t].SubmitJob(AvatarToAdd[iFoundJob]);
                            AvatarAssignedToThread[t] = iFoundJob;
                            AvatarHasBeenProcessed[iFoundJob] = true;
                            JobsSubmitted++;
                        }
                    }
                }
                for (int t = 0; t < iNumHWThreads; t++)
                {
                    if (bAllowed[t] && AvatarAssignedToThread[t] != -1)
                    {
                        if (Threads[t].IsDataReady())
                        {
                            // The frame goes into the slot of the input index recorded at
                            // submission, and the worker is marked idle so the next pass can give
                            // it more work.
                            m_Characters3D[AvatarAssignedToThread[t]] = Threads[t].GetData();
                            AvatarAssignedToThread[t] = -1;
                            JobsOutput++;
                        }
                    }
                }
                Thread.Sleep(10);
            }
            while (JobsOutput < iNumCharacters);

            // Blocks until each worker has left its loop, so no worker thread is still running
            // when the array is returned.
            KillAndWaitForThreadsToExit(Threads);
            return m_Characters3D;
        }
    }
}
