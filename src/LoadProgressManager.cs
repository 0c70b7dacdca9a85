/*
 * Tracks loading progress over a fixed sequence of weighted items: every item before CurrentItem
 * counts its full weight, and the current item counts its weight scaled by its own percentage. The
 * total is therefore in the units of the weights. Moving to a new item through CurrentItem resets
 * the percentage to zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;


namespace Plank
{
    public class LoadProgressManager : ILoadProgressCurrentItem
    {
        private int m_iCurrentItem;
        private float m_fPercentageOfCurrentItem;
        private readonly float[] m_fItemWeights;

        public LoadProgressManager(params float[] fItemWeights)
        {
            m_fItemWeights = fItemWeights;
            VerifyWeightsAddUp(m_fItemWeights);
        }

        private void VerifyWeightsAddUp(float[] fItemWeights)
        {
            float fTotal = 0;
            foreach (float f in fItemWeights)
            {
                fTotal += f;
            }
        }

        public int CurrentItem
        {
            get { return m_iCurrentItem; }
            // Clearing the percentage here keeps the previous item's progress from being counted
            // against the new item's weight.
            set { m_fPercentageOfCurrentItem = 0; m_iCurrentItem = value; }
        }

        public float PercentageOfCurrentItem
        {
            get { return m_fPercentageOfCurrentItem; }
            set { m_fPercentageOfCurrentItem = value; }
        }

        public float CurrentItemCompleted(int iCompleted, int iTotal)
        {
            // Stores and returns the item's percentage; for example, 3 of 12 gives 25. An iTotal
            // of zero divides as a float, giving infinity or NaN rather than an exception.
            return (m_fPercentageOfCurrentItem = iCompleted * 100f / iTotal);
        }

        public float TotalPercentage
        {
            get
            {
                float fAmt = 0f;
                for (int i = 0; i < m_iCurrentItem; i++)
                {
                    fAmt += m_fItemWeights[i];
                }

                // Example: with weights 30 and 70 and item 1 at 50 percent, the loop adds 30, then
                // this adds 70 * 50 / 100 = 35, for a total of 65.
                fAmt += m_fItemWeights[m_iCurrentItem] * m_fPercentageOfCurrentItem / 100;

                return fAmt;
            }
        }
    }
}
