using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace Plank
{
    /// <summary>
    /// Used for recording and playing back test commands.
    /// Used to convert from a command such as "7:STARTME" into its 2 (or N) parts: "szCommand=7" and "szParam[0]=STARTME"
    /// </summary>
    public class TESTCOMMANDSTRING
    {

        /// <summary>
        /// Sets the length of every later szParam array. GetWholeCommandString loops over this
        /// count, so lowering it after instances exist drops trailing parameters.
        /// </summary>
        public static int g_iMaxCommandParams = 2;		// MUST be 2 or more.

        public string szCommand;
        public string[] szParam;


        public TESTCOMMANDSTRING()
        {
            szParam = new string[g_iMaxCommandParams];
        }

        /// <summary>
        /// Rebuilds "command:param0:param1". It stops at the first null or empty parameter, so any
        /// parameters after a gap are not included.
        /// </summary>
        public string GetWholeCommandString()
        {
            string sz;
            sz = szCommand;
            for (int i = 0; i < g_iMaxCommandParams; i++)
            {
                if ((szParam[i] == "") || (szParam[i] == null))
                    break;	// none left

                sz += ":" + szParam[i];
            }

            return sz;
        }

    }
}
