/*
 * Holds the game's shared textures in static fields that LoadContent fills once, plus a pausable
 * stopwatch. LoadContent sets PercentageOfCurrentItem to 30 and then 60 partway through, so the
 * loading bar moves while the loads between those points run. Timer measures wall-clock time from
 * DateTime.UtcNow and leaves out any time spent paused.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Plank
{
    /// <summary>
    /// Pairs an optional button with a bitmap; Set replaces both fields together.
    /// </summary>
    class ButtonAndBitmap
    {
        Buttons? Button;        //if Button = null, then no button (Help screen);
        Texture2D Bitmap;
        public void Set(Buttons? p_Button, Texture2D p_Bitmap)
        {
            Button = p_Button;
            Bitmap = p_Bitmap;
        }
    }

    /// <summary>
    /// Every texture field stays null until LoadContent runs, and LoadingScreen checks for null
    /// before it draws m_Skull, m_ControllerDiagram or uses m_texButtonA.
    /// </summary>
    class SharedGraphics
    {
        public static Texture2D m_texButtonStart;
        public static Texture2D m_texButtonA;
        public static Texture2D m_texButtonB;
        public static Texture2D m_texButtonXHold;
        public static Texture2D m_texButtonY;
        public static Texture2D m_texButtonLeftShoulder;
        public static Texture2D m_texButtonRightShoulder;
        public static Texture2D m_TriangleUp;
        public static Texture2D m_TriangleDown;
        public static Texture2D m_Black;
        public static Texture2D m_White;
        public static Texture2D m_StickDown;
        public static Texture2D m_StickUp;
        public static Texture2D m_MenuPlank;
        public static Texture2D m_Frame;
        public static Texture2D m_GlyphBackground;
        public static Texture2D m_ControllerDiagram;
        public static Texture2D m_ProgressBarBG;
        public static Texture2D m_ProgressKnob;
        public static Texture2D m_TitleLogo;
        public static Texture2D m_Skull;

        public static float m_fFistSize = 12;
        static bool m_bLoaded = false;

        public static void LoadContent(ContentManager Content, ILoadProgressCurrentItem loadProgress)
        {
            Timer timer = new Timer();
            
            m_Skull = Content.Load<Texture2D>("Bitmaps\\Other\\SkullCropped");
            m_ControllerDiagram = Content.Load<Texture2D>("Bitmaps\\Other\\ControllerDiagram");
            m_texButtonStart = Content.Load<Texture2D>("Bitmaps\\Controller\\xboxControllerStart");
            m_texButtonA = Content.Load<Texture2D>("Bitmaps\\Controller\\xboxControllerButtonA");
            m_texButtonB = Content.Load<Texture2D>("Bitmaps\\Controller\\xboxControllerButtonB");
            m_texButtonXHold = Content.Load<Texture2D>("Bitmaps\\Controller\\xboxControllerButtonXHold");
            m_texButtonY = Content.Load<Texture2D>("Bitmaps\\Controller\\xboxControllerButtonY");
            m_texButtonLeftShoulder = Content.Load<Texture2D>("Bitmaps\\Controller\\xboxControllerLeftShoulder");
            m_texButtonRightShoulder = Content.Load<Texture2D>("Bitmaps\\Controller\\xboxControllerRightShoulder");

            // The percentage applies to whatever stage the caller made current; LoadingScreen sets
            // Graphics before calling this.
            loadProgress.PercentageOfCurrentItem = 30f;
            m_StickDown = Content.Load<Texture2D>("Bitmaps\\Controller\\LS_Down");
            m_StickUp = Content.Load<Texture2D>("Bitmaps\\Controller\\LS_Up");
            m_TriangleUp = Content.Load<Texture2D>("Bitmaps\\Other\\TriangleUp");
            m_TriangleDown = Content.Load<Texture2D>("Bitmaps\\Other\\TriangleDown");
            m_Black = Content.Load<Texture2D>("Bitmaps\\Other\\Black");
            m_White = Content.Load<Texture2D>("Bitmaps\\Other\\White");

            loadProgress.PercentageOfCurrentItem = 60f;
            m_MenuPlank = Content.Load<Texture2D>("Bitmaps\\MenuBackgrounds\\MenuPlank");
            m_Frame = Content.Load<Texture2D>("Bitmaps\\Other\\Frame");
            m_GlyphBackground = Content.Load<Texture2D>("Bitmaps\\Other\\GlyphBackgroundSquare");
            m_ProgressBarBG = Content.Load<Texture2D>("Bitmaps\\Other\\ProgressBarBG");
            m_ProgressKnob = Content.Load<Texture2D>("Bitmaps\\Other\\ProgressKnob");
            m_TitleLogo = Content.Load<Texture2D>("Bitmaps\\Other\\TitleLogo");
            m_bLoaded = true;
        }
    }
    /// <summary>
    /// Stopwatch that can be paused; elapsed time counts only the spans when it was not paused.
    /// </summary>
    public class Timer
    {
        private DateTime m_dtStart;
        private DateTime m_dtPauseStart;
        private TimeSpan m_TotalPausedTime;
        private bool m_bPaused;

        /// <summary>
        /// A new Timer starts counting as soon as it is constructed.
        /// </summary>
        public Timer()
        {
            Start();
        }
        /// <summary>
        /// Also clears accumulated pause time and the paused flag, so a timer restarted while
        /// paused runs again at once.
        /// </summary>
        public void Start()
        {
            m_dtStart = DateTime.UtcNow;
            m_TotalPausedTime = TimeSpan.Zero;
            m_bPaused = false;
        }
        public void Pause()
        {
            // A second Pause while already paused keeps the first pause start, so the paused span
            // is not shortened.
            if (!m_bPaused)
            {
                m_dtPauseStart = DateTime.UtcNow;
                m_bPaused = true;
            }
        }
        public void Unpause()
        {
            if (m_bPaused)
            {
                m_TotalPausedTime += DateTime.UtcNow - m_dtPauseStart;
                m_bPaused = false;
            }
        }
        public TimeSpan GetElapsed()
        {
            DateTime timeNow = DateTime.UtcNow;
            // Example: started at 0 s, paused from 5 s to 8 s and read at 10 s gives 10 - 0 - 3 =
            // 7 s.
            TimeSpan elapsed = timeNow - m_dtStart - m_TotalPausedTime;

            // While paused, the still-open pause span is subtracted too, so the value stays fixed:
            // paused at 5 s and read at 7 s gives 7 - 0 - 0 - 2 = 5 s.
            if (m_bPaused)
            {
                elapsed -= (timeNow - m_dtPauseStart);
            }
            return elapsed;
        }
        public int GetElapsedMS()
        {
            // The cast drops the fractional part, so 7.9 ms reads as 7.
            return (int)this.GetElapsed().TotalMilliseconds;
        }
        public override string ToString()
        {
            return GetElapsed().ToString();
        }
    }
}
