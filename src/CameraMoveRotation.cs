using Microsoft.Xna.Framework;

namespace Plank
{
    /// <summary>
    /// This class handles rotating the camera from where it sits to where it needs to go.
    /// Used when a new scene type is entered and the camera has to move
    /// </summary>
    public class CameraMoveRotation : MoveBase
    {
        public CameraMoveRotation()
        {
            m_CRSFrom = new CameraRotationSettings();
            m_CRSTo = new CameraRotationSettings();
            m_CRSMid = new CameraRotationSettings();
        }

        /// <summary>
        /// The start is taken from the live camera and the target from CRS. m_CRSTo keeps a
        /// reference to CRS, so the Phi wrap below changes the caller's object.
        /// </summary>
        public void InitiateRotationToCurrentTarget(Vector3 CameraPosition, Vector3 CameraInterest,
                                                    CameraRotationSettings CRS, int iDurationMS)
        {
            m_CRSFrom.SetBasedOnPositionAndInterest(CameraPosition, CameraInterest);
            m_CRSTo = CRS;
            // Subtracting 2π when the target Phi leads by more than π keeps the sweep at most π in
            // that direction. For example, from 0.1 to 6.0 it becomes 0.1 to about -0.28.
            if (m_CRSTo.Phi - m_CRSFrom.Phi > MathHelper.Pi)
                m_CRSTo.Phi -= MathHelper.TwoPi;
            m_CameraInterest = CameraInterest;

            Initiate(iDurationMS);
        }

        /// <summary>
        /// The position is rebuilt every call from the lerp value of the move timer. The interest
        /// point stays fixed during the move, so the camera orbits around it.
        /// </summary>
        public Vector3 GetNewCameraPosition()
        {
            float f = LerpValue;
            m_CRSMid = CameraRotationSettings.SnappyLerp(m_CRSFrom, m_CRSTo, f);
            Vector3 vCameraToInterest = m_CRSMid.GetVectorToCamera();
            return m_CameraInterest + vCameraToInterest;
        }

        private CameraRotationSettings m_CRSFrom;
        private CameraRotationSettings m_CRSTo;
        private CameraRotationSettings m_CRSMid;
        private Vector3 m_CameraInterest;

    }
}
