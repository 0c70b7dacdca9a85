using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using System.Xml.Linq;

namespace Plank
{
    //! Container of animation data, for example, which sets of frames are loops, ping-pongs, etc

    //! It's also shared, to save memory: if you have 5 players use a particular animation, you don't
    //! want to store it 5 times; you want to store it once and share it.
    /*
    <FULLANIMATIONDATA> 
    <NAME>ShotgunReload</NAME>  refer to it by name; don't make it too long
    <ANIMATIONTYPE>Looping</ANIMATIONTYPE> types are "Looping", "PingPong", "" for none
    <STARTFRAME>0</STARTFRAME> optional
    <ENDFRAME>148</ENDFRAME> optional
    <SLIDE optional>
      <X>0.0</X> all values are optional
      <Y>0.0</Y> all values are optional
      <Z>0.0</Z> all values are optional
    </SLIDE>
    <OFFSET optional>
      <X>0.0</X> all values are optional
      <Y>0.0</Y> all values are optional
      <Z>0.0</Z> all values are optional
    </OFFSET>
    <ROTATION optional>
      <X>0.0</X> all values are optional
      <Y>0.0</Y> all values are optional
      <Z>0.0</Z> all values are optional
    </ROTATION>
    <BODYPART>Arms</BODYPART> types are 'Root', 'Head', 'Arms', 'Legs'. 
  </FULLANIMATIONDATA>
*/
    //! this is shared. That is, if you create 10 avatars, they will all share the same copy of this data
    //! only per-avatar data (by avatar instance) is stored in AnimationInstance, the stuff in here is merely a lookup
    //! table to AAN files.

    internal class SharedAnimations
    {
        /// <summary>
        /// Set by the constructor and used only to reach the SpriteBatch when drawing a loading
        /// frame.
        /// </summary>
        private ScreenManager screenManager;				/// reference to the ScreenManager Class    
        private int iLoadingPercentage;		// Loading Percentage (from 0 to 100)							
        private string m_szContentRootPath;
        /// <summary>
        /// The constructor does all the loading work: it parses the XML, then blocks until every
        /// animation reports loaded. The content root path must be set before LoadAnimationData
        /// runs, because each FullAnimation is built with it.
        /// </summary>
        public SharedAnimations(ContentManager contentManager, String szContentRootPath, String szXMLFile, ScreenManager s, bool bDisplayLoadingScreen, ILoadProgressCurrentItem loadProgress)
        {
            m_szContentRootPath = szContentRootPath;
            screenManager = s;
            LoadAnimationData(contentManager, szXMLFile, bDisplayLoadingScreen, loadProgress);
        }

        /// <summary>
        /// The name match is case-insensitive and the first match in file order wins, so a
        /// duplicate NAME is never reachable by name. Returns null when nothing matches, so callers
        /// must check.
        /// </summary>
        public FullAnimation GetFullAnimation(String szName)
        {
            foreach (FullAnimation fa in m_AnimationData)
            {
                if (HELPGENERIC.StringsAreIdenticalI(fa.szName, szName))
                    return fa;
            }
            return null;
        }

        /// <summary>
        /// Index order is the order of FULLANIMATIONDATA elements in the XML. An index outside
        /// 0..AnimationCount-1 throws.
        /// </summary>
        public FullAnimation GetFullAnimation(int index)
        {
            return m_AnimationData[index];
        }

        /// <summary>
        /// An unknown name gives false rather than an error. It cannot be told apart from an
        /// animation that has randomize rotation switched off.
        /// </summary>
        public bool GetRandomizeRotation(string szName)
        {
            for (int i = 0; i < m_AnimationData.Count; i++)
            {
                if (HELPGENERIC.StringsAreIdenticalI(m_AnimationData[i].szName, szName))
                    return m_AnimationData[i].bRandomizeRotation;
            }
            return false;
        }

        public int AnimationCount { get { return m_AnimationData.Count; } }

        //Draw a Full Screen Frame only for loading progress
        private void DrawAFrame(int iPercentage, int iRangeStart, int iRangeStop)
        {
            // Maps a 0-100 percentage into a sub-range. For example, a range of 20 to 60 at 50%
            // shows 20 + 40*50/100 = 40. Integer division truncates the result.
            int iTotalRange = iRangeStop - iRangeStart;

            int iTempTotal = iRangeStart + (iTotalRange * iPercentage / 100);

            SpriteBatch spriteBatch = screenManager.SpriteBatch;

            // Clears, draws and presents a whole frame by itself, so it must not be called while
            // another SpriteBatch.Begin is open.
            GLOBALOBJECTS.GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();
            SharedFonts.DrawString(spriteBatch, eFonts.Miramonte_Bold, "Loading: " + iTempTotal + "%", Vector2.Zero, Color.White, 5.0f, eAlignHoriz.Center, eAlignVert.Center);
            spriteBatch.End();
            GLOBALOBJECTS.GraphicsDevice.Present();
        }

