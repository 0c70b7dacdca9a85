/*
 * Reads one sound's settings from the child elements of an XML element into a value-type record.
 * Anything absent gets a default: false for looping, UNSPECIFIED for both delays, zero for both
 * pans and a global setting for volume.
 */
using System.Xml.Linq;
using Microsoft.Xna.Framework;

namespace Plank
{
    public struct AudioDescriptor
    {
        /// <summary>
        /// Stored in iAudioMinDelay or iAudioMaxDelay when the matching element is absent, so a
        /// real delay can be told apart from a missing one.
        /// </summary>
        public const int UNSPECIFIED = -1;

        public string szName;
        public bool bLooping;
        public int iAudioMinDelay;
        public int iAudioMaxDelay;
        public float fAudioMinPan;
        public float fAudioMaxPan;
        public float fVolume; //0.0 to 1.0

        public AudioDescriptor(XElement root)
        {
            szName = HELPXML.GetString(root, "NAME", true);
            bLooping = HELPXML.GetBool(root, "LOOPING", false, false);

            iAudioMinDelay = HELPXML.GetInt(root, "AUDIOMINDELAY", false, UNSPECIFIED);
            iAudioMaxDelay = HELPXML.GetInt(root, "AUDIOMAXDELAY", false, UNSPECIFIED);
            fAudioMinPan = HELPXML.GetFloat(root, "AUDIOMINPAN", false, 0.0f);
            fAudioMaxPan = HELPXML.GetFloat(root, "AUDIOMAXPAN", false, 0.0f);
            fVolume = HELPXML.GetFloat(root, "VOLUME", false, GLOBALSETTINGS.fDefaultVolumeSound);
        }
    }
}
