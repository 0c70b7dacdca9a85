/*
 * Draws a band of picture rows that scrolls horizontally without end. ScrollingSpriteCollage keeps
 * three index permutations (TEXSETINDICES) laid side by side in each row. Update keeps the scroll
 * position within one set width, and each time it wraps, it rotates the permutations so the
 * picture at a given place does not jump, optionally reshuffling the set that just entered. Draw
 * maps each visible slot through its permutation to an entry of the texture array and draws that
 * entry's BG layer and, if present, its FG layer.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Xml.Serialization;

namespace Plank
{
    internal class TEXSETINDICES
    {
        /// <summary>
        /// A permutation of 0 to size-1 used to pick texture entries; only swaps change it, so it
        /// stays a permutation.
        /// </summary>
        public int[] iIndices;

        public TEXSETINDICES(int iSize)
        {
            iIndices = new int[iSize];
            InitInOrder();
        }

        private void InitInOrder()
        {
            for (int i = 0; i < iIndices.Length; i++)
                iIndices[i] = i;
        }

        public void Randomize()
        {
            for (int i = 0; i < iIndices.Length; i++)
            {
                int iRandIndex = HELPGENERIC.Random.Next(iIndices.Length - 1);
                HELPGENERIC.Swap(ref iIndices[i], ref iIndices[iRandIndex]);
            }
        }
    }

    public class ScrollingSpriteCollage
    {
        readonly TEXSET[] m_texSet;
        readonly int m_iActualItems;
        readonly int m_iNumRows;
        readonly float m_fTopAndBottomMargins;
        readonly float m_fSpacing;
        readonly int m_iNumSpaceRows;
        readonly int m_iRowSize;
        readonly float m_fSpriteHeight;
        readonly float m_fSpriteWidth;
        readonly float m_fRightSide;

        float m_fScrollSpeed;
        readonly bool m_bRandomizeEachCycle;

        float m_fScrollPos;
        TEXSETINDICES[] m_IndicesSets;

        public ScrollingSpriteCollage(TEXSET[] texSet, int iNumRows, float fTopAndBottomMargins, float fSpacing,
                                        float fScrollSpeed, bool bRandomizeInitially, bool bRandomizeEachCycle)
        {
            m_texSet = texSet;
            m_iNumRows = iNumRows;
            m_fTopAndBottomMargins = fTopAndBottomMargins;
            m_fSpacing = fSpacing;
            m_fScrollSpeed = fScrollSpeed;
            m_bRandomizeEachCycle = bRandomizeEachCycle;

            // Textures that do not fill a whole row are left out: 10 textures in 3 rows use 9,
            // giving a row size of 3.
            int iRemainder = m_texSet.Length % iNumRows;
            m_iActualItems = m_texSet.Length - iRemainder;

            m_iNumSpaceRows = m_iNumRows - 1;

            m_iRowSize = m_iActualItems / m_iNumRows;

            float fTotalVert = ScreenMath.m_vLogicalScreenDims.Y - 2 * m_fTopAndBottomMargins;
            // Example: a logical height of 10, margins of 1, spacing of 0.5 and 3 rows leave 8
            // units, so each sprite is (8 - 1) / 3, about 2.33 high, and 16/9 of that, about 4.15,
            // wide.
            m_fSpriteHeight = (fTotalVert - m_iNumSpaceRows * m_fSpacing) / m_iNumRows;

            m_fSpriteWidth = m_fSpriteHeight * 1.7777778f;

            // The width of one full set in a row, sprites plus spacing; the scroll position wraps
            // by this amount.
            m_fRightSide = m_iRowSize * (m_fSpriteWidth + m_fSpacing);

            //create the index sets
            m_IndicesSets = new TEXSETINDICES[3];
            for (int i = 0; i < 3; i++)
            {
                m_IndicesSets[i] = new TEXSETINDICES(m_iActualItems);
                if (bRandomizeInitially)
                    m_IndicesSets[i].Randomize();
            }
        }

        private void RotateSetsRight()
        {
            TEXSETINDICES temp = m_IndicesSets[m_IndicesSets.Length - 1];
            for (int i = m_IndicesSets.Length - 1; i > 0; i--)
            {
                m_IndicesSets[i] = m_IndicesSets[i - 1];
            }
            m_IndicesSets[0] = temp;
            if (m_bRandomizeEachCycle)
                m_IndicesSets[0].Randomize();
        }

        private void RotateSetsLeft()
        {
            TEXSETINDICES temp = m_IndicesSets[0];
            for (int i = 0; i < m_IndicesSets.Length - 1; i++)
            {
                m_IndicesSets[i] = m_IndicesSets[i + 1];
            }
            m_IndicesSets[m_IndicesSets.Length - 1] = temp;
            if (m_bRandomizeEachCycle)
                m_IndicesSets[m_IndicesSets.Length - 1].Randomize();
        }

        public void Update(GameTime gameTime)
        {
            m_fScrollPos += ((float)gameTime.ElapsedGameTime.TotalSeconds) * m_fScrollSpeed;
            // Keeps the position between -m_fRightSide and 0; jumping by about one set width while
            // rotating the sets keeps the drawn pictures roughly where they were.
            if (m_fScrollPos + m_fRightSide < 0)
            {
                m_fScrollPos = 0;
                RotateSetsLeft();
            }
            else if (m_fScrollPos > 0)
            {
                m_fScrollPos = -m_fRightSide;
                RotateSetsRight();
            }

        }


        public void Draw(SpriteBatch spriteBatch, Color c)
        {
            Vector2 vStartPos = (new Vector2(0 + m_fScrollPos, m_fTopAndBottomMargins + m_fSpriteHeight / 2)) - (ScreenMath.m_vLogicalScreenDims / 2);

            Vector2 vCurrPos = vStartPos;
            for (int iRow = 0; iRow < m_iNumRows; iRow++)
            {
                // Three sets side by side give three times the row size in slots; slots more than
                // a sprite width off screen are skipped but still advance X.
                for (int iItemInRow = 0; iItemInRow < m_iRowSize * 3; iItemInRow++)
                {
                    if (vCurrPos.X + m_fSpriteWidth >= ScreenMath.LeftOfScreen
                        && vCurrPos.X - m_fSpriteWidth <= ScreenMath.RightOfScreen)
                    {
                        int iSetIndex = iItemInRow / m_iRowSize;
                        // Each row reads its own slice of the permutation, so the rows of one set
                        // show different textures.
                        int iItemIndex = iRow * m_iRowSize + (iItemInRow % m_iRowSize);
                        int iTexIndex = m_IndicesSets[iSetIndex].iIndices[iItemIndex];
                        HELPSPRITE.DrawSpriteH(spriteBatch, m_texSet[iTexIndex].BG, m_fSpriteHeight, vCurrPos, 0, SpriteEffects.None, c);
                        if (m_texSet[iTexIndex].FG != null)
                            HELPSPRITE.DrawSpriteH(spriteBatch, m_texSet[iTexIndex].FG, m_fSpriteHeight, vCurrPos, 0, SpriteEffects.None, c);
                    }
                    vCurrPos.X += m_fSpriteWidth + m_fSpacing;
                }
                vCurrPos.X = vStartPos.X;
                vCurrPos.Y += m_fSpriteHeight + m_fSpacing;
            }
        }
    }
}