        // Load our character assets for this screen.
        private void LoadAnimationData(ContentManager contentManager, String szXMLFile, bool bShowLoadingScreen, ILoadProgressCurrentItem loadProgress)
        {
            //fake timer just for the loading screen
            Timer tLoadingTimer = new Timer();

            //XML versus regular files profiled here
            Timer TestTimer = new Timer();

            // Any file or parse error throws out of the constructor, and no animations are kept.
            XElement xml = XElement.Load(HELPSTORAGE.FileOpen(szXMLFile));
            var query =
                from el in xml.Elements("FULLANIMATIONDATA")
                select el;

            foreach (var c in query)
            {
                FullAnimation fa = new FullAnimation(contentManager, m_szContentRootPath);

                #region "NAME" OPTIONAL

                // A missing NAME leaves szName null, and such an entry can then only be found by
                // index.
                fa.szName = (string)c.Element("NAME");

                #endregion

                #region "ANIMATIONTYPE" OPTIONAL

                // The match is case-insensitive. Missing, empty or unknown values leave
                // animationType at whatever FullAnimation sets by default.
                string tempAnimationType = ((string)c.Element("ANIMATIONTYPE") ?? "").ToLower();
                switch (tempAnimationType)
                {
                    case "looping":
                        {
                            fa.animationType = AnimationType.Looping;
                            break;
                        }
                    case "pingpong":
                        {
                            fa.animationType = AnimationType.PingPong;
                            break;
                        }
                }

                #endregion

                #region "STARTFRAME" OPTIONAL

                if (c.Element("STARTFRAME") == null)
                {
                    fa.iStartFrame = 0;  // indicates all frames
                }
                else
                {
                    // The explicit int cast throws FormatException if the text is not an integer.
                    fa.iStartFrame = (int)c.Element("STARTFRAME");
                }

                #endregion

                #region "ENDFRAME" OPTIONAL

                if (c.Element("ENDFRAME") == null)
                {
                    // 9999 is the "to the end" marker, so any real end frame must be lower than it
                    // to be treated as a limit.
                    fa.iEndFrame = 9999; // indicates all frames
                }
                else
                {
                    fa.iEndFrame = (int)c.Element("ENDFRAME");
                }

                #endregion

                #region "SLIDE"  OPTIONAL

                XElement iSlide = c.Element("SLIDE");
                if (iSlide != null)
                {
                    // Once SLIDE is present, each of X, Y and Z must be present too. Casting a
                    // missing element to a non-nullable float throws, so they are not truly
                    // optional. The same applies to OFFSET and ROTATION.
                    fa.vSlide.X = (float)iSlide.Element("X");
                    fa.vSlide.Y = (float)iSlide.Element("Y");
                    fa.vSlide.Z = (float)iSlide.Element("Z");
                }

                #endregion

                #region "OFFSET" OPTIONAL
                XElement iOffset = c.Element("OFFSET");
                if (iOffset != null)
                {
                    fa.vOffset.X = (float)iOffset.Element("X");
                    fa.vOffset.Y = (float)iOffset.Element("Y");
                    fa.vOffset.Z = (float)iOffset.Element("Z");
                }

                #endregion

                #region "ROTATION"  OPTIONAL

                XElement iRotation = c.Element("ROTATION");
                if (iRotation != null)
                {
                    fa.vRotation.X = (float)iRotation.Element("X");
                    fa.vRotation.Y = (float)iRotation.Element("Y");
                    fa.vRotation.Z = (float)iRotation.Element("Z");
                }

                #endregion

                #region "BODYPART" REQUIRED

                // Although the region is marked required, a missing or unrecognised BODYPART is
                // skipped silently and leaves the FullAnimation default.
                string bodypart = (string)c.Element("BODYPART");
                if (bodypart != null)
                {
                    switch (bodypart.ToLower())
                    {
                        case "root":
                            {
                                fa.BodyPart = AnimationBodyPartID.Root;
                                break;
                            }
                        case "head":
                            {
                                fa.BodyPart = AnimationBodyPartID.Head;
                                break;
                            }
                        case "arms":
                            {
                                fa.BodyPart = AnimationBodyPartID.Arms;
                                break;
                            }
                        case "legs":
                            {
                                fa.BodyPart = AnimationBodyPartID.Legs;
                                break;
                            }
                    }
                }

                #endregion

                //add this animation to our list
                m_AnimationData.Add(fa);
            }

            //init the progress bar power of one
            loadProgress.PercentageOfCurrentItem = 0.0f;
            //ok--finally we've got all our animations; now start the load here
            for (int i = 0; i < m_AnimationData.Count; i++)
            {
                FullAnimation fa = m_AnimationData[i];
                // Loads run one at a time: each started thread is waited on before the next
                // starts, so the progress value advances in whole-item steps.
                fa.StartLoadAndProcessDataThread();
                //this probably isn't necessary for animation loading--it's fast and the animation data
                //isn't too big, but its here just in case
                while (!fa.bIsLoaded)
                {
                    System.Threading.Thread.Sleep(10);
                }
                // Multiply before dividing so the integer result does not collapse to 0. For
                // example, with 3 animations the steps are 33, 66 and 100.
                iLoadingPercentage = (100 * (i + 1) / (m_AnimationData.Count));
                loadProgress.PercentageOfCurrentItem = (iLoadingPercentage);
            }
            //here's where we block for now on all the animation data being already loaded
            foreach (FullAnimation fa in m_AnimationData)
            {
                // Every item was already waited on in the loop above, so this pass only returns at
                // once unless bIsLoaded can fall back to false.
                while (!fa.bIsLoaded)
                {
                    System.Threading.Thread.Sleep(10);

                }
            }
        }

        //container of FullAnimations
        private List<FullAnimation> m_AnimationData = new List<FullAnimation>();
    }
}
