/*
 * Builds one scene's settings from an XML element. It reads a trial flag from an attribute, one
 * AudioDescriptor per AUDIO child in document order, and the music, background, foreground,
 * field-of-view, avatar placement and lighting values from named children.
 */
using System;
using System.Xml.Linq;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Plank
{
    public class SceneDescriptor
    {
        public bool bAvailInTrial;
        public bool bMuteMusic;
        public string szBG;
        public string szFG;
        public AudioDescriptor[] AudioDescriptors;
        public Vector3 vAvatarRotation;	// X, Y in deg, Z in cm
        public Vector3 vAvatarPosition;	// X, Y in deg, Z in cm

        public float fFOV;
        public Vector3 vDirLightSource;	// X, Y, Z
        public Vector3 vcDirLight;	// R, G, B
        public Vector3 vcAmbLight;	// R, G, B

        public SceneDescriptor(XElement root)
        {
            // Only the attribute's presence counts; its value is never read, so trial="false"
            // still sets the flag.
            if (root.Attribute("trial") != null)
                bAvailInTrial = true;

            var x = from el in root.Elements("AUDIO") select el;

            // The query is enumerated twice, once by Count() and once by the loop, so the array
            // size and the fill agree.
            AudioDescriptors = new AudioDescriptor[x.Count()];
            int i = 0;
            foreach (XElement xeTemp in x)
            {
                AudioDescriptors[i] = new AudioDescriptor(xeTemp);
                i += 1;
            }

            bMuteMusic = HELPXML.GetBool(root, "MUTEMUSIC", false, false);
            szBG = HELPXML.GetString(root, "BACKGROUND", true);
            szFG = HELPXML.GetString(root, "FOREGROUND", false);
            // This overload returns NaN when FOV is missing.
            fFOV = HELPXML.GetFloat(root, "FOV");
            // Missing vector elements come back as zero vectors; present ones need all three
            // component children.
            vAvatarRotation = HELPXML.GetVector3(root, "ANGLE", VectorType.XYZ);
            vAvatarPosition = HELPXML.GetVector3(root, "POSITION", VectorType.XYZ);
            vDirLightSource = HELPXML.GetVector3(root, "LIGHTDIRECTION", VectorType.XYZ);
            vcDirLight = HELPXML.GetVector3(root, "LIGHTCOLORDIRECTIONAL", VectorType.RGB);
            vcAmbLight = HELPXML.GetVector3(root, "LIGHTCOLORAMBIENT", VectorType.RGB);
        }
    }
}
