using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Plank
{
    /// <summary>
    /// All fields are static and shared, so Init sets one global mapping for the whole program.
    /// </summary>
    public class ScreenMath
    {
        #region Fields

        public static Vector2 m_vRealScreenDimensions;		/// screen dimensions in physical pixels (might be implied if letterboxing is used)

        public static Vector2 m_vLogicalScreenDims;			/// virtual screen dimensions for scaled operations.

        public static Viewport m_LogicalViewport;		/// Simulated viewport, used for scaled operations.

        public static float m_fScreenAspectRatio;				/// Aspect ratio of screen, used to calculate virtual screen dimensions.

        #endregion
        #region Initializer

        /// <summary>
        /// Initialize to screen dimensions and aspect ratio.
        /// </summary>
        /// <param name="fLogicalX">Dimensions of virtual screen.</param>
        /// <param name="fLogicalY">Dimensions of virtual screen.</param>
        /// <param name="fRealX">screen dimensions in physical pixels (might be implied if letterboxing is used)</param>
        /// <param name="fRealY">screen dimensions in physical pixels (might be implied if letterboxing is used)</param>
        /// <param name="fScreenAspectRatio">Aspect ratio of screen, used to calculate virtual screen dimensions.</param>

        public static void Init(float fLogicalX, float fLogicalY, float fRealX, float fRealY, float fScreenAspectRatio)
        {
            m_vLogicalScreenDims.X = fLogicalX;
            m_vLogicalScreenDims.Y = fLogicalY;
            m_vRealScreenDimensions.X = fRealX;
            m_vRealScreenDimensions.Y = fRealY;
            m_LogicalViewport = new Viewport();
            m_LogicalViewport.Width = (int)fLogicalX;
            m_LogicalViewport.Height = (int)fLogicalY;
            // The viewport origin is placed at minus half the logical size, matching the logical
            // system centered on (0,0).
            m_LogicalViewport.X = (int)(-fLogicalX / 2);
            m_LogicalViewport.Y = (int)(-fLogicalY / 2);
            m_LogicalViewport.MinDepth = 0.0F;
            m_LogicalViewport.MaxDepth = 1.0F;
            m_fScreenAspectRatio = fScreenAspectRatio;
            return;
        }
        #endregion
        #region Screen and Logical Geometry Calculators

        #region ScreenToLogical

        /// <summary>
        /// Convert screen X position to logical equivalent.
        /// Logical positions assume <0,0> at center of screen, but screen <0,0> is upper left.
        /// </summary>
        public static float ScreenToLogicalPosX(float f)
        {
            // For a 1280 wide screen with 800 logical units, pixel 640 maps to 0 and pixel 0 maps
            // to -400.
            return (f - (m_vRealScreenDimensions.X / 2)) * m_vLogicalScreenDims.X / m_vRealScreenDimensions.X;
        }

        /// <summary>
        /// Convert screen Y position to logical Y position
        /// </summary>
        public static float ScreenToLogicalPosY(float f)
        {
            return (f - (m_vRealScreenDimensions.Y / 2)) * m_vLogicalScreenDims.Y / m_vRealScreenDimensions.Y;
        }

        /// <summary>
        /// Convert screen x size to logical equivalent
        /// </summary>
        public static float ScreenToLogicalSizeX(float f)
        {
            // Size conversion uses only the scale and no offset, since a size has no origin.
            return (f * m_vLogicalScreenDims.X / m_vRealScreenDimensions.X);
        }

        /// <summary>
        /// Convert screen y size to logical equivalent
        /// </summary>
        public static float ScreenToLogicalSizeY(float f)
        {
            return (f * m_vLogicalScreenDims.Y / m_vRealScreenDimensions.Y);
        }

        /// <summary>
        /// Convert screen sizing to logical (convenience wrapper)
        /// </summary>
        public static float ScreenToLogicalWidth(float f)
        {
            return ScreenToLogicalSizeX(f);
        }

        /// <summary>
        /// Convert screen sizing to logical (convenience wrapper)
        /// </summary>
        public static float ScreenToLogicalHeight(float f)
        {
            return ScreenToLogicalSizeY(f);
        }

        #endregion
        #region LogicalToScreen

        /// <summary>
        /// Convert X position to actual screen position 
        /// </summary>
        public static float LogicalToScreenPosX(float f)
        {
            // This inverts ScreenToLogicalPosX: with 800 logical and 1280 real, logical -400 maps
            // to pixel 0.
            return (f + (m_vLogicalScreenDims.X / 2)) * (m_vRealScreenDimensions.X / m_vLogicalScreenDims.X);
        }
        
        /// <summary>
        /// Do vertical position transform
        /// </summary>
        public static float LogicalToScreenPosY(float f)
        {
            return (f + (m_vLogicalScreenDims.Y / 2)) * (m_vRealScreenDimensions.Y / m_vLogicalScreenDims.Y);
        }

        /// <summary>
        /// Transform size from logical to real size (horiz)
        /// </summary>
        public static float LogicalToScreenSizeX(float f)
        {
            return f * (m_vRealScreenDimensions.X / m_vLogicalScreenDims.X);
        }

        /// <summary>
        /// Transform size from logical to real size (vertical)
        /// </summary>
        public static float LogicalToScreenSizeY(float f)
        {
            return f * (m_vRealScreenDimensions.Y / m_vLogicalScreenDims.Y);
        }

        /// <summary>
        /// Transform a size vector from logical to real size.
        /// </summary>
        public static Vector2 LogicalToScreenSize(Vector2 v)
        {
            return new Vector2(LogicalToScreenSizeX(v.X), LogicalToScreenSizeY(v.Y));
        }

        #endregion
        #region Transform Complex Structures

        /// <summary>
        /// Convert <x,y> in real screen coordinates to the equivalent in logical screen space
        /// </summary>
        public static Vector2 ScreenToLogicalPos(Vector2 v)
        {
            Vector2 v2 = Vector2.Zero;
            v2.X = ScreenToLogicalPosX(v.X);
            v2.Y = ScreenToLogicalPosY(v.Y);
            return v2;
        }

        /// <summary>
        /// Convert <x,y> size from real screen coordinates to the equivalent in logical screen space 
        /// </summary>
        public static Vector2 ScreenToLogicalSize(Vector2 v)
        {
            Vector2 v2 = Vector2.Zero;
            v2.X = ScreenToLogicalSizeX(v.X);
            v2.Y = ScreenToLogicalSizeY(v.Y);
            return v2;
        }

        /// <summary>
        /// Convert between two position-only vectors
        /// </summary>
        public static Vector2 LogicalToScreenPos(Vector2 v)
        {
            Vector2 v2 = new Vector2();
            v2.X = LogicalToScreenPosX(v.X);
            v2.Y = LogicalToScreenPosY(v.Y);
            return v2;
        }

        /// <summary>
        /// Convert logical rectangle to equivalent screen rectangle
        /// </summary>
        /// <param name="rInput"></param>
        /// <returns></returns>
        public static Rectangle LogicalToScreenRect(Rectangle rInput)
        {
            Rectangle r2 = new Rectangle();
            // Only the corner is converted as a position; width and height are scaled as sizes so
            // they keep no offset.
            r2.X = (int)LogicalToScreenPosX(rInput.Left);
            r2.Y = (int)LogicalToScreenPosY(rInput.Top);
            r2.Width = (int)LogicalToScreenSizeX(rInput.Width);
            r2.Height = (int)LogicalToScreenSizeY(rInput.Height);

            return r2;
        }

        /// <summary>
        /// Convert logical floatrect to screen-specific floatrect
        /// </summary>
        /// <param name="rInput"></param>
        /// <returns></returns>

        public static FloatRect LogicalToScreenRect(FloatRect rInput)
        {
            FloatRect r2 = new FloatRect();
            r2.X = LogicalToScreenPosX(rInput.Left);
            r2.Y = LogicalToScreenPosY(rInput.Top);
            r2.Width = LogicalToScreenSizeX(rInput.Width);
            r2.Height = LogicalToScreenSizeY(rInput.Height);

            return r2;
        }

        public static float BitmapHeightFromWidth(Texture2D tex, float fWidth)
        {
            // This keeps the texture's aspect ratio; a 64 by 32 texture drawn 100 wide is 50 high.
            return fWidth * tex.Height / tex.Width;
        }

        public static float BitmapWidthFromHeight(Texture2D tex, float fHeight)
        {
            return fHeight * tex.Width / tex.Height;
        }

        public static float GetStringWidthFromHeight(eFonts font, string szText, float fHeight)
        {
            // MeasureString gives pixels, so it is turned into logical units before the ratio is
            // taken.
            Vector2 szSize = SharedFonts.GetSpritefontFromEnum(font).MeasureString(szText);
            Vector2 logicalSize = ScreenToLogicalSize(szSize);
            // Width scales by the same factor as height, so doubling the wanted height doubles the
            // width.
            float fRatio = fHeight / logicalSize.Y;
            return fRatio * logicalSize.X;
        }

        #endregion

        #endregion
        #region Public Attributes

        /*
           * Logical Screen Size Summary.
           * Details the useful sizes in the text.
           * 
           * The idea is to "safe-area" the menus, etc. on the screen:
           *  for consistency in small window environments.
           *  for margin alignment in low-density screen environments.
           * 
           * The 'percentage' size helpers allow me to architect systems
           * where the user doesn't necessarily need to do that math himself,
           * and where these helpers can be used.
           * 
           * In logical coordinates:
           *   For 800x600...
           *   If using 640x480 'safe' area
           *    (0,0) is in the dead center of screen
           *    Top of Screen = -300
           *    Bottom of Screen = +300
           *    Left of Screen = -400
           *    Right of Screen = +400
           *    etc.
           *    
           * That way, visuals can be architected to the absolute logical geometry; 
           *   and conversion mostly takes care of itself, and does maintain the
           *   aspect ratio internally.
           */

        /// <summary>
        /// Top Y coordinate of 'safe' display area
        /// Y coordinates increase as you go *down* the screen, so inverted.
        /// </summary>
        public static float TopOfSafeArea
        {
            // With a logical height of 600 this returns -240, which is 80 percent of the height
            // centered on zero.
            get
            {
                // safe area is 80% of the screen.
                // because it should stay centered, -size/2
                return m_vLogicalScreenDims.Y * GLOBALSETTINGS.fSafeAreaPercentage / -2.0F;
            }
        }

        /// <summary>
        /// Bottom Y coordinate of 'safe' display area
        /// Y coordinates increase as you go *down* the screen, so inverted.
        /// </summary>
        public static float BottomOfSafeArea
        {
            get
            {
                // safe area is 80% of the screen.
                // because it should stay centered, +size/2
                return m_vLogicalScreenDims.Y * GLOBALSETTINGS.fSafeAreaPercentage / +2.0f;
            }
        }

        /// <summary>
        /// Left X coordinate of 'safe' display area.
        /// </summary>
        public static float LeftOfSafeArea
        {
            get
            {
                // safe area is 80% of the screen.
                // because it should stay centered, -size/2
                return m_vLogicalScreenDims.X * GLOBALSETTINGS.fSafeAreaPercentage / -2.0F;
            }
        }

        /// <summary>
        /// Right X coordinate of 'safe' display area.
        /// </summary>
        public static float RightOfSafeArea
        {
            get
            {
                // safe area is 80% of the screen.
                // because it should stay centered, +size/2
                return m_vLogicalScreenDims.X * GLOBALSETTINGS.fSafeAreaPercentage / +2.0f;
            }
        }

        /// <summary>
        /// Top Y coordinate of screen.
        /// Y coordinates increase as you go *down* the screen, so inverted.
        /// </summary>
        public static float TopOfScreen
        {
            get
            {
                // because it should stay centered, -size/2
                return m_vLogicalScreenDims.Y / -2.0F;
            }
        }

        /// <summary>
        /// Bottom Y coordinate of screen.
        /// Y coordinates increase as you go *down* the screen, so inverted.
        /// </summary>
        public static float BottomOfScreen
        {
            get
            {
                // because it should stay centered, +size/2
                return m_vLogicalScreenDims.Y / 2.0F;
            }
        }

        /// <summary>
        /// Left X coordinate of screen.
        /// </summary>
        public static float LeftOfScreen
        {
            get
            {
                // because it should stay centered, -size/2
                return m_vLogicalScreenDims.X / -2.0F;
            }
        }

        /// <summary>
        /// Right X coordinate of screen.
        /// </summary>
        public static float RightOfScreen
        {
            get
            {
                // because it should stay centered, +size/2
                return m_vLogicalScreenDims.X / 2.0F;
            }
        }

        /// <summary>
        /// Rectangle corresponding to safe area for screen.
        /// </summary>
        public static FloatRect SafeArea
        {
            get
            {
                // Width and height are right minus left and bottom minus top, so for 800 by 600
                // the rect is (-320,-240,640,480).
                return new FloatRect(LeftOfSafeArea, TopOfSafeArea, RightOfSafeArea - LeftOfSafeArea, BottomOfSafeArea - TopOfSafeArea);
            }
        }


        #endregion
    }
}
