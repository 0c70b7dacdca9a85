using System;
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;

namespace Plank
{
    /// <summary>
    /// class containing static methods related to file I/O
    /// </summary>
    class HELPSTORAGE
    {
        /// <summary>
        /// Probes by opening the title file; any open failure counts as absent, and the stream is
        /// closed at once when found.
        /// </summary>
        public static bool FileExists(string szFilename)
        {
            Stream stream = FileOpen(szFilename);
            if (null != stream)
            {
                stream.Close();
                return true;
            }
            else
            {
                return false;
            }
        }
        public static Stream FileOpen(string szFilename)
        {
            Stream stream = null;

            // Every exception from the open is swallowed, so callers only ever see a null stream
            // on failure.
            try
            {
                stream = TitleContainer.OpenStream(szFilename);
            }
            catch (Exception)
            {
            }

            return stream;
        }

        /// <summary>
        /// Given NON-Abstracted filename, return the platform-specific full path. Return empty string on failure.
        /// </summary>
        /// <param name="p_szFilename"></param>
        /// <returns></returns>
        public static String GetFullPathFromFilename(StorageDevice p_StorageDevice, string p_szFilename, out StorageContainer p_StorageContainer)
        {
            // This overload always passes false for abstraction.
            bool bUseAbstraction = false;
            return GetFullPathFromFilename(p_StorageDevice, p_szFilename, bUseAbstraction, out p_StorageContainer);
        }

        /// <summary>
        /// Given filename, return the platform-specific full path. Return empty string on failure.
        /// </summary>
        /// <param name="p_szFilename"></param>
        /// <returns></returns>
        public static String GetFullPathFromFilename(
            StorageDevice p_StorageDevice,
            string p_szFilename, bool bUseAbstraction,
            out StorageContainer p_StorageContainer)
        {
            String szFullPath;
            GetFullPathAndStorageContainerFromFilename(
                p_StorageDevice,
                p_szFilename, bUseAbstraction,
                out szFullPath, out p_StorageContainer);
            return szFullPath;
        }

        /// <summary>
        /// Given filename, return the platform-specific full path. Return empty string on failure.
        /// </summary>
        /// <param name="p_szFilename"></param>
        /// <returns></returns>
        public static bool GetFullPathAndStorageContainerFromFilename(
            StorageDevice p_StorageDevice,
            string p_szFilename, bool bUseAbstraction,
            out String p_szFullPath,
            out StorageContainer p_StorageContainer)
        {
            // As written this always reports success with an empty path and a null container, so
            // callers must not rely on either value.
            bool bSuccess = true;

            p_szFullPath = "";
            p_StorageContainer = null;

            return bSuccess;
        }

    }
}
