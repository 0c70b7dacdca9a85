/*
 * Loads a fixed list of sprite fonts by name and keeps a pool of twenty reusable text slots for
 * text that persists between frames. LoadContent must run before anything else here, since it
 * fills the font array and builds the pool. One-off draws build a throwaway text set for each
 * call, while Add claims the first inactive slot and returns its index, which callers then pass to
 * SetAnimData and Remove. Update and Draw walk the pool and touch only active slots.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Plank
{
    /// <summary>
    /// Shared sprite fonts and a pool of text sets for drawing text.
    /// </summary>
    static class SharedFonts
    {
        //font indices into the m_Font array
        public static string[] m_szFontNames = { "F_Miramonte_Bold",
                                                 "F_Miramonte_Bold_NoKerning",
                                                 "Pescadero_Bold" };

        //member font array 
        public static SpriteFont[] m_Fonts;
        public static int m_iNumFontNames;

        //our list of text
        static private TEXTSET[] m_TextSet;
        static private int m_NumTextSets;
        static bool m_bLoaded = false;
        static public void LoadContent(Microsoft.Xna.Framework.Content.ContentManager ContentManager)
        {
            //get the number of spritefonts
            m_iNumFontNames = m_szFontNames.Length;

            //create an array of spritefonts and load each one
            m_Fonts = new SpriteFont[m_iNumFontNames];
            for (int i = 0; i < m_iNumFontNames; i++)
            {
                // Fonts load in array order, so a font's position in m_szFontNames is its index in
                // m_Fonts.
                m_Fonts[i] = ContentManager.Load<SpriteFont>(@"Fonts\" + m_szFontNames[i]);
            }

            //create an array of a few textsets
            m_NumTextSets = 20;
            // Every slot shares the same font array, so a slot can switch fonts without reloading
            // anything.
            m_TextSet = new TEXTSET[m_NumTextSets];
            for (int i = 0; i < m_NumTextSets; i++)
            {
                m_TextSet[i] = new TEXTSET(m_Fonts);
            }
            m_bLoaded = true;
        }

        public static SpriteFont GetSpritefontFromEnum(eFonts font)
        {
            // The enum value is cast straight to an array index, so each enum value gets the font
            // at the same position in m_szFontNames.
            return (m_Fonts[(int)font]);
        }

        public static void DrawStringScreen(SpriteBatch spriteBatch, eFonts font, string szText, Vector2 vScreenPosition, Color color, float fHeight, eAlignHoriz AlignHoriz, eAlignVert AlignVert, bool SpriteBatchBeginEnd)
        {
            // Screen coordinates are converted to logical ones here, because DrawString takes
            // logical positions.
            Vector2 vPosition = ScreenMath.ScreenToLogicalPos(vScreenPosition);
            DrawString(spriteBatch, font, szText, vPosition, color, fHeight, AlignHoriz, AlignVert, SpriteBatchBeginEnd);
        }
        public static void DrawStringScreen(SpriteBatch spriteBatch, eFonts font, string szText, Vector2 vScreenPosition, Color color, float fHeight, eAlignHoriz AlignHoriz, eAlignVert AlignVert)
        {
            Vector2 vPosition = ScreenMath.ScreenToLogicalPos(vScreenPosition);
            DrawString(spriteBatch, font, szText, vPosition, color, fHeight, AlignHoriz, AlignVert, true);
        }

        public static void DrawString(SpriteBatch spriteBatch, eFonts font, string szText, Vector2 vRealPosition, Color color, float fHeight, eAlignHoriz AlignHoriz, eAlignVert AlignVert)
        {
            DrawString(spriteBatch, font, szText, vRealPosition, color, fHeight, AlignHoriz, AlignVert, true);
        }

        public static void DrawString(SpriteBatch spriteBatch, eFonts font, string szText, Vector2 vRealPosition, Color color, float fHeight, eAlignHoriz AlignHoriz, eAlignVert AlignVert, bool SpriteBatchBeginEnd)
        {
            // A fresh text set is built so that one-off text never takes or disturbs a pool slot.
            TEXTSET TempText = new TEXTSET(m_Fonts);
            TempText.Initialize();
            TempText.SetText(font, szText, vRealPosition, color, 0.0f, Vector2.Zero, fHeight, AlignHoriz, AlignVert);
            TempText.Draw(spriteBatch, SpriteBatchBeginEnd);
            TempText = null;
        }

        public static float StringLengthFromHeight(string szString, eFonts font, float fHeight)
        {
            SpriteFont sf = GetSpritefontFromEnum(font);
            Vector2 vScreenSize = sf.MeasureString(szString);
            Vector2 vLogicalSize = ScreenMath.ScreenToLogicalSize(vScreenSize);
            // Measuring gives the text's natural size; scaling it to the wanted height also scales
            // the width. For example, a logical size of 200 by 40 with fHeight 20 gives a scale of
            // 0.5 and a length of 100.
            float scale = fHeight / vLogicalSize.Y;
            return scale * vLogicalSize.X;
        }

        //add new text
        static public int Add(eFonts Font, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, eAlignHoriz AlignHoriz, eAlignVert AlignVert)
        {
            // Scans in index order, so the lowest free slot is reused first.
            for (int i = 0; i < m_NumTextSets; i++)
            {
                if (m_TextSet[i].m_bActive == false)
                {
                    m_TextSet[i].Initialize();
                    m_TextSet[i].SetText(Font, text, position, color, rotation, origin, scale, AlignHoriz, AlignVert);
                    return(i);
                }
            }
            // Returns -1 when all twenty slots are active, so a caller must check the result
            // before using it as an index.
            return (-1);
        }

        static public void SetAnimData(int iText, Vector2 position, float rotation, float scale)
        {
            m_TextSet[iText].SetAnimData(position, rotation, scale);
        }

        //remove
        static public void Remove(int i)
        {
            // Only indices at or beyond the pool size are ignored. Initialize resets the slot in
            // the same way Add resets it before reuse.
            if (i >= m_NumTextSets) { return; }
            m_TextSet[i].Initialize();
        }
        static public void RemoveAll( int i)
        {
            for (i = 0; i < m_NumTextSets; i++)
            {
                Remove(i);
            }
        }

        //update textsets
        static public void Update()
        {
            for (int i = 0; i < m_NumTextSets; i++)
            {
                if (m_TextSet[i].m_bActive)
                {
                    m_TextSet[i].Update();
                }
            }
        }
        //draw all our text
        static public void Draw(SpriteBatch spriteBatch, bool SpriteBatchBeginEnd)
        {
            for (int i = 0; i < m_NumTextSets; i++)
            {
                if (m_TextSet[i].m_bActive)
                {
                    m_TextSet[i].Draw(spriteBatch, SpriteBatchBeginEnd);
                }
            }
        }
    }
}
