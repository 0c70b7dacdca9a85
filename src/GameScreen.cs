using System;
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Plank
{
    /// <summary>
    /// One layer of the ScreenManager's stack. It moves through TransitionOn, Active, TransitionOff
    /// and Hidden, and draws its tiled background and info glyphs under whatever the subclass draws.
    /// </summary>
    public abstract class GameScreen
    {
        #region Fields

        /// <summary>
        /// Read directly by subclasses; always the same manager as ScreenManager.
        /// </summary>
        protected ScreenManager screenManager;

        private ScreenState m_ScreenState = ScreenState.TransitionOn;
        /// <summary>
        /// 1 is fully off, 0 is fully on. A new screen starts fully off.
        /// </summary>
        private float m_fTransitionPosition = 1.0f;
        private bool m_bOtherScreenHasFocus;

        private readonly INFOGLYPHS[] m_InfoGlyphs;
        private bool m_bShowInfoGlyphs = true;
        private float m_fInfoGlyphAlpha = 1.0f;

        #endregion

        public GameScreen()
            : this(null)
        {
        }

        public GameScreen(INFOGLYPHS[] infoGlyphs)
        {
            m_InfoGlyphs = infoGlyphs;
            TransitionOnTime = TimeSpan.Zero;
            TransitionOffTime = TimeSpan.Zero;
        }

        #region Properties

        public bool IsPopup { get; protected set; }

        public TimeSpan TransitionOnTime { get; protected set; }

        public TimeSpan TransitionOffTime { get; protected set; }

        public float TransitionPosition
        {
            get { return m_fTransitionPosition; }
        }

        /// <summary>
        /// 255 when fully on, 0 when fully off.
        /// </summary>
        public int TransitionAlpha
        {
            get { return (int)(255 - m_fTransitionPosition * 255); }
        }

        public ScreenState ScreenState
        {
            get { return m_ScreenState; }
        }

        /// <summary>
        /// Set by ExitScreen; the screen transitions off and then removes itself.
        /// </summary>
        public bool IsExiting { get; set; }

        /// <summary>
        /// True while the screen is on (or coming on) and no screen above it has focus.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return !m_bOtherScreenHasFocus &&
                    (m_ScreenState == ScreenState.TransitionOn || m_ScreenState == ScreenState.Active);
            }
        }

        public ScreenManager ScreenManager
        {
            get { return screenManager; }
            set { screenManager = value; }
        }

        /// <summary>
        /// Null means input from any player is accepted.
        /// </summary>
        public PlayerIndex? ControllingPlayer { get; set; }

        public GestureType EnabledGestures { get; protected set; }

        /// <summary>
        /// Every screen is written out by ScreenManager.SerializeState.
        /// </summary>
        public bool IsSerializable
        {
            get { return true; }
        }

        public TiledSpriteBackground TiledSpriteBackground { get; set; }

        public bool ShowInfoGlyphs
        {
            get { return m_bShowInfoGlyphs; }
            set { m_bShowInfoGlyphs = value; }
        }

        /// <summary>
        /// 0..1, multiplied into the transition alpha when the info glyphs are drawn.
        /// </summary>
        public float InfoGlyphAlpha
        {
            get { return m_fInfoGlyphAlpha; }
            set { m_fInfoGlyphAlpha = value; }
        }

        #endregion

        #region Initialization

        public virtual void LoadContent(ContentManager Content)
        {
        }

        public virtual void UnloadContent()
        {
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Moves the transition on or off. An exiting screen removes itself once it is fully off;
        /// a screen covered by a full screen goes Hidden once it is fully off.
        /// </summary>
        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            m_bOtherScreenHasFocus = otherScreenHasFocus;

            if (IsExiting)
            {
                m_ScreenState = ScreenState.TransitionOff;

                if (!UpdateTransition(gameTime, TransitionOffTime, 1))
                {
                    ScreenManager.RemoveScreen(this);
                }
            }
            else if (coveredByOtherScreen)
            {
                m_ScreenState = UpdateTransition(gameTime, TransitionOffTime, 1) ? ScreenState.TransitionOff : ScreenState.Hidden;
            }
            else
            {
                m_ScreenState = UpdateTransition(gameTime, TransitionOnTime, -1) ? ScreenState.TransitionOn : ScreenState.Active;
            }

            if (TiledSpriteBackground != null)
            {
                TiledSpriteBackground.Update(gameTime);
            }
        }

        /// <summary>
        /// Steps the transition position towards 0 (direction -1) or 1 (direction 1). Returns
        /// false once it has arrived.
        /// </summary>
        private bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            float fDelta = (time == TimeSpan.Zero) ? 1.0f :
                (float)(gameTime.ElapsedGameTime.TotalMilliseconds / time.TotalMilliseconds);

            m_fTransitionPosition += fDelta * direction;

            if ((direction < 0 && m_fTransitionPosition <= 0) ||
                (direction > 0 && m_fTransitionPosition >= 1))
            {
                m_fTransitionPosition = MathHelper.Clamp(m_fTransitionPosition, 0, 1);
                return false;
            }
            return true;
        }

        public virtual void HandleInput(InputState input)
        {
        }

        /// <summary>
        /// Draws the tiled background and the info glyphs in a batch of their own.
        /// </summary>
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            bool bDrawGlyphs = m_bShowInfoGlyphs && m_InfoGlyphs != null;

            if (TiledSpriteBackground == null && !bDrawGlyphs)
            {
                return;
            }

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            if (TiledSpriteBackground != null)
            {
                TiledSpriteBackground.Draw(spriteBatch);
            }

            if (bDrawGlyphs)
            {
                foreach (INFOGLYPHS glyphs in m_InfoGlyphs)
                {
                    glyphs.Draw(spriteBatch, TransitionAlpha * m_fInfoGlyphAlpha);
                }
            }

            spriteBatch.End();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A screen with no off-time is removed at once; otherwise it transitions off first.
        /// </summary>
        public void ExitScreen()
        {
            if (TransitionOffTime == TimeSpan.Zero)
            {
                ScreenManager.RemoveScreen(this);
            }
            else
            {
                IsExiting = true;
            }
        }

        public virtual void Serialize(Stream stream)
        {
        }

        public virtual void Deserialize(Stream stream)
        {
        }

        #endregion

        #region Alpha Helpers

        /// <summary>
        /// 0..1 version of TransitionAlpha.
        /// </summary>
        protected virtual float GetTotalAlpha()
        {
            return TransitionAlpha / 255.0f;
        }

        protected virtual Color ColorWithMenuAlpha(Color color)
        {
            return ColorWithTransitionAlpha(color);
        }

        protected Color ColorWithTransitionAlpha(Color color)
        {
            return new Color(color.R, color.G, color.B, TransitionAlpha);
        }

        #endregion
    }
}
