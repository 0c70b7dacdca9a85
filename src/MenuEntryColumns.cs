using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;

namespace Plank
{
    /// <summary>
    /// Decorates a MenuEntry to perform the drawing with left-aligned columns
    /// </summary>
    class MenuEntryColumns : MenuEntry
    {
        /// <summary>
        /// Column x positions in the order they were added; tab-separated field i of the text is
        /// drawn at entry i.
        /// </summary>
        List<float> m_Columns;  // x coordinates of the columns

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="szTitle"></param>
        public MenuEntryColumns(string szTitle)
            : base(szTitle)
        {
            m_Columns = new List<float>();
        }

        /// <summary>
        /// Add a column at the specified position
        /// </summary>
        /// <param name="fXCoordinate"></param>
        public void AddColumn(float fXCoordinate)
        {
            m_Columns.Add(fXCoordinate);
        }

        /// <summary>
        /// Add columns at the specified positions
        /// </summary>
        /// <param name="fXCoordinates"></param>
        public void AddColumns(float[] fXCoordinates)
        {
            // Each float widens to double and back to float, so the values added are the ones
            // passed in.
            foreach (double d in fXCoordinates)
            {
                float f = (float)d;
                m_Columns.Add(f);
            }
        }

        public void SetSpecificColor(Color? p_SpecificColor)
        {
            m_SpecificColor = p_SpecificColor;
        }

        /// <summary>
        /// Overrides the base draw function to draw columns if there are any
        /// </summary>
        /// <param name="screen"></param>
        /// <param name="position"></param>
        /// <param name="isSelected"></param>
        public override void Draw(ScreenManager screenManager, Vector2 position, Color p_color,
            float fTotalAlpha, eAlignHoriz p_just, bool isSelected, bool bEnlargeSelected)
        {
            // Without a column for each tab field, the entry draws as a plain one.
            if (text.Split(new char[] { '\t' }).Length > m_Columns.Count)
            {
                base.Draw(screenManager, position, p_color, fTotalAlpha, p_just, isSelected, bEnlargeSelected);
                return;
            }

            SpriteBatch spriteBatch = screenManager.SpriteBatch;

            Color color;
            float fScale;
            eAlignHoriz alignment;

            // Draw the text itself.
            GetTextProperties(
                ref position, ref p_color, fTotalAlpha, p_just, bEnlargeSelected,
                out color, out fScale, out alignment);

            SpriteFont font = SharedFonts.GetSpritefontFromEnum(m_FontMenuEntryText);
            // Every tab starts a new column; the check above leaves a column for each field.
            String[] rgColumns = text.Split(new char[] { '\t' });

            for (int i = 0; i < rgColumns.Length; i++)
            {
                // Each field gets the x of its column and keeps the y that GetTextProperties
                // produced.
                position.X = m_Columns[i];
                // Each field is cleaned against the entry font on its own before drawing.
                String szCleanedText = GetCleanedText(rgColumns[i], font);
                SharedFonts.DrawString(spriteBatch, m_FontMenuEntryText, szCleanedText, position, color, fScale, alignment, eAlignVert.Top, false);
            }

            // Draw help text if selected.
            if (isSelected)
                DrawHelpText(spriteBatch, m_FontMenuEntryHelpText, helptext, fTotalAlpha, false);
        }
    }
}
