/*
 * Two structs read license credits from an XML element, each constructor pulling named child
 * strings through HELPXML.GetString: one for sound credits and one for photo assets.
 * LicenseDescriptor replaces a null URL or License with an empty string, so those two fields are
 * never null after construction, while Title keeps whatever was returned.
 */
using System.Xml.Linq;


namespace Plank
{
    // license info for a sound, read from the sound licenses XML
    public struct SoundLicenseDescriptor
    {
        public string szAuthor;
        public string szAuthorURL;
        public string szSound;
        public string szSoundURL;

        /// <summary>
        /// Passes true for all four names, whereas LicenseDescriptor passes false for Title, URL
        /// and License.
        /// </summary>
        public SoundLicenseDescriptor(XElement root)
        {
            szSound = HELPXML.GetString(root, "Sound", true);
            szSoundURL = HELPXML.GetString(root, "SoundURL", true);
            szAuthor = HELPXML.GetString(root, "Author", true);
            szAuthorURL = HELPXML.GetString(root, "AuthorURL", true);
        }
    }

    // license info for a photo asset, read from the licenses XML
    public struct LicenseDescriptor
    {
        public const int UNSPECIFIED = -1;
        public string szAuthor;
        public string szTitle;
        public string szURL;
        public string szLicense;
        public string szAsset;

        public LicenseDescriptor(XElement root)
        {
            szAuthor = HELPXML.GetString(root, "Author", true);
            szTitle = HELPXML.GetString(root, "Title", false);
            szURL = HELPXML.GetString(root, "URL", false);
            if (szURL == null)
            {
                szURL = "";
            }
            szLicense = HELPXML.GetString(root, "License", false);
            if (szLicense == null)
            {
                szLicense = "";
            }
            szAsset = HELPXML.GetString(root, "Asset_Name", true);
        }
    }
}
