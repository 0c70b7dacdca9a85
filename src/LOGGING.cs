#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Xna.Framework.Storage;
#endregion


namespace Plank
{
    /// <summary>
    /// Static class to log messages for debug purposes - does nothing for release build
    /// </summary>
    class LOGGING
    {
        // You can enable and disable categories.
        // Write all logs in lower - case

        static int _iLogLevel = GLOBALSETTINGS.iLogLevel;
        /// <summary>
        /// Category prefixes are off until EnableCategoryLogging turns them on.
        /// </summary>
        static bool m_bLogCategory = false;
        static int m_iCategorySpaces = 0;

        /// <summary>
        /// Null until SetCategories runs; while null, every category counts as enabled.
        /// </summary>
        static Dictionary<string, bool> m_Dictionary = null;
  
        /// <summary>
        /// indent debug messages
        /// </summary>
        [Conditional("DEBUG")]
        public static void Indent()
        {
            
        }
        /// <summary>
        /// unindent debug messages
        /// </summary>
        [Conditional("DEBUG")]
        public static void Unindent()
        {
        }


        /// <summary>
        /// Indent debug messages
        /// </summary>
        /// <param name="iLogLevel">log level OVerride</param>
        /// <param name="szString">Message to print</param>
        [Conditional("DEBUG")]
        public static void WriteLineC(int iLogLevel, string szString)
        {
            // Frame 1 is the caller of this method, so className names the class that called it.
            MethodBase m = new StackFrame(1).GetMethod();
            string className = m.DeclaringType.Name;
            WriteLine(className, iLogLevel, szString);
        }


        /// <summary>
        /// Print message in console
        /// </summary>
        /// <param name="szCat">Category</param>
        /// <param name="iLogLevel">Loglevel override</param>
        /// <param name="szString">String to print</param>
        [Conditional("DEBUG")]
        public static void WriteLine(string szCat, int iLogLevel, string szString)
        {

            //see if logged enabled for that category
            bool bEnabled = false;

            //lazy  init
            if ( m_Dictionary == null)
            {
                bEnabled = true;
            }

            if (!bEnabled)
            {
                string s = szCat.ToLower();
                // Categories are looked up in lower case; an unknown category counts as enabled.
                if (!(m_Dictionary.TryGetValue(s, out bEnabled)))
                    bEnabled = true;

            }
            if (bEnabled)
                WriteLineInternal(szCat, iLogLevel, szString);
        }


        /// <summary>
        /// Print message in console using stock category info, uses the loglevel of each category as specified 
        /// in categories above
        /// </summary>
        /// <param name="iLogLevel">Loglevel override</param>
        /// <param name="szString">String to print</param>
        [Conditional("DEBUG")]
        public static void WriteLine(int iLogLevel, string szString)
        {
        }

        /// <summary>
        /// Print message to channel "console" with optional category features
        /// 
        /// </summary>
        /// <param name="szOptionalCategory">Optional category to print, until that gets fully implemented, 
        /// we do it ourselves. To use always supply empty string here
        /// </param>
        /// <param name="iLogLevel">Loglevel override</param>
        /// <param name="szString">String to print</param>
        [Conditional("DEBUG")]
        public static void WriteLineInternal(string szOptionalCategory, int iLogLevel, string szString)
        {
            string sz="";
            
            if ( m_bLogCategory)
            {
                sz = szOptionalCategory;
                // The category is clipped or padded to exactly m_iCategorySpaces characters so
                // messages line up; with 4 spaces, "render" becomes "rend: ".
                if (sz.Length > m_iCategorySpaces)
                {
                    sz = sz.Substring(0, m_iCategorySpaces);
                }
                else
                    sz = sz.PadRight(m_iCategorySpaces);
            
                sz = sz + ": ";
            }

            // Lower levels are more important; a message passes when its level is at most
            // _iLogLevel, which is 2.
            if (iLogLevel <= _iLogLevel)
            {
                Console.WriteLine(sz + szString);
            }

        }

        /// <summary>
        /// Print message to error channel
        /// </summary>
        /// <param name="szString">String to print</param>
        [Conditional("DEBUG")]
        public static void WriteError( string szString)
        {
        }

        /// <summary>
        /// Print message to assert channel, break if condition is not satisfied
        /// </summary>
        /// <param name="bCondition">Boolean condition - if false triggers assert break</param>
        /// <param name="szString">String to print</param>
        [Conditional("DEBUG")]
        public static void Assert( bool bCondition, string szString)
        {
        }

        /// <summary>
        /// Calls to these methods are removed from non-DEBUG builds, so their arguments are not
        /// evaluated there.
        /// </summary>
        [Conditional("DEBUG")]
        public static  void Assert( bool bCondition)
        {
        }


        // log inner exceptions
        [Conditional("DEBUG")]
        public static  void LogGenericException( Exception e)
        {
            Exception eInner = e.InnerException;

            return;
        }

        [Conditional("DEBUG")]
        public static void EnableCategoryLogging(int iCategorySpaces)
        {
            m_iCategorySpaces = iCategorySpaces;
            m_bLogCategory = true;
            return;
        }


        [Conditional("DEBUG")]
        public static void DisableCategoryLogging()
        {
            m_bLogCategory = false;
            return;

        }


        [Conditional("DEBUG")]
        public static  void SetCategories( string[] p_szCategories)
        {
            // Calling this again replaces all categories and their flags. Categories that are the
            // same apart from case throw on Add.
            m_Dictionary = new Dictionary<string, bool>(p_szCategories.Length);

            foreach (string s in p_szCategories) // Loop through List with foreach
            {
                m_Dictionary.Add(s.ToLower(), true);
            }

            // The general entry is always added and enabled.
            m_Dictionary.Add(m_szGeneralString, true);
        }

        static void SetAllCategories(bool bValue)
        {
            if (m_Dictionary == null)
                return;

            // Keys are copied first, because writing through the indexer while iterating Keys
            // would invalidate the enumerator.
            string[] keys = m_Dictionary.Keys.ToArray<string>();

            foreach (string key in keys)
                m_Dictionary[key] = bValue;
        }

        [Conditional("DEBUG")]
        public static void EnableAllCategories()
        {
            SetAllCategories(true);
            return;
        }


        [Conditional("DEBUG")]
        public static void DisableAllCategories()
        {
            SetAllCategories(false);
            return;
        }



        static void SetCategory(string sz, bool bValue)
        {

            if (m_Dictionary == null)
                return;
            string s = sz.ToLower();
            // Unknown categories are ignored rather than added.
            if (!m_Dictionary.ContainsKey(s))
                return;


            m_Dictionary[s] = bValue;
        }
         [Conditional("DEBUG")]
        public static void EnableCategory(string sz)
        {
            SetCategory(sz, true);
        }


        [Conditional("DEBUG")]
        public static void DisableCategory(string sz)
        {
            SetCategory(sz, false);
        }

        static string m_szGeneralString = "------------------";
    }
}
