using System.Reflection;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Plank.Tests
{
    [Collection("Game")]
    public class StartAndLoadTests
    {
        readonly GameHost m_Host;

        public StartAndLoadTests(GameHost host)
        {
            m_Host = host;
        }

        [Fact]
        public void LoadingHandsOverToTheTitleScreenWithEverythingLoaded()
        {
            // The host started Game1 and ticked it until the title screen came up.
            Assert.Contains(m_Host.Screens.GetScreens(), s => s is StartScreen);
            Assert.DoesNotContain(m_Host.Screens.GetScreens(), s => s is LoadingScreen);

            FullAnimation plank = GLOBALOBJECTS.SharedAnimations.GetFullAnimation("Plank1");
            Assert.True(plank.bIsLoaded);
            Assert.Equal(3 * GLOBALSETTINGS.iAssumedBones, plank.m_CustomAvatarAnimationDataProcessed.Keyframes.Count);
            Assert.Equal(10, GLOBALOBJECTS.TextureDictionary.Count);
            Assert.Equal(2, GLOBALOBJECTS.m_SoundLicenseDescriptors.Length);
        }

        [Fact]
        public void AFaceButtonSkipsTheWarningToTheControllerDiagram()
        {
            LoadingScreen loading = new LoadingScreen();
            FieldInfo state = typeof(LoadingScreen).GetField("m_State", BindingFlags.NonPublic | BindingFlags.Instance);

            loading.HandleInput(MadeInput.Press(Keys.Enter));
            Assert.Equal("Warning", state.GetValue(loading).ToString());

            loading.HandleInput(MadeInput.Press(Buttons.Y));
            Assert.Equal("Controller", state.GetValue(loading).ToString());
        }
    }
}
