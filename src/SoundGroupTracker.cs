using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;


namespace Plank
{
    /// <summary>
    /// Chooses which variation of a SoundGroup plays next. The count is taken once at construction,
    /// so later changes to the group are not seen.
    /// </summary>
    public class SoundGroupTracker
    {
        private SoundGroupPlayType m_SoundGroupPlayType;
        private int iNext;
        private int[] iOrder;
        int m_iCount;
        int m_iLastPlayed = -1;

        public SoundGroupTracker( SoundGroup soundGroup, SoundGroupPlayType SoundGroupPlayType)
        {
            m_iCount = soundGroup.Count;
            m_SoundGroupPlayType = SoundGroupPlayType;
            //create an array of ints so that we can track our shuffling, etc
            if (m_SoundGroupPlayType == SoundGroupPlayType.Shuffle)
            {
                // A count of 0 would make Random.Next(0) return 0 and give indexes into an empty
                // group, so the group needs at least one sound.
                iOrder = new int[m_iCount];
                Shuffle();
            }
            //iNext is our 'bookmark' ,which gets incremented each time
            if (m_SoundGroupPlayType == SoundGroupPlayType.OrderedFromRandom)
            {
                // Picks a random starting point, after which playback runs in order and wraps
                // around.
                iNext = HELPGENERIC.Random.Next(m_iCount);
            }
            else
            {
                iNext = 0;
            }
        }

        private void Shuffle()
        {
            //fill iOrder with numbers 0->(iCount-1), each number 
            //represeting the index of a version of the sound 
            for (int i = 0; i < m_iCount; i++)
            {
                iOrder[i] = i;
            }
            //Shuffle the array by repeatedly swapping a 
            //random index with the current (stepping) index
            for (int i = 0; i < m_iCount; i++)
            {
                // Swaps with any index, not just the ones not yet visited, so this is not a
                // Fisher-Yates shuffle and some orders come up more often than others.
                int iRandomSwap = HELPGENERIC.Random.Next(m_iCount);
                HELPGENERIC.Swap<int>(ref iOrder[i], ref iOrder[iRandomSwap]);
            }
        }

        public int GetNext()
        {
            switch (m_SoundGroupPlayType)
            {
                //return this one and then shuffle to the next
                case SoundGroupPlayType.Ordered:
                case SoundGroupPlayType.OrderedFromRandom:
                    {
                        int iCurrent = iNext++;
                        if (iNext >= m_iCount)
                        {
                            iNext = 0;
                        }
                        return iCurrent;
                    }//ordered
                case SoundGroupPlayType.Shuffle:
                    {
                        // With a single sound the reshuffle loop below would never end, because
                        // iOrder[0] would always equal the last sound.
                        if (m_iCount == 1)
                        {
                            return 0;
                        }
                        int i = iOrder[iNext];
                        //this sound is shuffled; choose the next index
                        if (++iNext >= m_iCount)
                        {
                            // The last entry of the old order is the sound being returned now, so
                            // the new order must not start with it.
                            int iLastShuffled = iOrder[iOrder.Length - 1];
                            //reshuffle the array and reset the iterator
                            do
                            {
                                Shuffle();
                            } while (iOrder[0] == iLastShuffled); // do not allow the selection at bottom to equal the selection _just_ played above. If that were to happen, there could be a double consecutive play of sounds played back to back
                            iNext = 0;
                        }
                        //return the one we just shuffled off
                        return i;
                    }//shuffle
                case SoundGroupPlayType.Random:
                    {
                        // The same index can come up twice in a row here.
                        return HELPGENERIC.Random.Next(m_iCount);
                    }//random
                case SoundGroupPlayType.RandomNoImmediateRepeats:
                    {
                        // With one sound the retry loop would never end.
                        if (m_iCount == 1)
                        {
                            return 0;
                        }
                        do
                        {
                            int iIndex = HELPGENERIC.Random.Next(m_iCount);
                            if (iIndex != m_iLastPlayed)
                            {
                                m_iLastPlayed = iIndex;
                                return (m_iLastPlayed);
                            }
                        } while (true);
                    }//randomnoimmediaterepeats
            }//switch on selection type
            // Only reached for a play type that has no case above.
            return 0;
        }
    }
}
