/*
 * Holds the layout and look of one piece of text (font, string, position, colour, rotation,
 * origin, height and alignment) and keeps a line count in step with the string. The + operator
 * adds a TEXTANIMATION's position, rotation and height onto it.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace Plank
{
    public class TEXTINFO
    {
        public eFonts Font;
        string m_text;
        int m_iNumLines;

        public Vector2 position;
        public Color color;
        public float rotation;
        public Vector2 origin;
        public float height;
        public eAlignHoriz AlignHoriz;
        public eAlignVert AlignVert;

        static eFonts DefaultFont = eFonts.Pescadero_Bold;
        static Color DefaultColor = GLOBALSETTINGS.DefaultTextColor;

        public int NumLines
        {
            get
            {
                return m_iNumLines;
            }
        }
        public string text
        {
            get
            {
                return m_text;
            }
            set
            {
                m_text = value;
                // An empty string counts as one line and a string with one newline as two;
                // assigning null throws.
                m_iNumLines = m_text.Split(new char[] { '\n' }).Length;
            }
        }

        public TEXTINFO()
        {
            Initialize();
        }

        public void Initialize()
        {
            Font = DefaultFont;
            text = "";
            position = Vector2.Zero;
            color = DefaultColor;
            rotation = 0;
            origin = Vector2.Zero;
            height = 0;
            AlignHoriz = eAlignHoriz.Center;
            AlignVert = eAlignVert.Center;
        }

        public static TEXTINFO operator +(TEXTINFO ti1, TEXTANIMATION ta)
        {
            TEXTINFO ti = new TEXTINFO();
            // ti is replaced by ti1 itself, so the sums are written into ti1 and that same object
            // is returned.
            ti = ti1;
            ti.position = ti1.position + ta.position;
            ti.rotation = ti1.rotation + ta.rotation;
            ti.height = ti1.height + ta.height;
            return ti;
        }


    }
}
