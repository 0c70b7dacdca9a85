/*
 * Static helpers for the game: case-insensitive string tests, number parsing that catches
 * exceptions, lookups over the signed-in gamers, marketplace and avatar access, conversions
 * between ticks, beats and TimeSpan, text formatting for times, percentages and vectors, and small
 * generic array utilities. Apart from the shared Random and the not-signed-in label, the methods
 * keep no state, so they can be called in any order. TryToShowMarketplace hands back a
 * GuideWatcher that the caller must update to learn when the Guide closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Plank
{
    class HELPGENERIC
    {
        #region Strings

        /// <summary>
        /// Ordinal comparison that ignores case, so culture rules do not apply; two null strings
        /// compare equal.
        /// </summary>
        public static bool StringsAreIdenticalI(string sz1, string sz2)
        {
            return (string.Compare(sz1, sz2, StringComparison.OrdinalIgnoreCase) == 0);
        }
        public static int StringCompareI(string sz1, string sz2)
        {
            return (string.Compare(sz1, sz2, StringComparison.OrdinalIgnoreCase));
        }
        public static bool IsValid(string sz)
        {
            return (!IsEmptyOrNull(sz));
        }
        public static bool IsEmptyOrNull(string sz)
        {
            if (sz == null)
                return true;
            if (sz == "")
                return true;

            return false;
        }

		/// <summary>
		/// Any exception from int.Parse, such as on null, empty or out-of-range text, gives false
		/// with the output set to 0.
		/// </summary>
		public static bool TryParseStringToInt(string p_szInput, out int p_iRetVal)
		{
			int iRetVal = 0;
			bool bSuccess = false;

			try
			{
				iRetVal = int.Parse(p_szInput);
				bSuccess = true;
			}
			catch
			{
				iRetVal = 0;
				bSuccess = false;
			}

			p_iRetVal = iRetVal;
			return bSuccess;
		}
		public static bool TryParseStringToDouble(string p_szInput, out double p_fRetVal)
		{
			double fRetVal = 0;
			bool bSuccess = false;

			try
			{
				fRetVal = double.Parse(p_szInput);
				bSuccess = true;
			}
			catch
			{
				fRetVal = 0;
				bSuccess = false;
			}

			p_fRetVal = fRetVal;
			return bSuccess;
		}
		/// <summary>
		/// Returns the text after the last backslash; with no backslash LastIndexOf gives -1, so
		/// the whole string comes back. Example: "a\b.txt" gives "b.txt".
		/// </summary>
		public static string FileNameFromFullPath(string sz)
		{
			return sz.Substring(sz.LastIndexOf('\\') + 1);
		}
        /// <summary>
        /// Returns the first signed-in gamer in list order who is on Live and allowed online
        /// sessions, or null.
        /// </summary>
        public static SignedInGamer FindEligibleSignedInGamer()
        {
            for (int i = 0; i < Gamer.SignedInGamers.Count; ++i)
            {
                if (Gamer.SignedInGamers[i].IsSignedInToLive && Gamer.SignedInGamers[i].Privileges.AllowOnlineSessions)
                {
                    return Gamer.SignedInGamers[i];
                }
            }
            return null;
        }
        /// <summary>
        /// True only if the gamer at that controller index is on Live and has purchase privileges;
        /// an absent gamer gives false.
        /// </summary>
        public static bool CanPlayerPurchase(PlayerIndex pi)
        {
            for (int i = 0; i < Gamer.SignedInGamers.Count; ++i)
            {
                if (Gamer.SignedInGamers[i].PlayerIndex == pi && Gamer.SignedInGamers[i].IsSignedInToLive && Gamer.SignedInGamers[i].Privileges.AllowPurchaseContent)
                {
                    return true;
                }
            }
            return false;
        }
        public static SignedInGamer IsPlayerSignedIn(int iPlayerIndex)
        {
            return IsPlayerSignedIn((PlayerIndex)iPlayerIndex);
        }
        /// <summary>
        /// Returns the signed-in gamer at that index, or null when none matches.
        /// </summary>
        public static SignedInGamer IsPlayerSignedIn(PlayerIndex pi)
        {
            for (int i = 0; i < Gamer.SignedInGamers.Count; ++i)
            {
                if (Gamer.SignedInGamers[i].PlayerIndex == pi)
                {
                    return Gamer.SignedInGamers[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Opens the marketplace only for a player allowed to purchase and returns a watcher whose
        /// callback fires once the Guide closes; otherwise it shows a message box and returns null,
        /// so callers must check for null.
        /// </summary>
        public static GuideWatcher TryToShowMarketplace(ScreenManager screenManager, PlayerIndex playerIndex, EventHandler<EventArgs> GuideExitHandler)
        {
            if (CanPlayerPurchase(playerIndex))
            {
                Guide.ShowMarketplace(playerIndex);
                return new GuideWatcher(GuideExitHandler);

            }
            else
            {
                screenManager.AddScreen(new MessageBoxScreen(GLOBALSETTINGS.szCannotPurchase, GLOBALSETTINGS.CannotPurchaseFont, GLOBALSETTINGS.fMsgBoxCannotPurchaseHeight), playerIndex);
                return null;

            }
        }
        /// <summary>
        /// Blocks the calling thread, polling IsCompleted until the asynchronous avatar request
        /// finishes, and then ends the request.
        /// </summary>
        public static AvatarDescription GetAvatarDescriptionSynch(SignedInGamer signedInGamer)
        {
            IAsyncResult ar = AvatarDescription.BeginGetFromGamer(signedInGamer, null, null);
            do{} while (!ar.IsCompleted);
            return AvatarDescription.EndGetFromGamer(ar);
        }
        public static string NotSignedInString = "Not signed in";
        /// <summary>
        /// Falls back to a random avatar when nobody is signed in at that index or the fetched
        /// description is not valid; the name is the gamertag or NotSignedInString.
        /// </summary>
        public static AVATARTOADD GetAvatarToAdd(PlayerIndex index)
        {
            SignedInGamer signedInGamer = HELPGENERIC.IsPlayerSignedIn(index);

            // If the player is not signed in, generate a random avatar
            AvatarDescription avatarDescription;
            if (signedInGamer != null)
            {
                avatarDescription = HELPGENERIC.GetAvatarDescriptionSynch(signedInGamer);
                if (!avatarDescription.IsValid)
                    avatarDescription = AvatarDescription.CreateRandom();
            }
            else
            {
                avatarDescription = AvatarDescription.CreateRandom();
            }
            return new AVATARTOADD()
            {
                avatarDescription = avatarDescription,
                szDisplayName = signedInGamer != null ? signedInGamer.Gamertag : NotSignedInString
            };
        }
        public static Random Random = new Random();
        #endregion

        /// <summary>
        /// Integer arithmetic truncates. Example: 600000000 ticks at tempo 120 gives
        /// 2*600000000*120/600000000 = 240, and BeatsToTicks(240, 120) returns 600000000 again.
        /// </summary>
        public static int TicksToBeats(long lTicks, long lTempo)
        {
            return (int)((2 * lTicks * lTempo) / 600000000);
        }
        public static long BeatsToTicks(long lBeats, long lTempo)
        {
            return (long)(lBeats * 600000000 / lTempo / 2);
        }
        /// <summary>
        /// A mouth move spans half the ticks of a beat at the same tempo: 240 moves at tempo 120
        /// give 300000000 ticks.
        /// </summary>
        public static TimeSpan MouthMovesToTimeSpan(long lMoves, long lTempo)
        {
            long lTicks = BeatsToTicks(lMoves, lTempo) / 2;
            return new TimeSpan(lTicks);
        }
        public static TimeSpan BeatsToTimeSpan(long lBeats, long lTempo)
        {
            long lTicks = BeatsToTicks(lBeats, lTempo);
            return new TimeSpan(lTicks);
        }

        /// <summary>
        /// Scales by 100 and rounds to a whole number: 0.256 gives "26%".
        /// </summary>
        public static string StringPercent(double fPercentage)
        {
            return string.Format("{0:0.}%", fPercentage * 100);
        }

        /// <summary>
        /// Formats whole seconds and the millisecond part padded to four digits, with the sign put
        /// in front once. Example: -1.5 seconds gives "-1:0500", and -0.5 seconds gives "-0:0500"
        /// because the sign comes from Ticks, not from the seconds.
        /// </summary>
        public static string String(TimeSpan ts)
        {
            int seconds = Math.Abs((int)ts.TotalSeconds);
            int milliseconds = Math.Abs(ts.Milliseconds);
            string sz = seconds.ToString() + ":" + milliseconds.ToString("D4");
            if (ts.Ticks < 0)
            {
                sz = "-" + sz;
            }
            return sz;
        }
        public static string String(GameTime gt)
        {
            return String(gt.TotalGameTime);
        }
        /// <summary>
        /// Each component is printed with three decimals, and every part, the last included, ends
        /// with ", ".
        /// </summary>
        public static string String(Vector3 v)
        {
            string sz = "";
            sz += "X: (" + v.X.ToString("F3") + "), ";
            sz += "Y: (" + v.Y.ToString("F3") + "), ";
            sz += "Z: (" + v.Z.ToString("F3") + "), ";
            return sz;
        }

        /// <summary>
        /// Null, or a name Enum.IsDefined does not find, gives default(T). IsDefined matches case
        /// exactly, so the case-insensitive Parse only runs on names already spelled with the right
        /// case.
        /// </summary>
        public static T EnumFromString<T>(string sz, bool bAssertOnFailure)
        {
            if (sz == null)
            {
                return default(T);
            }
            bool bHasEnum = Enum.IsDefined(typeof(T), sz);;
            if (bHasEnum)
            {
                return (T)Enum.Parse(typeof(T), sz, true);
            }
            return default(T);
        }
        /// <summary>
        /// Orders by turn first; moves are compared only when the turns tie.
        /// </summary>
        public static int CompareTurnsAndMoves(
            long lTurn1, int iMove1,
            long lTurn2, int iMove2)
        {
            // -1 means 1 is earlier
            // 1 means 2 is earlier
            // 0 means they are identical
            if (lTurn1 < lTurn2)
                return -1;
            if (lTurn1 > lTurn2)
                return 1;
            if (iMove1 < iMove2)
                return -1;
            if (iMove1 > iMove2)
                return 1;
            return 0;
        }

        [System.Diagnostics.Conditional("DEBUG")]
        public static void AssertNoDupes<T>(List<T> l1) where T : IComparable<T>
        {
        }
        public static void Swap<T>(ref T t1, ref T t2)
        {
            T tTemp = t1;
            t1 = t2;
            t2 = tTemp;
            return;
        }

        /// <summary>
        /// Compares every element with the first, and a null counts as equal only to another null.
        /// Arrays with zero or one element return true.
        /// </summary>
        public static bool AllObjectsInArrayAreEqual<T>(T[] array) where T : IComparable<T>
        {
            for (int i = 1; i < array.Length; ++i)
            {
                if (array[0] != null)
                {
                    if (array[i] == null)
                        return false;
                    if (array[0].CompareTo(array[i]) != 0)
                        return false;
                }
                else
                {
                    if (array[i] != null)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the first index whose element compares equal to item, or -1; CompareTo is called
        /// on item, so item must not be null.
        /// </summary>
        public static int FindIndexOfItemInArray<T>(T[] array, T item) where T : IComparable<T>
        {
            for (int i = 0; i < array.Length; ++i)
            {
                if (item.CompareTo(array[i]) == 0)
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Splits at the end of the last occurrence of the first listed pattern found: the first
        /// string runs through the pattern and the second holds the rest. With no pattern found,
        /// the first string is the whole input and the second is empty.
        /// </summary>
        public static string[] SplitURL(string szIncoming)
        {
            string[] patternsBeforeAmpersand = { 
                        "flickr.com/photos/",
            };

            bool bHadSplit = false;
            int id = -1;
            foreach (string sz in patternsBeforeAmpersand)
            {
                // Contains is case-sensitive while LastIndexOf ignores case, so the pattern must
                // appear in matching case for a split to happen.
                if (szIncoming.Contains(sz))
                {
                    id = szIncoming.LastIndexOf(sz, StringComparison.OrdinalIgnoreCase);
                    if (id != -1)
                    {
                        id += sz.Length;
                        bHadSplit = true;
                        break;
                    }
                }
            }

            string[] retVal = new string[2];
            if (bHadSplit)
            {
                retVal[0] = szIncoming.Substring(0, id);
                retVal[1] = szIncoming.Substring(id, szIncoming.Length - id);
            }
            else
            {
                retVal[0] = szIncoming;
                retVal[1] = "";
            }
            return retVal;
        }
    }
}
