/*
 * Gathers program-wide shared objects (graphics device, message components, sounds, animations,
 * textures and the game) as static fields of one class. Nothing here gives them values, so each
 * reads null until other code assigns it, and readers such as SharedEffects and AvatarGroup depend
 * on that happening first.
 */
#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion
namespace Plank
{
    class GLOBALOBJECTS
    {



        // ------------------- Global Objects ------------

        public static GraphicsDevice GraphicsDevice;

        public static MessageListComponent DebugMessageComponent;
        
        public static MessageListComponent BuyMsgComponent;

        public static PrimitiveBatch PrimitiveBatch;
        public static TESTSETTINGSMANAGER TestSettingsManager;
        public static TESTPARAMS TestParams;
        public static TestExecutorComponent TestExecutorComponent;
        public static GridComponent[] GridComponent;
        public static SoundCollection Sounds;
        public static SharedAnimations SharedAnimations;

        public static Dictionary<string, Texture2D> TextureDictionary;

        public static SoundLicenseDescriptor[] m_SoundLicenseDescriptors;


        public static Game1 Game;


    }
}
