using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Plank
{
    /// <summary>
    /// Debug drawing wrapper. Every draw call carries Conditional("DEBUG"), so in other builds
    /// those calls and the evaluation of their arguments are removed from the caller.
    /// </summary>
    public class PrimitiveBatchDebug : IDisposable
    {
        PrimitiveBatch m_PrimitiveBatch;

        /// <summary>
        /// Initializes a new instance of the <see cref="PrimitiveBatchDebug"/> class.
        /// </summary>
        public PrimitiveBatchDebug(GraphicsDevice graphicsDevice, Vector2 vLogicalScreenDimensions)
        {
        }

        #region IDisposable implementation
        public void Dispose() { }
        #endregion
        /// <summary>
        /// Gets/Sets the current defualt colour.
        /// If you are not doing per-line/vertex colours, set this default to your required colour before each Begin() call.
        /// </summary>
        /// <value>The color of the default.</value>
        public Color DefaultColor
        {
            get
            {
                // Always reports white, and the setter stores nothing.
                return Color.White;
            }
            set
            {
            }
        }
        public bool HasBegun
        {
            get { return false; }
        }
        /// <summary>
        /// In DEBUG builds this forwards to m_PrimitiveBatch, which the constructor shown never
        /// assigns.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public void Begin(PrimitiveType primitiveType, bool bLogicalCoordinates)
        {
            m_PrimitiveBatch.Begin(primitiveType, bLogicalCoordinates);
        }
        [System.Diagnostics.Conditional("DEBUG")]
        public void DrawBox(Vector2 vTopLeft, Vector2 vBottomRight, Color color)
        {
            m_PrimitiveBatch.DrawBox(vTopLeft, vBottomRight, color);
        }
        [System.Diagnostics.Conditional("DEBUG")]
        public void DrawBox(Vector2 vTopLeft, Vector2 vBottomRight)
        {
            m_PrimitiveBatch.DrawBox(vTopLeft, vBottomRight);
        }
        //! Draw a rect 
        //####INPUT###			:
        //rect	   rect that we want to draw
        [System.Diagnostics.Conditional("DEBUG")]
        public void DrawRect(Rectangle rect, Color color)
        {
            m_PrimitiveBatch.DrawRect(rect, color);
        }
        [System.Diagnostics.Conditional("DEBUG")]
        public void DrawRect(Rectangle rect)
        {
            m_PrimitiveBatch.DrawRect(rect);
        }

        [System.Diagnostics.Conditional("DEBUG")]
        public void DrawFloatRect(FloatRect fr, Color color)
        {
            // A FloatRect is drawn as a box from its upper-left corner to its lower-right corner.
            m_PrimitiveBatch.DrawBox(fr.UpperLeft, fr.LowerRight, color);
        }
        [System.Diagnostics.Conditional("DEBUG")]
        public void DrawFloatRect(FloatRect fr)
        {
            m_PrimitiveBatch.DrawBox(fr.UpperLeft, fr.LowerRight);
        }
        [System.Diagnostics.Conditional("DEBUG")]
        public void AddVertex(Vector2 vertex, Color color)
        {
            m_PrimitiveBatch.AddVertex(vertex, color);
        }
        [System.Diagnostics.Conditional("DEBUG")]
        public void AddVertex(Vector2 vertex)
        {
            m_PrimitiveBatch.AddVertex(vertex);
        }
        [System.Diagnostics.Conditional("DEBUG")]
        public void DrawLine(Vector2 v1, Vector2 v2, Color color)
        {
            m_PrimitiveBatch.DrawLine(v1, v2, color);
        }
        [System.Diagnostics.Conditional("DEBUG")]
        public void DrawLine(Vector2 v1, Vector2 v2)
        {
            m_PrimitiveBatch.DrawLine(v1, v2);
        }
        [System.Diagnostics.Conditional("DEBUG")]
        public void End()
        {
            m_PrimitiveBatch.End();
        }
        /// <summary>
        /// Draw the accumulated primatives.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public void Draw(bool bFlush)
        {
            m_PrimitiveBatch.Draw(bFlush);
        }
        /// <summary>
        //! Draw the accumulated primatives without doing a flush
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public void DrawNoFlush()
        {
            m_PrimitiveBatch.DrawNoFlush();
        }
        /// <summary>
        //! Flush the currently batched primatives to screen, and discard the batch, but DON'T end the batch
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public void Flush()
        {
            m_PrimitiveBatch.Flush();
        }
    }
}
