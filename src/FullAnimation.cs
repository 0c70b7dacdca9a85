using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

using System.Threading;

namespace Plank
{
    /// <summary>
    /// Description of an animation as intended by the designer.
    /// </summary>    
    public class FullAnimation
    {
        #region Variables
        
        // Name of this animation.
        public string szName;

        public AnimationType animationType;

        // Range of frames to take from the loaded animation data.
        public int iStartFrame;
        public int iEndFrame;

        // optionally slide and offset the animation
        public Vector3 vSlide;
        public Vector3 vOffset;
        public Vector3 vRotation;

        public bool bRandomizeRotation;

        // Multiple CustomAvatarAnimationData, one for each slice of animation data.
        //
        public CustomAvatarAnimation.CustomAvatarAnimationData[] m_CustomAvatarAnimationDataLoaded = null;
        public CustomAvatarAnimation.CustomAvatarAnimationData m_CustomAvatarAnimationDataProcessed;

        public AnimationBodyPartID BodyPart;

        // State variables for the background thread that we use to
        // make content calls.
        public volatile bool bIsLoaded;
        Thread m_Thread;

        /// <summary>
        /// These slots are shared across all instances and mark which of the three hardware threads
        /// in m_HWThreadsToUse a loader currently holds. Claims and releases lock the array.
        /// </summary>
        static bool[] m_bCPUsInUse = new bool[3];
        static int[] m_HWThreadsToUse = new int[3] { 1, 3, 5 };
        int m_MyCPUIndex;

        // Where and how the animation data is loaded.
        string m_szContentRoot;
        ContentManager m_ContentManager;

        /// <summary>
        /// Constructor.
        /// </summary>
        public FullAnimation(ContentManager contentManager, string szContentRoot)
        {
            m_szContentRoot = szContentRoot;
            m_ContentManager = contentManager;
        }

        /// <summary>
        /// We try to balance our load across multiple threads. So when we start a new thread it can be at any time.
        /// To control this, we start the thread so it can do the loading and data processing when the decision
        /// is made that we need to do so.
        /// </summary>
        public void StartLoadAndProcessDataThread()
        {
            bIsLoaded = false;
            m_Thread = null;
            // The index is reset before the thread starts, so ThreadProc always begins by
            // searching for a free slot.
            m_MyCPUIndex = -1;

            m_Thread = new Thread(new ThreadStart(ThreadProc));
            m_Thread.Name = "Animation Data Loading Thread";

            m_Thread.Start();
        }

        /// <summary>
        /// Thread proc.
        /// </summary>
        private void ThreadProc()
        {
            // Find a CPU not in use.
            while (m_MyCPUIndex == -1)
            {
                lock (m_bCPUsInUse)
                {
                    for (int i = 0; i < m_bCPUsInUse.Length; i++)
                    {
                        if (m_bCPUsInUse[i] == false)
                        {
                            m_bCPUsInUse[i] = true;
                            m_MyCPUIndex = i;
                            break;
                        }
                    }
                }

                // Sleep for 50ms.
                Thread.Sleep(50);
            }

            // Each loader is pinned to the hardware thread that matches its claimed slot.
            Thread.CurrentThread.SetProcessorAffinity(new int[] { m_HWThreadsToUse[m_MyCPUIndex] });

            LoadAnimationData(m_szContentRoot);
            ProcessAnimationData();

            // The slot is released only after loading and processing both finish, and bIsLoaded is
            // set last. Readers should therefore see the processed data only once the flag is
            // true.
            lock (m_bCPUsInUse)
            {
                m_bCPUsInUse[m_MyCPUIndex] = false;
            }
            
            bIsLoaded = true;
        }

        private void LoadAnimationData(string szContentRootPath)
        {
            Timer timer = new Timer();

            //
            // Build into an array of CustomAvatarAnimationData.
            //
            m_CustomAvatarAnimationDataLoaded = new CustomAvatarAnimation.CustomAvatarAnimationData[1];
                
            // Build the full asset name.
            string szFullAnimName;
            // The asset name is the content root and the clip name joined with a backslash.
            szFullAnimName = szContentRootPath + "\\" + szName;

            m_CustomAvatarAnimationDataLoaded[0] =
                m_ContentManager.Load<CustomAvatarAnimation.CustomAvatarAnimationData>(szFullAnimName);            
        }

