/*
 * Holds one fixed camera setup (position, point of interest, an interest offset and a field of
 * view) as a struct whose values are set only by its constructor and read through getters; a
 * default instance holds zeros.
 */
using Microsoft.Xna.Framework;

namespace Plank
{
    public struct CameraAllSetting
    {
        public CameraAllSetting(Vector3 vPosition, Vector3 vInterest, Vector3 vIntOffset, float fFOV)
        {
            m_vPosition = vPosition;
            m_vInterest = vInterest;
            m_vOffset = vIntOffset;
            m_fFOV = fFOV;
        }

        public Vector3 Position
        {
            get { return m_vPosition; }
        }
        public Vector3 Interest
        {
            get { return m_vInterest; }
        }
        public Vector3 Offset
        {
            get { return m_vOffset; }
        }
        public float FOV
        {
            get { return m_fFOV; }
        }

        Vector3 m_vPosition;
        Vector3 m_vInterest;
        Vector3 m_vOffset;
        float m_fFOV;
    }
}
