/*
 * Describes a camera's placement around its point of interest as a distance and two angles, phi
 * and theta. It is built from explicit values or from a position and interest, turned back into an
 * offset vector through HELPMATH, and blended toward another setting either in place with a linear
 * step or into a new value with HELPMATH's snappy interpolation.
 */
using Microsoft.Xna.Framework;

namespace Plank
{
    public struct CameraRotationSettings
    {
        public float Phi
        {
            get
            {
                return m_fPhi;
            }
            set
            {
                m_fPhi = value;
            }
        }
        

        public Vector3 GetVectorToCamera( )
        {
            return HELPMATH.GetVectorFromDistanceAndAngles( m_fDistance,m_fPhi, m_fTheta  );
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CameraRotationSettings(Vector3 vCameraPosition, Vector3 vCameraInterest)
        {
            // All fields are assigned before an instance method is called, as a C# struct
            // constructor must do.
            m_fDistance=0;
            m_fPhi = 0;
            m_fTheta=0;
            SetBasedOnPositionAndInterest( vCameraPosition, vCameraInterest);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CameraRotationSettings(float p_fDistance,  float p_fPhi,float p_fTheta)
        {
            m_fDistance=0;
            m_fPhi=0;
            m_fTheta=0;
            Set( p_fDistance, p_fPhi, p_fTheta);
        }



        public void SetBasedOnPositionAndInterest(Vector3 vCameraPosition, Vector3 vCameraInterest)
        {
            m_fDistance = (vCameraInterest - vCameraPosition).Length();
            m_fPhi = HELPMATH.PhiBetweenTwoPoints(vCameraInterest, vCameraPosition);
            m_fTheta = HELPMATH.ThetaBetweenTwoPoints(vCameraInterest, vCameraPosition);
        }

        public void Set(float p_fDistance,  float p_fPhi,float p_fTheta)
        {
            m_fDistance = p_fDistance;
            m_fPhi = p_fPhi;
            m_fTheta = p_fTheta;

        }

        /// <summary>
        /// Changes this value in place; each of the three numbers is interpolated on its own as a
        /// plain float, so with f = 0.5 a distance of 10 moving toward 20 becomes 15.
        /// </summary>
        public void MovePartwayTo(CameraRotationSettings c2, float f)
        {
            m_fDistance = MathHelper.Lerp(m_fDistance, c2.m_fDistance,f ); 
            m_fPhi = MathHelper.Lerp(m_fPhi, c2.m_fPhi,f );
            m_fTheta = MathHelper.Lerp(m_fTheta, c2.m_fTheta,  f);
        }


        /// <summary>
        /// Returns a new value and leaves both inputs unchanged.
        /// </summary>
        public static  CameraRotationSettings SnappyLerp(CameraRotationSettings c1, CameraRotationSettings c2, float f)
        {
            return new CameraRotationSettings()
            {
                m_fDistance = HELPMATH.SnappyLerp(c1.m_fDistance, c2.m_fDistance, f),
                m_fPhi = HELPMATH.SnappyLerp(c1.m_fPhi, c2.m_fPhi, f),
                m_fTheta = HELPMATH.SnappyLerp(c1.m_fTheta, c2.m_fTheta, f)
            };
        }

        float m_fDistance  ;
        float m_fPhi  ;
        float m_fTheta ;
    }
}
