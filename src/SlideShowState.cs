/*
 * Tracks which slide a slide show is on without drawing anything; renderers read PreviousSlide,
 * CurrentSlide and TransitionAmount. It moves through three states: NotStarted until Start,
 * Transitioning while a MoveBase timer of TransitionDuration runs, and OnSlide once the target
 * slide is locked in. With AutoAdvance on, OnSlide runs a second timer of SlideDuration, and when
 * it expires the show moves to the next slide. Indices wrap when Looping is on and otherwise fall
 * to BLACK past either end. TransitionsEnabled is read when a move begins, so set it before Start.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Plank
{
    /*
     * NOTE: This is render agnostic
    */
    internal class SlideShowState
    {
        /// <summary>
        /// During a transition these hold the outgoing and incoming slides. Once the slide is
        /// locked in, they are equal.
        /// </summary>
        private int m_iSlideFrom;
        private int m_iSlideTo;

        //-1 means nothing
        private const int BLACK = -1;

        protected SlideShowStateInternal m_State;

        /// <summary>
        /// Used for either the transition or the slide duration, depending on the state. It is null
        /// before Start and while on a slide without auto-advance.
        /// </summary>
        protected MoveBase m_Timer;

        private int m_iSlideDuration;

        private bool m_bLooping = true;

        private bool m_bAutoAdvance;

        private int m_iTransitionDuration = 500;

        private bool m_bTransitionsEnabled;

        private readonly int m_iNumSlides;

        public SlideShowState(int iNumSlides)
        {
            m_iNumSlides = iNumSlides;

            InitializeToNotStarted();
        }

        //clears out state and starts at this slide
        public void Start(int iStartSlide)
        {
            m_iSlideTo = iStartSlide;

            // With transitions on, the first slide comes in from black: PreviousSlide reads -1
            // until the transition timer completes.
            if (m_bTransitionsEnabled)
            {
                //We're transitioning, so set slide from as black
                m_iSlideFrom = -1;

                m_State = SlideShowStateInternal.Transitioning;

                m_Timer = new MoveBase(m_iTransitionDuration);
            }
            else
            {
                LockInCurrentSlideInternal();
            }
        }

        public void ResetSlideTimer()
        {
            if (!m_bAutoAdvance)
            {
                return;
            }

            // The slide timer restarts only while OnSlide, so a running transition is left
            // untouched.
            if (m_State == SlideShowStateInternal.OnSlide)
            {
                LockInCurrentSlideInternal();
            }
        }

        public virtual void Update(GameTime gameTime)
        {
            switch (m_State)
            {
                case SlideShowStateInternal.Transitioning:

                    // When the transition timer finishes, lock-in sets the outgoing slide equal to
                    // the incoming one and switches to OnSlide.
                    m_Timer.Update(gameTime);

                    if (m_Timer.IsDone)
                    {
                        LockInCurrentSlideInternal();
                    }

                    break;
                case SlideShowStateInternal.OnSlide:

                    if (m_bAutoAdvance)
                    {
                        m_Timer.Update(gameTime);

                        if (m_Timer.IsDone)
                        {
                            // With transitions off, NextSlideInternal creates a fresh slide timer
                            // and the state stays OnSlide.
                            NextSlideInternal();
                        }
                    }

                    break;

                case SlideShowStateInternal.NotStarted:
                default:
                    break;
            }
        }

        private void PrevSlideInternal()
        {
            m_iSlideFrom = m_iSlideTo;

            // Example with 3 slides: from slide 0 the index becomes -1, which equals BLACK.
            // Looping wraps it to 2; otherwise it stays BLACK.
            m_iSlideTo -= 1;

            //Dont advance past 
            if (m_iSlideTo == BLACK)
            {
                //Loop to the back
                if (m_bLooping)
                {
                    m_iSlideTo = m_iNumSlides - 1;
                }
                else
                {
                    //BLACK
                    m_iSlideTo = BLACK;
                }
            }

            if (m_bTransitionsEnabled)
            {
                m_Timer = new MoveBase(m_iTransitionDuration);

                m_State = SlideShowStateInternal.Transitioning;
            }
            else
            {
                //Only do this when transitons down
                if (m_bAutoAdvance)
                {
                    m_Timer = new MoveBase(m_iSlideDuration);
                }
            }
        }

        private void NextSlideInternal()
        {
            m_iSlideFrom = m_iSlideTo;

            // Example with 3 slides: from slide 2 the index becomes 3, equal to the count. Looping
            // wraps it to 0; otherwise it becomes BLACK and IsDone turns true.
            m_iSlideTo += 1;

            //Dont advance past 
            if (m_iSlideTo == m_iNumSlides)
            {
                //Loop to the start
                if (m_bLooping)
                {
                    m_iSlideTo = 0;
                }
                //Dont loop; just go to BLACK
                else
                {
                    //BLACK
                    m_iSlideTo = BLACK;
                }
            }

            if (m_bTransitionsEnabled)
            {
                m_Timer = new MoveBase(m_iTransitionDuration);

                m_State = SlideShowStateInternal.Transitioning;
            }
            else
            {
                //Only do this when transitons down
                if (m_bAutoAdvance)
                {
                    m_Timer = new MoveBase(m_iSlideDuration);
                }
            }
        }

        /// <summary>
        /// Ends any transition: PreviousSlide now matches CurrentSlide, TransitionAmount reads 1,
        /// and a slide timer starts only with auto-advance on.
        /// </summary>
        private void LockInCurrentSlideInternal()
        {
            m_iSlideFrom = m_iSlideTo;

            m_State = SlideShowStateInternal.OnSlide;

            if (m_bAutoAdvance)
            {
                m_Timer = new MoveBase(m_iSlideDuration);
            }
            else
            {
                m_Timer = null;
            }
        }

        public void GoNext()
        {
            NextSlideInternal();
        }

        public void GoPrev()
        {
            PrevSlideInternal();
        }

        public bool Looping
        {
            get { return m_bLooping; }
            set { m_bLooping = value; }
        }

        public int SlideDuration
        {
            get { return m_iSlideDuration; }
            set
            {
                m_iSlideDuration = value;

                //Reset the current slide timer so that it jumps to the next slide faster
                //OR
                //waits more before moving on
                if (m_bAutoAdvance)
                {
                    // Restarting the slide timer makes the new duration count from now, not from
                    // the time already spent on the slide.
                    LockInCurrentSlideInternal();
                }
            }
        }

        public bool AutoAdvance
        {
            get { return m_bAutoAdvance; }
            set
            {
                if (m_bAutoAdvance != value)
                {
                    m_bAutoAdvance = value;

                    // Switching auto-advance either way locks in the current slide again, which
                    // creates or drops the slide timer to match.
                    LockInCurrentSlideInternal();
                }

                m_bAutoAdvance = value;
            }
        }

        /*
         * Transitions
         * */
        public int TransitionDuration
        {
            get { return m_iTransitionDuration; }
            set { m_iTransitionDuration = value; }
        }

        public float TransitionAmount
        {
            get
            {
                switch (m_State)
                {
                    case SlideShowStateInternal.NotStarted:
                        // NaN marks that nothing has been started, so callers can tell this case
                        // apart from a real blend amount.
                        return float.NaN;

                    case SlideShowStateInternal.Transitioning:
                        return m_Timer.LerpValue;

                    case SlideShowStateInternal.OnSlide:
                        return 1.0f;

                    default:
                        return float.NaN;
                }
            }
        }

        public bool TransitionsEnabled
        {
            get { return m_bTransitionsEnabled; }
            set { m_bTransitionsEnabled = value; }
        }

        /*
         * Getters for queries
         * */
        public int PreviousSlide
        {
            get { return m_iSlideFrom; }
        }

        public int CurrentSlide
        {
            get { return m_iSlideTo; }
        }

        //using looping for this
        public bool IsDone
        {
            get
            {
                if (m_bLooping)
                {
                    return false;
                }

                // Without looping, the show ends once it has moved past the last slide onto BLACK.
                return m_iSlideTo == BLACK;
            }
        }

        /// <summary>
        /// Init to not started
        /// </summary>
        private void InitializeToNotStarted()
        {
            // Slide 0 is the default target and BLACK is the slide coming from, so Start needs to
            // overwrite only the target.
            m_iSlideFrom = BLACK;
            m_iSlideTo = 0;

            m_bTransitionsEnabled = false;

            m_State = SlideShowStateInternal.NotStarted;
        }
    }
}