        [System.Diagnostics.Conditional("DEBUG")]
        public void Log(int iLevel)
        {
        }

        [System.Diagnostics.Conditional("VALIDATE_KEYFRAMES")]
        private void ValidateKeyFrames()
        {
            TimeSpan tsCommonDuration = GetKeyframeDuration();
                        
            for (int ai = 0, an = m_CustomAvatarAnimationDataLoaded.Length; ai < an; ai++)
            {
                CustomAvatarAnimation.CustomAvatarAnimationData cad = m_CustomAvatarAnimationDataLoaded[ai];
                for (int ki = 0; ki < cad.Keyframes.Count - GLOBALSETTINGS.iAssumedBones; ki += GLOBALSETTINGS.iAssumedBones)
                {
                    TimeSpan tsf1Time = cad.Keyframes[ki + GLOBALSETTINGS.iAssumedBones].Time - cad.Keyframes[ki].Time;
                    TimeSpan tsf2Time = tsCommonDuration - tsf1Time;
                }

                TimeSpan tsTransformsDuration =
                    cad.Keyframes[GLOBALSETTINGS.iAssumedBones].Time - cad.Keyframes[0].Time;
            }
        }

        /// <summary>
        /// Processes animation data.
        /// </summary>
        private void ProcessAnimationData()
        {
            Timer timer = new Timer();

            // One frame's duration is the time gap between the same bone in two consecutive frames
            // of the first loaded slice.
            TimeSpan tsKeyframeDuration = GetKeyframeDuration();

            int fnsToProcess = m_CustomAvatarAnimationDataLoaded.Length;

            //
            // Process.
            //
            // All AnimationData.Keyframes.Count
            List<CustomAvatarAnimation.AvatarKeyFrame> ProcessedKeyFrames = new List<CustomAvatarAnimation.AvatarKeyFrame>();
            // All AnimationData.Length
            TimeSpan tsNewDuration = new TimeSpan(0);
            // If not starting at frame 0.
            TimeSpan tsStartTime = new TimeSpan(0);
            // We need a continuous numbering system.
            int iCurFrame = 0;

            // Keyframes are stored iMaxBones per frame, so frame numbers are multiplied by
            // iMaxBones to get keyframe indices. The end index adds iLastBone so the whole last
            // frame is included.
            int iKFStart = GLOBALSETTINGS.iAssumedBones * this.iStartFrame;
            int iKFEnd = GLOBALSETTINGS.iAssumedBones * this.iEndFrame + (GLOBALSETTINGS.iAssumedBones - 1);                       
                                    
            // Loop through all.
            for (int fni = 0; fni < fnsToProcess; fni++)
            {
                CustomAvatarAnimation.CustomAvatarAnimationData curAnimationData =
                    m_CustomAvatarAnimationDataLoaded[fni];

                // Grab from start to end
                for (int kfi = 0; kfi < curAnimationData.Keyframes.Count; kfi++)
                {
                    bool bUseThisKeyframe = true;

                    if (iCurFrame < iKFStart)
                    {
                        bUseThisKeyframe = false;
                    }
                    if (iCurFrame > iKFEnd)
                    {
                        bUseThisKeyframe = false;
                    }

                    if (bUseThisKeyframe == true)
                    {
                        CustomAvatarAnimation.AvatarKeyFrame sourceKeyFrame =
                            curAnimationData.Keyframes[kfi];

                        // The time of the first kept keyframe becomes the zero point, so a trimmed
                        // clip always starts at time 0.
                        if (iCurFrame == iKFStart)
                        {
                            // Next user 'sub animation' doesn't start at 0, so we need to
                            // offset it, and the duration for this clip.
                            tsStartTime = sourceKeyFrame.Time;
                        }

                        // Offset removing the offset time.
                        CustomAvatarAnimation.AvatarKeyFrame newKeyFrame = new CustomAvatarAnimation.AvatarKeyFrame();
                        newKeyFrame.Bone = sourceKeyFrame.Bone;
                        newKeyFrame.Time = sourceKeyFrame.Time;
                        // tsNewDuration shifts each later slice to follow the previous one. With
                        // only the first slice it is still zero.
                        newKeyFrame.Time += tsNewDuration;                        
                        newKeyFrame.Time -= tsStartTime;                        
                        newKeyFrame.Transform = sourceKeyFrame.Transform;
                                                    
                        ProcessedKeyFrames.Add(newKeyFrame);
                    }

                    iCurFrame++;
                }

                // Update the duration.
                tsNewDuration =
                    ProcessedKeyFrames[ProcessedKeyFrames.Count - 1].Time +
                    tsKeyframeDuration;
            }
 
            // Slide and offset are applied before the Head bone is reset, and both happen before
            // the processed data is built.
            ProcessSlideAndOffset(vSlide, vOffset, ProcessedKeyFrames, tsNewDuration);
            HackBones(ProcessedKeyFrames);

            m_CustomAvatarAnimationDataProcessed = new CustomAvatarAnimation.CustomAvatarAnimationData(szName, tsNewDuration, ProcessedKeyFrames, null);
            // The raw slices are dropped once processed, so GetKeyframeDuration cannot be called
            // after this point.
            m_CustomAvatarAnimationDataLoaded = null;
        }

