/*
 * Moves a camera interest point between two positions over a duration, reusing MoveBase's timing
 * and reading its LerpValue on each call.
 */
using Microsoft.Xna.Framework;

namespace Plank
{
    public class CameraMoveInterest : MoveBase
    {
        Vector3 m_vInitialInterest;
        Vector3 m_vDestinationInterest;

        public CameraMoveInterest()
            : base()
        {

        }

        public void InitiateInterestMove(Vector3 InitialInterest, Vector3 DestinationInterest,
            int iDurationMS)
        {
            m_vInitialInterest = InitialInterest;
            m_vDestinationInterest = DestinationInterest;
            base.Initiate(iDurationMS);
        }

        /// <summary>
        /// Vector3.Lerp gives start + (end - start) × LerpValue, so going from (0,0,0) to (10,0,0)
        /// at 0.25 yields (2.5,0,0); before InitiateInterestMove is called, both endpoints are zero
        /// vectors.
        /// </summary>
        public Vector3 GetNewInterestPosition()
        {
            float LerpValue = base.LerpValue;

            Vector3 LerpedInterest = Vector3.Lerp(m_vInitialInterest, m_vDestinationInterest,
                LerpValue);
            return LerpedInterest;
        }



    }
}
