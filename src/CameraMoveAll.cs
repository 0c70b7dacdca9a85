/*
 * Blends a camera between two full settings (position, interest point, offset and field of view)
 * over a timed move run by the MoveBase base class. The constructor fixes both endpoints and the
 * interpolation style, and InitiateMoveAll starts the move for a given number of milliseconds. The
 * caller then polls GetNewSettings each frame to get the blend at the base class's current
 * LerpValue, and may retarget the interest point with UpdateDestination while the move runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Plank
{
    public class CameraMoveAll : MoveBase
    {
        private CameraAllSetting m_CameraLookInitial;
        private CameraAllSetting m_CameraLookDestination;
        private LerpType m_LerpType;

        /// <summary>
        /// simplest constructor, no multiple levels, NO LOOP
        /// </summary>
        /// <param name="Initial">starting position of object</param>
        /// <param name="Destination">ending position of object</param>
        /// <param name="lerpType">kind of interpolation used</param>
        public CameraMoveAll(CameraAllSetting Initial, CameraAllSetting Destination, LerpType lerpType)
        {
            m_CameraLookInitial = Initial;
            m_CameraLookDestination = Destination;

            m_LerpType = lerpType;
        }

        /// <summary>
        /// Sets move to start moving
        /// </summary>
        public void InitiateMoveAll(int iDurationMS)
        {
            Initiate(iDurationMS);
        }

        /// <summary>
        /// Replaces the destination with a copy that differs only in its interest point, so the
        /// camera can follow a moving target mid-move; the position, offset and FOV endpoints stay
        /// as built, and the next GetNewSettings call blends toward the new point at the current
        /// LerpValue.
        /// </summary>
        public void UpdateDestination(Vector3 vDestinationInterest)
        {
            m_CameraLookDestination = new CameraAllSetting(m_CameraLookDestination.Position,
                                                            vDestinationInterest,
                                                            m_CameraLookDestination.Offset,
                                                            m_CameraLookDestination.FOV);
        }

        public CameraAllSetting GetNewSettings()
        {
            float newValue = LerpValue;

            // LerpType.Linear blends every component with the XNA Lerp helpers, so FOV 40 to 60 at
            // LerpValue 0.5 gives 50; any other LerpType uses HELPMATH.SnappyLerp for position,
            // interest and FOV, while the offset is still blended linearly.
            return m_LerpType == LerpType.Linear ? new CameraAllSetting(Vector3.Lerp(m_CameraLookInitial.Position, m_CameraLookDestination.Position, newValue),
                                                                        Vector3.Lerp(m_CameraLookInitial.Interest, m_CameraLookDestination.Interest, newValue),
                                                                        Vector3.Lerp(m_CameraLookInitial.Offset, m_CameraLookDestination.Offset, newValue),
                                                                        MathHelper.Lerp(m_CameraLookInitial.FOV, m_CameraLookDestination.FOV, newValue))// linear lerp
                                                :
                                                new CameraAllSetting(HELPMATH.SnappyLerp(m_CameraLookInitial.Position, m_CameraLookDestination.Position, newValue),
                                                                     HELPMATH.SnappyLerp(m_CameraLookInitial.Interest, m_CameraLookDestination.Interest, newValue),
                                                                     Vector3.Lerp(m_CameraLookInitial.Offset, m_CameraLookDestination.Offset, newValue),
                                                                     HELPMATH.SnappyLerp(m_CameraLookInitial.FOV, m_CameraLookDestination.FOV, newValue));// "snappy" lerp
        }
    }
}
