using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Plank
{
    /// <summary>
    /// Collects vertices for line lists or triangle lists between Begin and End and draws them in
    /// batches through a BasicEffect.
    /// </summary>
    public class PrimitiveBatch : IDisposable
    {
        private const int DefaultBufferSize = 500;

        // The vertex array that collects the batch before it is drawn,
        // filled with the platform agnostic vertex type we are using.
        private VertexPositionColor[] vertices = new VertexPositionColor[DefaultBufferSize];
        private int positionInBuffer = 0;

        private BasicEffect basicEffect;
        private GraphicsDevice device;
        // How the data in the vertex array will be interpreted.
        private PrimitiveType primitiveType;
        private int numVertsPerPrimitive;
        private bool hasBegun = false;
        private bool isDisposed = false;

        private bool bHasAutoFlushed = false;

        private bool bLogicalCoordinates = true;


        private Color defaultColor = Color.White;


        /// <summary>
        /// Constructs a new PrimitiveBatch and sets up all of the underlying
        /// resources we will need.
        /// </summary>
        /// <param name="graphicsDevice">The graphics device we'll use to display things.</param>
        public PrimitiveBatch(GraphicsDevice graphicsDevice, Vector2 vLogicalScreenDimensions)
        {
            if (graphicsDevice == null)
            {
                throw new ArgumentNullException("graphicsDevice");
            }

            device = graphicsDevice;

            // Create the BasicEffect and set its rendering modes.
            // Specify that we'll be using vertex coloring, since our vertex
            // type is position and color.
            basicEffect = new BasicEffect(graphicsDevice);
            basicEffect.VertexColorEnabled = true;
            // Maps pixel coordinates onto the viewport with the origin at the top left and y
            // growing downward, matching sprite coordinates.
            basicEffect.Projection = Matrix.CreateOrthographicOffCenter(0,
                graphicsDevice.Viewport.Width,     // left, right
                graphicsDevice.Viewport.Height, 0,     // bottom, top
                0, 1);
        }


        /// <summary>
        /// Tells the GPU to release any resources we have created on its
        /// behalf. Whoever creates the stuff should be responsible for
        /// cleaning it up.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the BasicEffect is released; the graphics device belongs to the caller and is left
        /// alone.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && (!isDisposed))
            {
                if (basicEffect != null)
                {
                    basicEffect.Dispose();
                }
                isDisposed = true;
            }
        }

        public Color DefaultColor
        {
            get { return defaultColor; }
            set
            {
                defaultColor = value;
            }
        }

        /// <summary>
        /// Returns if we are between Begin and End, use this to catch bad code!
        /// </summary>
        public bool HasBegun
        {
            get { return hasBegun; }
        }

        /// <summary>
        /// Sets up everything we need to do primitive batching. Call this
        /// before you call AddVertex and Flush. Prepares the graphics card
        /// for rendering our batch.
        /// </summary>
        /// <param name="primitiveType">The kind of primitives we'll be
        /// rendering, such as lines or triangles.</param>
        /// <param name="bLogicalCoordinates">Whether vertices are given in
        /// logical coordinates and must be converted to screen positions.</param>
        public void Begin(PrimitiveType primitiveType, bool bLogicalCoordinates)
        {
            if (hasBegun)
            {
                throw new InvalidOperationException
                    ("End must be called before Begin can be called again.");
            }

            // These types are unsupported, and would require special handling
            if ((primitiveType == PrimitiveType.LineStrip) ||
                (primitiveType == PrimitiveType.TriangleStrip))
            {
                throw new NotSupportedException
                    ("The specified primitiveType is not supported by PrimitiveBatch.");
            }

            this.bLogicalCoordinates = bLogicalCoordinates;
            this.primitiveType = primitiveType;
            numVertsPerPrimitive = NumVertsPerPrimitive(primitiveType);

            // Apply the effect's pass so the batch is rendered with it.
            (basicEffect as BasicEffect).CurrentTechnique.Passes[0].Apply();

            hasBegun = true;
        }

        /// <summary>
        /// Adds four separate segments, which is eight vertices, so Begin must have used LineList
        /// for this to draw an outline.
        /// </summary>
        public void DrawBox(Vector2 vTopLeft, Vector2 vBottomRight, Color color)
        {
            Vector2 vTopRight = new Vector2(vBottomRight.X, vTopLeft.Y);
            Vector2 vBottomLeft = new Vector2(vTopLeft.X, vBottomRight.Y);

            
            AddVertex(vTopLeft, color);
            AddVertex(vTopRight, color);

            AddVertex(vTopRight, color);
            AddVertex(vBottomRight, color);

            AddVertex(vBottomRight, color);
            AddVertex(vBottomLeft, color);

            AddVertex(vBottomLeft, color);
            AddVertex(vTopLeft, color);
        }
        public void DrawBox(Vector2 vTopLeft, Vector2 vBottomRight)
        {
            DrawBox(vTopLeft, vBottomRight, defaultColor);
        }

        /// <summary>
        /// Works like DrawBox but takes a Rectangle; same LineList requirement.
        /// </summary>
        public void DrawRect(Rectangle rect, Color color)
        {
            AddVertex(new Vector2(rect.Left, rect.Top), color);
            AddVertex(new Vector2(rect.Right, rect.Top), color);

            AddVertex(new Vector2(rect.Right, rect.Top), color);
            AddVertex(new Vector2(rect.Right, rect.Bottom), color);

            AddVertex(new Vector2(rect.Right, rect.Bottom), color);
            AddVertex(new Vector2(rect.Left, rect.Bottom), color);

            AddVertex(new Vector2(rect.Left, rect.Bottom), color);
            AddVertex(new Vector2(rect.Left, rect.Top), color);
        }
        public void DrawRect(Rectangle rect)
        {
            DrawRect(rect, defaultColor);
        }
        

        public void AddVertex(Vector2 vertex, Color color)
        {
            if (!hasBegun)
            {
                throw new InvalidOperationException
                    ("Begin must be called before AddVertex can be called.");
            }

            // An auto-flush may happen only on a primitive boundary so a line or triangle is never
            // split across two draws. With lines and 500 slots it fires when positionInBuffer is
            // 498, because 498 + 2 is not below 500.
            bool bPrimStartsHere = ((positionInBuffer % numVertsPerPrimitive) == 0);
            // The check is strict, so the last slot always stays free and the array index below
            // stays in range.
            bool bAtLeastEnoughRoomForAnotherPrimitiveInBuffer = ((positionInBuffer + numVertsPerPrimitive) < vertices.Length);

            //do auto-flush only when predictably safe
            if (bPrimStartsHere == true && bAtLeastEnoughRoomForAnotherPrimitiveInBuffer == false)
            {
                bHasAutoFlushed = true;
                ActuallyDraw();
                Flush();
                // Flush clears hasBegun, so it is set again to let the caller go on adding
                // vertices in the same batch with no new Begin.
                hasBegun = true;
            }
           
            Vector2 vTransformedVertex = default(Vector2);
            if(bLogicalCoordinates == true)
            {
                // Logical coordinates are converted to screen pixels here, once per vertex, before
                // they reach the pixel-based projection.
                vTransformedVertex = ScreenMath.LogicalToScreenPos(vertex);

            }
            else
            {
                vTransformedVertex = vertex;
            }


            vertices[positionInBuffer].Position = new Vector3(vTransformedVertex, 0);
            vertices[positionInBuffer].Color = color;
            positionInBuffer++;
        }
        public void AddVertex(Vector2 vertex)
        {
            AddVertex(vertex, defaultColor);
        }




        

        /// <summary>
        /// Adds a new line to the batch of lines to be rendered.
        /// This function uses 2 vertices (v1 and v2).
        /// </summary>
        /// <param name="v1">One end of the line.</param>
        /// <param name="v2">The other end of the line.</param>
        /// <param name="color">The color of the line.</param>
        public void DrawLine(Vector2 v1, Vector2 v2, Color color)
        {
            AddVertex(v1, color);
            AddVertex(v2, color);
        }
        /// <summary>
        /// Adds a new line in the default color to the batch of lines 
        /// to be rendered. This function uses 2 vertices (v1 and v2).
        /// </summary>
        /// <param name="v1">One end of the line.</param>
        /// <param name="v2">The other end of the line.</param>
        public void DrawLine(Vector2 v1, Vector2 v2)
        {
            DrawLine(v1, v2, defaultColor);
        }

        /// <summary>
        /// Renders everything that has been buffered to the graphics card,
        /// and optionally flushes the buffer afterwards.
        /// </summary>
        public void Draw(bool bFlush)
        {
            if (!hasBegun)
            {
                throw new InvalidOperationException
                    ("Begin must be called before End can be called.");
            }

            // Draw whatever the user wanted us to draw
            ActuallyDraw();

            if (bFlush)
            {
                Flush();
            }
        }
        public void End()
        {
            Draw(true);
        }
        public void DrawNoFlush()
        {
            Draw(false);
        }
        
        /// <summary>
        /// Empties the buffer and ends the current batch, so that Begin
        /// must be called again before the next set of AddVertex calls.
        /// </summary>
        public void Flush()
        {
            // Resetting hasBegun here means Begin must be called again after End.
            positionInBuffer = 0;
            hasBegun = false;
            bHasAutoFlushed = false;
        }


        void ActuallyDraw()
        {
            if (!hasBegun)
            {
                throw new InvalidOperationException
                    ("Begin must be called before Flush can be called.");
            }

            // No sense drawing if you haven't drawn anything.
            if (positionInBuffer != 0)
            {
                // This is how many primitives we are going to draw, which is
                // the number of vertices we've been working on divided by how
                // many vertices each primitive needs.
                int primitiveCount = positionInBuffer / numVertsPerPrimitive;

                device.DrawUserPrimitives
                    (primitiveType, vertices, 0, primitiveCount);
            }
        }

        private static int NumVertsPerPrimitive(PrimitiveType primitive)
        {
            int numVertsPerPrimitive;
            switch (primitive)
            {
                case PrimitiveType.LineList:
                    numVertsPerPrimitive = 2;
                    break;
                case PrimitiveType.TriangleList:
                    numVertsPerPrimitive = 3;
                    break;
                default:
                    throw new InvalidOperationException
                        ("primitive is not valid");
            }
            return numVertsPerPrimitive;
        }
    }
}
