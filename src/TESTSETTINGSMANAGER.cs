#if DEBUG
#define ENABLE_TESTSETTINGS
#else
#undef ENABLE_TESTSETTINGS
#endif
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using System.IO;
using Microsoft.Xna.Framework.Storage;

namespace Plank
{
    public class TESTSETTINGSMANAGER
    {
        const string g_szStorageAbstractionFolderParam = "FolderAbstraction";

        const string g_szRefRastParam = "RefRast";
        const string g_szRefWidthParam = "RefWidth";
        const string g_szRefHeightParam = "RefHeight";
        const string g_szSettingsFilenameParam = "SettingsFilename";
        const string g_szNetworkSessionTypeParam = "NetworkSessionType";
        const string g_szDefaultSettingsFilename = "DefaultSettings.txt";
        const string g_szTimingFactorParam = "TimingFactor";

        TESTPARAMS m_CommandLineParams;
        List<TESTCOMMANDSTRING> m_TestCommandList;
        bool m_bInitialized;
        public TESTSETTINGSMANAGER()
        {
            m_CommandLineParams = new TESTPARAMS();
            m_TestCommandList = new List<TESTCOMMANDSTRING>();
            m_bInitialized = false;
        }
        // Returns true if the Argument was known and processed, false otherwise.
        bool CheckAnArgForKnownValue(string szArg)
        {
            string szBuf = "";
            if (ParseArgumentForSetting(szArg, g_szRefRastParam, ref szBuf))
            {
                m_CommandLineParams.m_bUseRefRast = true;
                return true;
            }
            if (ParseArgumentForSetting(szArg, g_szRefWidthParam, ref m_CommandLineParams.m_iRefWidth))
            {
                return true;
            }
            if (ParseArgumentForSetting(szArg, g_szRefHeightParam, ref m_CommandLineParams.m_iRefHeight))
            {
                return true;
            }
            if (ParseArgumentForSetting(szArg, g_szStorageAbstractionFolderParam, ref m_CommandLineParams.m_szStorageAbstractionFolder))
            {
                return true;
            }
            if (ParseArgumentForSetting(szArg, g_szTimingFactorParam, ref m_CommandLineParams.m_fTimingFactor))
            {
                return true;
            }
            string szNetworkSessionType = "systemlink";
            if (ParseArgumentForSetting(szArg, g_szNetworkSessionTypeParam, ref szNetworkSessionType))
            {
                switch ((szNetworkSessionType ?? "").ToLower())
                {
                    case "local":
                        m_CommandLineParams.m_NetworkSessionType = NetworkSessionType.Local;
                        break;
                    case "systemlink":
                        m_CommandLineParams.m_NetworkSessionType = NetworkSessionType.SystemLink;
                        break;
                    case "playermatch":
                        m_CommandLineParams.m_NetworkSessionType = NetworkSessionType.PlayerMatch;
                        break;
                    case "ranked":
                        m_CommandLineParams.m_NetworkSessionType = NetworkSessionType.Ranked;
                        break;
                    default:
                        break;
                }
                return true;
            }
            return false;
        }
        bool TurnArgumentIntoTestCommand(string szArgument, out TESTCOMMANDSTRING TestCommand)
        {
            TESTCOMMANDSTRING tcs = new TESTCOMMANDSTRING();
            TestCommand = tcs;
            string[] szSplit = szArgument.Split(new char[] { ':' });
            if (szSplit.Length == 0)
            {
                return false;
            }
            if (szSplit.Length > TESTCOMMANDSTRING.g_iMaxCommandParams + 1)
            {
                return false;
            }
            if (szSplit.Length >= 1)
            {
                tcs.szCommand = szSplit[0];
            }
            for (int iSubParam = 1; iSubParam < szSplit.Length; iSubParam++)
            {
                tcs.szParam[iSubParam - 1] = szSplit[iSubParam];
            }
            TestCommand = tcs;
            return true;
        }
        [System.Diagnostics.Conditional("DEBUG")]
        void ActuallyReadTheFile(string[] szCommandLineArgs)
        {
            if (szCommandLineArgs == null)
            {
                szCommandLineArgs = new string[0];
            }
            string[] szArgs;
            string szSettingsFilenameFromCommandLine = FindParamValueFromCommandLine(szCommandLineArgs, g_szSettingsFilenameParam);
            if (szSettingsFilenameFromCommandLine == "")
            {
                szSettingsFilenameFromCommandLine = g_szDefaultSettingsFilename;
            }
            if (HELPSTORAGE.FileExists(szSettingsFilenameFromCommandLine))
            {
                szArgs = ReadAllLinesFromFile(szSettingsFilenameFromCommandLine);
            }
            else
            {
                szArgs = szCommandLineArgs;
            }
            for (int i = 0; i < szArgs.Length; i++)
            {
                TESTCOMMANDSTRING tcs;
                if (!CheckAnArgForKnownValue(szArgs[i]))
                {
                    if (TurnArgumentIntoTestCommand(szArgs[i], out tcs))
                    {
                        m_TestCommandList.Add(tcs);
                    }
                }
            }
        }
        [System.Diagnostics.Conditional("DEBUG")]
        public void ParseAndStoreCommandLineParams(string[] szCommandLineArgs)
        {
            ActuallyReadTheFile(szCommandLineArgs);
            m_bInitialized = true;
        }
        public List<TESTCOMMANDSTRING> GetTestCommandList()
        {
            return m_TestCommandList;
        }
        public TESTPARAMS GetTestParams()
        {
            return m_CommandLineParams;
        }
        /* 
         * Looks for a value in the format "xxx" or "xxx:yyy"
         * Returns True if it found the param to begin with.
         * If it returned True, then
         *          p_szParamValue is null in the first case, or
         *          p_szParamValue is yyy in the second case if it was not null.
         */
        bool ParseArgumentForSetting(string p_szArg, string p_szParameter, ref string p_szParamValue)
        {
            string szParameter = p_szParameter.ToLower();
            string szArg = p_szArg.ToLower();
            if (szArg.Contains(szParameter))
            {
                if (szArg.Contains(":"))
                {
                    if (p_szParamValue != null)
                    {
                        string[] szCommands = szArg.Split(new char[] { ':' });
                        p_szParamValue = szCommands[1];
                    }
                    return true;
                }
                else
                {
                    p_szParamValue = null;
                    return true;
                }
            }
            return false;
        }
        bool ParseArgumentForSetting(string p_szArg, string p_szParameter, ref int p_iValue)
        {
            string szValue = "";
            if (ParseArgumentForSetting(p_szArg, p_szParameter, ref szValue))
            {
                int iValue;
                if (HELPGENERIC.TryParseStringToInt(szValue, out iValue))
                {
                    p_iValue = iValue;
                    return true;
                }
            }
            return false;
        }
        bool ParseArgumentForSetting(string p_szArg, string p_szParameter, ref double p_fValue)
        {
            string szValue = "";
            if (ParseArgumentForSetting(p_szArg, p_szParameter, ref szValue))
            {
                double fValue;
                if (HELPGENERIC.TryParseStringToDouble(szValue, out fValue))
                {
                    p_fValue = fValue;
                    return true;
                }
            }
            return false;
        }
        // Checks the arguments for the value XXX. If one is "XXX:YYY" then it returns YYY, otherwise the empty string.
        string FindParamValueFromCommandLine(string[] args, string p_szParameter)
        {
            string szParameter = p_szParameter.ToLower();
            for (int i = 0; i < args.Length; i++)
            {
                string szArg = args[i].ToLower();
                if (szArg.Contains(szParameter) && szArg.Contains(":"))
                {
                    string[] szCommands = szArg.Split(new char[] { ':' });
                    return szCommands[1];
                }
            }
            return "";
        }
        string[] ReadAllLinesFromFile(string szFileName)
        {
            System.IO.Stream fileStream = HELPSTORAGE.FileOpen(szFileName);
            StreamReader readFile = new StreamReader(fileStream);
            List<string> linesList = new List<string>();
            while (!readFile.EndOfStream)
            {
                linesList.Add(readFile.ReadLine());
            }
            readFile.Close();
            fileStream.Close();
            return linesList.ToArray();
        }
    }
}
