/*
 * Draws a debug grid of lines with a numeric label at each grid line, either in a logical space
 * centered on the origin or in real screen space starting at the corner. Draw checks bDrawGrid,
 * then sends line vertices to the shared PrimitiveBatch as a line list and draws labels through
 * its own SpriteBatch. The GRIDPARAMS flag picks which pair of helpers runs, and spacing and color
 * also come from GRIDPARAMS, which callers can change or replace through GridParams between
 * frames.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Plank
{
    /// <summary>
    /// Settings are read on every Draw. iColorIndex indexes GLOBALSETTINGS.ActualGridColors and
    /// must be within that array, and both spacing components must be greater than zero or the grid
    /// loops never end.
    /// </summary>
    public class GRIDPARAMS
    {
        public bool bLogicalOrScreenCoordinates;
        public Vector2 vGridSpacing;
        public int iColorIndex;

        public GRIDPARAMS()
        {
            // true selects the logical, origin-centered grid; false selects the real screen
            // dimensions.
            bLogicalOrScreenCoordinates = true;
            vGridSpacing = new Vector2(10, 10);

            iColorIndex = 0;
        }
    }

    class GridComponent : DrawableGameComponent
    {
        PrimitiveBatch m_PrimitiveBatch;
        SpriteBatch m_SpriteBatch;

        GRIDPARAMS m_GridParams;
        /// <summary>
        /// Defaults to false, so nothing is drawn until bDrawGrid is set.
        /// </summary>
        bool m_bDrawGrid;
        eFonts m_Font;
        float m_fTextSize = GLOBALSETTINGS.fGridTextSize;
        eAlignHoriz m_TextJust = GLOBALSETTINGS.GridTextJust;

        public GridComponent(Game game, int iDrawOrder, PrimitiveBatch p_PrimitiveBatch,
            bool bLogicalOrScreenCoordinates)
            : base(game)
        {
            m_GridParams = new GRIDPARAMS();
            m_GridParams.bLogicalOrScreenCoordinates = bLogicalOrScreenCoordinates;
            DrawOrder = iDrawOrder;
            m_PrimitiveBatch = p_PrimitiveBatch;
            // Needs game.GraphicsDevice to exist already, since the SpriteBatch is built here
            // rather than in LoadContent.
            m_SpriteBatch = new SpriteBatch(game.GraphicsDevice);
        }


        public override void Initialize()
        {
        }


        public override void Update(GameTime gameTime)
        {
        }


        /// <summary>
        /// Lines run outward from zero in both directions, so one always passes through the origin,
        /// and the zero line on each axis is emitted twice. For example, a logical width of 100
        /// with spacing 10 gives a half width of 50, so x takes 0..50 and then 0..-50, adding 12
        /// vertical lines.
        /// </summary>
        private void DrawLogical()
        {
            Vector2 vScreenDims = ScreenMath.m_vLogicalScreenDims/2;

            Color DrawColor = GLOBALSETTINGS.ActualGridColors[ m_GridParams.iColorIndex ];
            
            float x=0;
            while (x <= vScreenDims.X)
            {
                // With a line list, each pair of vertices is one segment, here spanning the full
                // logical height at this x.
                m_PrimitiveBatch.AddVertex( new Vector2( x, -vScreenDims.Y), DrawColor);
                m_PrimitiveBatch.AddVertex( new Vector2( x, vScreenDims.Y), DrawColor);
                x += m_GridParams.vGridSpacing.X;
            }

            x = 0;
            while (x >= -vScreenDims.X)
            {
                m_PrimitiveBatch.AddVertex(new Vector2(x, -vScreenDims.Y), DrawColor);
                m_PrimitiveBatch.AddVertex(new Vector2(x, vScreenDims.Y), DrawColor);
                x -= m_GridParams.vGridSpacing.X;
            }

            float y=0;
            while (y >= -vScreenDims.Y)
            {
                m_PrimitiveBatch.AddVertex( new Vector2( -vScreenDims.X, y), DrawColor);
                m_PrimitiveBatch.AddVertex( new Vector2( vScreenDims.X, y), DrawColor);
                y -=  m_GridParams.vGridSpacing.Y;
            }

            y = 0;
            while (y <= vScreenDims.Y)
            {
                m_PrimitiveBatch.AddVertex(new Vector2(-vScreenDims.X, y), DrawColor);
                m_PrimitiveBatch.AddVertex(new Vector2(vScreenDims.X, y), DrawColor);
                y += m_GridParams.vGridSpacing.Y;
            }

        }

        /// <summary>
        /// Puts x values along the horizontal axis at y = 0 and y values along the vertical axis at
        /// x = 0, walking the same positions as DrawLogical, so "0" is drawn four times at the
        /// origin.
        /// </summary>
        private void DrawLogicalMarkers()
        {
            Vector2 vScreenDims = ScreenMath.m_vLogicalScreenDims / 2;
            Color DrawColor = GLOBALSETTINGS.ActualGridColors[m_GridParams.iColorIndex];
            
            float x = 0;
            while( x <=vScreenDims.X)
            {
                SharedFonts.DrawString( m_SpriteBatch, m_Font, x.ToString(), new Vector2( x, 0),
                    DrawColor, m_fTextSize, m_TextJust, eAlignVert.Top, false);

                x += m_GridParams.vGridSpacing.X;
            }

            x = 0;
            while (x >= -vScreenDims.X)
            {
                SharedFonts.DrawString(m_SpriteBatch, m_Font, x.ToString(), new Vector2(x, 0),
                    DrawColor, m_fTextSize, m_TextJust, eAlignVert.Top, false);

                x -= m_GridParams.vGridSpacing.X;
            }

            float y = 0;
            while (y >= -vScreenDims.Y)
            {
                SharedFonts.DrawString(m_SpriteBatch, m_Font, y.ToString(), new Vector2(0, y),
                    DrawColor, m_fTextSize, m_TextJust, eAlignVert.Top, false);

                y -= m_GridParams.vGridSpacing.Y;
            }

            y = 0;
            while (y <= vScreenDims.Y)
            {
                SharedFonts.DrawString(m_SpriteBatch, m_Font, y.ToString(), new Vector2(0, y),
                    DrawColor, m_fTextSize, m_TextJust, eAlignVert.Top, false);

                y += m_GridParams.vGridSpacing.Y;
            }
        }

        /// <summary>
        /// Starts at (0,0) and steps toward the far edges only; for an 800 by 480 screen with
        /// spacing 10, that gives 81 vertical and 49 horizontal lines.
        /// </summary>
        private void DrawScreen()
        {
            Vector2 vScreenDims = ScreenMath.m_vRealScreenDimensions;
            Color DrawColor = GLOBALSETTINGS.ActualGridColors[m_GridParams.iColorIndex];

            float x = 0;
            while (x <= vScreenDims.X)
            {
                m_PrimitiveBatch.AddVertex(new Vector2(x, 0), DrawColor);
                m_PrimitiveBatch.AddVertex(new Vector2(x, vScreenDims.Y), DrawColor);
                x += m_GridParams.vGridSpacing.X;
            }
            

            float y = 0;
            while (y <= vScreenDims.Y)
            {
                m_PrimitiveBatch.AddVertex(new Vector2(0, y), DrawColor);
                m_PrimitiveBatch.AddVertex(new Vector2(vScreenDims.X, y), DrawColor);
                y += m_GridParams.vGridSpacing.Y;
            }
        }

        /// <summary>
        /// Uses DrawStringScreen instead of DrawString, matching the screen-space positions
        /// computed here.
        /// </summary>
        private void DrawScreenMarkers()
        {
            Vector2 vScreenDims = ScreenMath.m_vRealScreenDimensions;
            Color DrawColor = GLOBALSETTINGS.ActualGridColors[m_GridParams.iColorIndex];

            float x = 0;
            while (x <= vScreenDims.X)
            {
                SharedFonts.DrawStringScreen(m_SpriteBatch, m_Font, x.ToString(),
                    new Vector2(x, 0), DrawColor, m_fTextSize, m_TextJust,
                    eAlignVert.Top, false);

                x += m_GridParams.vGridSpacing.X;
            }
            

            float y = 0;
            while (y <= vScreenDims.Y)
            {
                SharedFonts.DrawStringScreen(m_SpriteBatch, m_Font, y.ToString(),
                    new Vector2(0, y), DrawColor, m_fTextSize, m_TextJust,
                    eAlignVert.Top, false);

                y += m_GridParams.vGridSpacing.Y;
            }
        }
        



        public override void Draw( GameTime gameTime)
        {
            if (!m_bDrawGrid)
                return;

            // Lines go through the PrimitiveBatch and labels through the SpriteBatch in separate
            // Begin/End pairs, so the labels are drawn over the lines.
            m_PrimitiveBatch.Begin(PrimitiveType.LineList, m_GridParams.bLogicalOrScreenCoordinates);
            if (m_GridParams.bLogicalOrScreenCoordinates)
                DrawLogical();
            else
                DrawScreen();
            m_PrimitiveBatch.End();

            m_SpriteBatch.Begin();
            if (m_GridParams.bLogicalOrScreenCoordinates)
                DrawLogicalMarkers();
            else
                DrawScreenMarkers();
            m_SpriteBatch.End();
        }




        /// <summary>
        /// GRIDPARAMS is a class, so changes made through the returned object take effect on the
        /// next Draw; assigning a new GRIDPARAMS resets the coordinate mode to its default of
        /// logical unless the new object sets it.
        /// </summary>
        public GRIDPARAMS GridParams
        {
            get { return m_GridParams; }
            set { m_GridParams = value; }
        }

        public bool bDrawGrid
        {
            get { return m_bDrawGrid; }
            set { m_bDrawGrid = value; }
        }
    }
}
