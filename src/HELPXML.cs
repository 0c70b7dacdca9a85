/*
 * Static readers that fetch a typed value from a named child of an XML element and return a
 * caller-supplied alternate when that child is absent. Present elements are converted with the
 * XElement explicit casts, so malformed text throws rather than falling back.
 */
using System;
using System.Xml.Linq;
using Microsoft.Xna.Framework;

namespace Plank
{
    internal class HELPXML
    {
        /// <summary>
        /// Child element names for the two vector layouts; GetVector3 reads the colour set when its
        /// flag is true and the position set otherwise.
        /// </summary>
        static string[] colorElements = new string[3] { "R", "G", "B" };
        static string[] vectorElements = new string[3] { "X", "Y", "Z" };

        public static bool GetBool(XElement root, string szElementName, bool bAssertFound, bool bDefaultValue)
        {

            XElement xeTemp = root.Element(szElementName);
            if (xeTemp == null)
            {
                return bDefaultValue;
            }

            string s = (string)xeTemp;
            // Matching ignores case, so "Yes" and "TRUE" both give true; any other text falls
            // through to the default below.
            switch (s.ToLower())
            {
                case "yes":
                case "true":
                    return true;
                case "no":
                case "false":
                    return false;
            }
            return bDefaultValue;
        }

        public static int GetInt(XElement root, string szElementName)
        {
            // With this overload a missing element reads as -1.
            return GetInt(root, szElementName, true, -1);
        }
        public static int GetInt(XElement root, string szElementName, bool bAssertFound, int iAlternate)
        {

            XElement xeTemp = root.Element(szElementName);
            if (xeTemp == null)
            {
                return iAlternate;
            }
            // The explicit cast parses with XmlConvert, so the text must be culture-invariant and
            // non-numeric text throws instead of returning iAlternate.
            return (int)xeTemp;
        }

        public static float GetFloat(XElement root, string szElementName)
        {
            // NaN marks a missing element here; callers can detect it with float.IsNaN.
            return GetFloat(root, szElementName, true, float.NaN);
        }
        public static float GetFloat(XElement root, string szElementName, bool bAssertFound, float fAlternate)
        {

            XElement xeTemp = root.Element(szElementName);
            if (xeTemp == null)
            {
                return fAlternate;
            }
            return (float)xeTemp;
        }

        public static string GetString(XElement root, string szElementName, bool bAssertFound)
        {
            // The explicit string cast yields null for a missing element, so this returns null
            // rather than throwing.
            string szReturn = (string)root.Element(szElementName);

            return szReturn;
        }


        public static T GetEnum<T>(XElement root, string szElementName, bool bAssertFound, T Alternate)
        {
            string szReturn = (string)root.Element(szElementName);
            // A missing element (null) or an empty one selects the alternate.
            if (string.IsNullOrEmpty(szReturn))
            {
                return Alternate;
            }
            return HELPGENERIC.EnumFromString<T>(szReturn, true);
        }

        public static Vector3 GetVector3(XElement root, string szElementName, VectorType vType)
        {
            // RGB selects the R, G and B children; every other VectorType selects X, Y and Z.
            return GetVector3(root, szElementName, vType == VectorType.RGB);
        }
        public static Vector3 GetVector3(XElement root, string szElementName, bool bIsColorOrVector)
        {
            //determine if RGB or XYZ
            string[] arrayIdentifiers = bIsColorOrVector ? colorElements : vectorElements;

            XElement xeTemp = root.Element(szElementName);
            if (xeTemp == null)
            {
                // A missing vector element gives (0, 0, 0).
                return Vector3.Zero;
            }

            Vector3 v3Return = new Vector3();
            // Once the parent exists, each component child must exist too: the explicit float cast
            // throws when its element is null.
            v3Return.X = (float)xeTemp.Element(arrayIdentifiers[0]);
            v3Return.Y = (float)xeTemp.Element(arrayIdentifiers[1]);
            v3Return.Z = (float)xeTemp.Element(arrayIdentifiers[2]);

            return v3Return;
        }
    }
}
