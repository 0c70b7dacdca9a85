/*
 * Holds test settings as public fields that callers read and change directly. The constructor
 * supplies the default values.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Net;

namespace Plank
{
    public class TESTPARAMS
    {
        public string m_szStorageAbstractionFolder;
        public bool m_bUseRefRast;
        public int m_iRefWidth;
        public int m_iRefHeight;
        public double m_fTimingFactor;
        public NetworkSessionType m_NetworkSessionType;

        public TESTPARAMS()
        {
            m_szStorageAbstractionFolder = "DefaultFolderAbstraction";
            m_bUseRefRast = false;
            m_iRefWidth = 640;
            m_iRefHeight = 480;
            // SoundCollection sets pitch to the base-2 log of this value, so the default of 1.0
            // gives a pitch of 0.
            m_fTimingFactor = 1.0;
            m_NetworkSessionType = NetworkSessionType.SystemLink;
        }
    }
}
