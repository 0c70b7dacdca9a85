/*
 * Checks the loading stage: once the host has started the game, the title screen has replaced the
 * loading screen and the shared assets are loaded. It also checks that scene textures are
 * deduplicated by name and that face-button input moves the loading screen's state. The private
 * loader members are reached through reflection, and global texture state is restored afterward.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Linq;
using Microsoft.Xna.Framework.Graphics;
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
            // The Plank1 animation is expected to hold three keyframes for each of
            // GLOBALSETTINGS.iAssumedBones bones.
            Assert.Equal(3 * GLOBALSETTINGS.iAssumedBones, plank.m_CustomAvatarAnimationDataProcessed.Keyframes.Count);
            Assert.Equal(10, GLOBALOBJECTS.TextureDictionary.Count);
            Assert.Equal(2, GLOBALOBJECTS.m_SoundLicenseDescriptors.Length);
        }

        [Fact]
        public void ScenesThatShareABackgroundShareItsTexture()
        {
            Dictionary<string, Texture2D> loaded = GLOBALOBJECTS.TextureDictionary;
            LoadingScreen loading = new LoadingScreen();
            SceneDescriptor scene = new SceneDescriptor(XElement.Parse("<SCENE><BACKGROUND>Bridge</BACKGROUND><FOREGROUND>BridgeRailing</FOREGROUND></SCENE>"));
            // Two copies of one descriptor give two scenes that name the same background and
            // foreground.
            typeof(LoadingScreen).GetField("m_SceneDescriptors", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(loading, new[] { scene, scene });
            try
            {
                // The private loader runs on the game thread through Run, with a progress manager
                // set to 100.
                m_Host.Run(() => typeof(LoadingScreen).GetMethod("LoadSceneTextures", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(loading, new object[] { m_Host.Game.Content, new LoadProgressManager(100f) }));
                // Each name is loaded once even though two scenes use it; the dictionary ends up
                // with just these two keys, so the finally block puts the full one back.
                Assert.Equal(new[] { "Bridge", "BridgeRailing" }, GLOBALOBJECTS.TextureDictionary.Keys);
            }
            finally
            {
                GLOBALOBJECTS.TextureDictionary = loaded;
            }
        }

        [Fact]
        public void AFaceButtonSkipsTheWarningToTheControllerDiagram()
        {
            LoadingScreen loading = new LoadingScreen();
            FieldInfo state = typeof(LoadingScreen).GetField("m_State", BindingFlags.NonPublic | BindingFlags.Instance);

            loading.HandleInput(MadeInput.Press(Keys.Enter));
            Assert.Equal("Warning", state.GetValue(loading).ToString());

            // After Enter the state reads Warning; Y moves it straight to Controller, and both are
            // compared by enum name.
            loading.HandleInput(MadeInput.Press(Buttons.Y));
            Assert.Equal("Controller", state.GetValue(loading).ToString());
        }
    }
}