        /// <summary>
        /// Get the duration of one frame. This should be common across the whole.
        /// </summary>
        /// <returns></returns>
        private TimeSpan GetKeyframeDuration()
        {
            List<CustomAvatarAnimation.AvatarKeyFrame> keyframes =
                m_CustomAvatarAnimationDataLoaded[0].Keyframes;

            TimeSpan ts = keyframes[GLOBALSETTINGS.iAssumedBones].Time - keyframes[0].Time;

            return ts;
        }

        /// <summary>
        /// Hacks issues with bones, e.g. Hide HEad bone.
        /// </summary>
        /// <param name="keyframes"></param>
        private void HackBones(List<CustomAvatarAnimation.AvatarKeyFrame> keyframes)
        {
            for (int i = 0; i < keyframes.Count; i++)
            {
                CustomAvatarAnimation.AvatarKeyFrame kf = keyframes[i];
                // Every Head bone keyframe is set to identity, which cancels any head motion from
                // the clip.
                if (kf.Bone == (int)AvatarBone.Head)
                {
                    kf.Transform = Matrix.Identity;
                    keyframes[i] = kf;
                }
            }
        }

        /// <summary>
        /// Slide.
        /// </summary>
        /// <param name="vSlide"></param>
        /// <param name="vOffset"></param>
        /// <param name="keyframes"></param>
        /// <param name="tsDuration"></param>
        private void ProcessSlideAndOffset(
            Vector3 vSlide, 
            Vector3 vOffset, 
            List<CustomAvatarAnimation.AvatarKeyFrame> keyframes, 
            TimeSpan tsDuration)
        {
            float fCurrentFraction = 0.0f;
            Vector3 vCurrentSlide;

            Matrix mOffset = Matrix.CreateTranslation(vOffset / 6.0f);
            Matrix mRot = Matrix.CreateRotationY(vRotation.Y);

            // XNA animation keyframes can be in ANY order, unless you sort them sequentially then
            // there is a scan in GetKeyFrame which messes up processing. If you specify a 'tic' as
            // the time for each keyframe it cleans this up nicely.
            for (int ki = 0; ki < keyframes.Count; ki++)
            {
                CustomAvatarAnimation.AvatarKeyFrame kf = keyframes[ki];
                if (kf.Bone == (int)AvatarBone.Root)
                {
                    // Time as a fraction of the clip runs from 0 to 1 across the clip, then is
                    // divided by 6 to match the same scaling applied to the offset. For example,
                    // at mid-clip a slide of 6 on X moves the root by 0.5.
                    fCurrentFraction = (float)(kf.Time.TotalMilliseconds / tsDuration.TotalMilliseconds);
                                        
                    fCurrentFraction /= 6.0f;
                    vCurrentSlide.X = vSlide.X * fCurrentFraction;
                    vCurrentSlide.Y = vSlide.Y * fCurrentFraction;
                    vCurrentSlide.Z = vSlide.Z * fCurrentFraction;

                    Matrix mSlide = Matrix.CreateTranslation(vCurrentSlide);
                    
                    // Only root keyframes are changed. Rotation is applied first, then the growing
                    // slide, then the fixed offset, and the result depends on this order.
                    kf.Transform = kf.Transform * mRot;
                    kf.Transform = kf.Transform * mSlide;
                    kf.Transform = kf.Transform * mOffset;

                    keyframes[ki] = kf;
                }
            }
        }
        #endregion
    }
}
