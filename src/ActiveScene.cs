/*
 * Runs one playable scene: it applies the scene's lighting, pose and field of view to an avatar,
 * plays the scene's background sound groups, and drives a focus state machine from button presses.
 * The constructor replaces zero descriptor values with global defaults, builds one sound player
 * per audio descriptor, and allocates a full-size and a reduced-size render target. Each Update
 * ticks the sounds, copies the stored scene values onto the avatar and camera, advances the
 * avatar, and then advances the focus state. The focus state's callback switches the grunt and
 * groan sounds, spring settings, facial expression and gamepad vibration. Draw and DrawAvatarsOnly
 * compose into the full-size target and, when blurring, downsample through the small target before
 * drawing to the back buffer tinted with the menu colour.
 */
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;

namespace Plank
{
    public class ActiveScene
    {
        /// <summary>
        /// States of the focus cycle; the callback treats Normal and Recovering alike for springs
        /// and expression, and stops any groan on leaving Groaning or Recovering.
        /// </summary>
        public enum AvatarFocusState
        {
            Normal,
            StartingFocus,
            Groaning,
            Recovering
        }

        // Settings from the content pipeline for this scene
        public readonly SceneDescriptor m_CurrentSceneDescriptor;

        /// <summary>
        /// Gamepad whose vibration the groan drives and StopGroaning clears.
        /// </summary>
        private readonly PlayerIndex m_PlayerIndex;
        private readonly AvatarFrame m_AvatarFrame;

        // Copies of the settings from the content pipeline for this scene
        public Vector3 vcAmbLight;
        /// <summary>
        /// These public values are pushed onto the avatar frame and camera on every Update, so
        /// changing them takes effect from the next frame.
        /// </summary>
        public Vector3 vcDirLight;
        public Vector3 vDirLightSource;
        public Vector3 vAvatarRotation;
        public Vector3 vAvatarPosition;
        public float fFOV;

        public Camera m_Camera;

        /// <summary>
        /// Looked up by name in the shared texture dictionary; a name absent from it leaves the
        /// field null, and a null foreground is skipped when drawing.
        /// </summary>
        public Texture2D m_texBG;
        public Texture2D m_texFG;

        /// <summary>
        /// Full-resolution target that receives the whole composed scene before it goes to the back
        /// buffer.
        /// </summary>
        private RenderTarget2D m_RenderTargetNormal;
        /// <summary>
        /// Reduced-size copy of the normal target, used only when blurring.
        /// </summary>
        private RenderTarget2D m_RenderTargetTiny;
        /// <summary>
        /// Same scale on both axes; static, so every scene shares it. Example: a 1280x720 screen
        /// with a factor of 0.25 gives a 320x180 tiny target.
        /// </summary>
        private static Vector2 m_vTinyFactor = new Vector2(GLOBALSETTINGS.fRTScaleToBlur, GLOBALSETTINGS.fRTScaleToBlur);

        /// <summary>
        /// Focus state machine; its transitions and per-frame ticks are reported to
        /// StateManagerUpdatedCallback.
        /// </summary>
        HelpState<AvatarFocusState> m_FocusState;

        /// <summary>
        /// Looped groan currently playing, or null when none is.
        /// </summary>
        IPlayableSound m_GroanSound;

        /// <summary>
        /// One player per audio descriptor, in the same order, which BackgroundSoundsEnabled relies
        /// on to restore each volume by index.
        /// </summary>
        SoundGroupPlayer[] m_BackgroundSounds;
        bool m_BackgroundSoundsEnabled;
        /// <summary>
        /// Sound group names built from the avatar's body type, for example MaleGrunt or
        /// FemaleGroan.
        /// </summary>
        readonly string m_szGruntSoundGroup;
        readonly string m_szGroanSoundGroup;
        readonly string m_szReliefSoundGroup;

        readonly Vector2 m_vTinyRTSize;

        private GameTime m_LatestGameTime = new GameTime();

        /// <summary>
        /// Construct a new ActiveScene.
        /// </summary>
        /// <param name="sceneDescriptor"></param>
        /// <param name="avatarFrame"></param>
        public ActiveScene(SceneDescriptor sceneDescriptor, AvatarFrame avatarFrame, PlayerIndex playerIndex)
        {
            m_PlayerIndex = playerIndex;
            // Any body type other than Male falls back to the Female sound groups.
            string sz = avatarFrame.BodyType == AvatarBodyType.Male ? "Male" : "Female";
            m_szGruntSoundGroup = sz + "Grunt";
            m_szGroanSoundGroup = sz + "Groan";
            m_szReliefSoundGroup = sz + "Relief";

            // Starts in Normal with the callback wired in; StartingFocus lasts iGroanDelay and
            // Groaning 5000 in the state machine's time unit, and Recovering is registered as the
            // exit state.
            m_FocusState = new HelpState<AvatarFocusState>(AvatarFocusState.Normal, true, StateManagerUpdatedCallback);
            m_FocusState.AddMainState(AvatarFocusState.StartingFocus, GLOBALSETTINGS.iGroanDelay);
            m_FocusState.AddMainState(AvatarFocusState.Groaning, 5000);
            m_FocusState.AddExitState(AvatarFocusState.Recovering, GLOBALSETTINGS.iRecoveryDuration);

            // Field initializers run before the constructor body, so rastState already exists
            // here; scissor testing is enabled once and used by Draw to clip the avatar to a
            // narrow background.
            rastState.ScissorTestEnable = true;

            m_AvatarFrame = avatarFrame;
            // Starts the looping Plank1 animation on the avatar.
            GenericAnimation genericAnimation = new GenericAnimation("Plank1",true);
            m_AvatarFrame.StartAnimationInAnimationManager(genericAnimation, false);

            // Gives every bone a rotation spring at the default settings; focusing later swaps
            // these for the focused values.
            m_AvatarFrame.AddJointRotationSprings(AvatarSpringManager.AllBones, GLOBALSETTINGS.fDefaultSpringStrength, GLOBALSETTINGS.fDefaultSpringRandomImpulseRange, GLOBALSETTINGS.fDefaultSpringDampening);

            // A zero in the descriptor means unspecified and is replaced by the global default;
            // for vectors only an exact all-zero value counts, so a position of (0,0,0) becomes
            // vDefaultPosition while (0,0,0.001) is kept.
            fFOV = sceneDescriptor.fFOV;
            if (0.0f == fFOV)
            {
                fFOV = GLOBALSETTINGS.fDefaultFOV;
            }

            vcAmbLight = sceneDescriptor.vcAmbLight;
            if (Vector3.Zero == vcAmbLight)
            {
                vcAmbLight = GLOBALSETTINGS.vcDefaultAvatarAmbColor;
            }

            vcDirLight = sceneDescriptor.vcDirLight;
            if (Vector3.Zero == vcDirLight)
            {
                vcDirLight = GLOBALSETTINGS.vcDefaultAvatarDirColor;
            }

            vDirLightSource = sceneDescriptor.vDirLightSource;
            if (Vector3.Zero == vDirLightSource)
            {
                vDirLightSource = GLOBALSETTINGS.vDefaultAvatarLightSource;
            }

            vAvatarRotation = sceneDescriptor.vAvatarRotation;
            if (Vector3.Zero == vAvatarRotation)
            {
                vAvatarRotation = GLOBALSETTINGS.vDefaultAvatarRotation;
            }

            vAvatarPosition = sceneDescriptor.vAvatarPosition;
            if (Vector3.Zero == vAvatarPosition)
            {
                vAvatarPosition = GLOBALSETTINGS.vDefaultPosition;
            }

            // Camera at the origin looking along +Z, using the resolved FOV and the screen aspect
            // ratio, with near and far planes of 1 and 10000.
            m_Camera = new Camera(Vector3.Zero, new Vector3(0.0f, 0.0f, 1.0f), Vector3.Zero, fFOV, ScreenMath.m_fScreenAspectRatio, 1.0f, 10000.0f, null, null, null, null);

            // These textures are panoramas. When we want to paint them we paint them LANDSCAPE, not PORTRAIT.
            //
            GLOBALOBJECTS.TextureDictionary.TryGetValue(sceneDescriptor.szBG, out m_texBG);
            // A null foreground name skips the lookup, leaving m_texFG null so Draw omits the
            // foreground.
            if (null != sceneDescriptor.szFG)
            {
                GLOBALOBJECTS.TextureDictionary.TryGetValue(sceneDescriptor.szFG, out m_texFG);
            }
                                                            
            //
            // Sounds.
            //
            m_BackgroundSounds = new SoundGroupPlayer[sceneDescriptor.AudioDescriptors.Length];
            for (int a = 0; a < m_BackgroundSounds.Length; ++a)
            {
                AudioDescriptor ad = sceneDescriptor.AudioDescriptors[a];
                m_BackgroundSounds[a] = new SoundGroupPlayer(GLOBALOBJECTS.Sounds, ad.szName);
                // Delays marked UNSPECIFIED leave the player's own delay values untouched, while
                // pan and volume are always copied.
                if (AudioDescriptor.UNSPECIFIED != ad.iAudioMinDelay)
                {
                    m_BackgroundSounds[a].MinDelay = ad.iAudioMinDelay;
                }
                if (AudioDescriptor.UNSPECIFIED != ad.iAudioMaxDelay)
                {
                    m_BackgroundSounds[a].MaxDelay = ad.iAudioMaxDelay;
                }
                m_BackgroundSounds[a].MinPan = ad.fAudioMinPan;
                m_BackgroundSounds[a].MaxPan = ad.fAudioMaxPan;
                m_BackgroundSounds[a].Volume = ad.fVolume;
                // Looping sounds are started with the first flag set and non-looping ones with the
                // second, since the two flags are always opposites.
                m_BackgroundSounds[a].Start(ad.bLooping, !ad.bLooping);
            }

            m_CurrentSceneDescriptor = sceneDescriptor;

            float w = ScreenMath.m_vRealScreenDimensions.X;
            float h = ScreenMath.m_vRealScreenDimensions.Y;

            //
            // Set up the render targets for the bg/fg/avatar render and also for the
            // tiny (blur) render target.
            //
            m_vTinyRTSize = ScreenMath.m_vRealScreenDimensions * m_vTinyFactor;

            // Both targets carry a 16-bit depth buffer; this one matches the real screen
            // dimensions.
            m_RenderTargetNormal = new RenderTarget2D(
                GLOBALOBJECTS.GraphicsDevice, (int)w, (int)h, false, SurfaceFormat.Color,
                DepthFormat.Depth16);
            m_RenderTargetTiny = new RenderTarget2D(
                GLOBALOBJECTS.GraphicsDevice,
                (int)m_vTinyRTSize.X, (int)m_vTinyRTSize.Y, false, SurfaceFormat.Color, DepthFormat.Depth16);            
        }
        /// <summary>
        /// Scissor-enabled state for clipping the avatar; ScissorTestEnable is set in the
        /// constructor.
        /// </summary>
        RasterizerState rastState = new RasterizerState();

        /// <summary>
        /// Update our local values from the ones we stored after we got them 
        /// from the content pipeline.
        /// </summary>
        private void UpdateAvatarFrameValues()
        {
            // Called from Update each frame, so edits to the public scene fields reach the avatar
            // and camera on the next tick.
            m_AvatarFrame.AmbientLightColor = vcAmbLight;
            m_AvatarFrame.LightColor = vcDirLight;
            m_AvatarFrame.LightDirection = vDirLightSource;
            m_AvatarFrame.Rotation = vAvatarRotation;
            m_AvatarFrame.Position = vAvatarPosition;

            m_Camera.FieldOfView = fFOV;
        }

        /// <summary>
        /// Disabling sets every player's volume to zero rather than stopping it, and enabling
        /// restores each descriptor volume by matching index. Example: volumes 0.8 and 0.5 become 0
        /// and 0 when disabled, then 0.8 and 0.5 again.
        /// </summary>
        public bool BackgroundSoundsEnabled
        {
            set
            {
                int i = 0;
                foreach(SoundGroupPlayer sgp in m_BackgroundSounds)
                {
                    sgp.Volume = value ? m_CurrentSceneDescriptor.AudioDescriptors[i].fVolume : 0;
                    i++;
                }
                m_BackgroundSoundsEnabled = value;
            }
            get
            {
                return m_BackgroundSoundsEnabled;
            }

        }

        public void FocusButtonDown()
        {
            // The press is handed to m_FocusState; the state changes it causes arrive in
            // StateManagerUpdatedCallback, which plays the grunt and tightens the springs on
            // StartingFocus.
            m_FocusState.Start();
        }

        public void FocusButtonUp()
        {
            // Release calls Exit on the state machine; reaching Recovering stops the groan and
            // restores resting springs and expression.
            m_FocusState.Exit();
        }

        /// <summary>
        /// Static, so the chosen resting expression is shared by every ActiveScene and carries over
        /// between scenes; the callback also reapplies it on entering Normal or Recovering.
        /// </summary>
        static int m_iExpressionIndex = 0;

        public void ResetExpression()
        {
            m_iExpressionIndex = 0;
            m_AvatarFrame.AvatarExpression = AvatarExpressions.RestingExpressions[m_iExpressionIndex];
        }

        public void PreviousExpression()
        {
            // Steps the shared index by -1 within the range 0 to Length-1 through UpdateInt, then
            // applies that resting expression.
            HELPMATH.UpdateInt(ref m_iExpressionIndex, -1, 0, AvatarExpressions.RestingExpressions.Length - 1, true);
            m_AvatarFrame.AvatarExpression = AvatarExpressions.RestingExpressions[m_iExpressionIndex];
        }

        public void NextExpression()
        {
            // Same as PreviousExpression with a step of +1.
            HELPMATH.UpdateInt(ref m_iExpressionIndex, 1, 0, AvatarExpressions.RestingExpressions.Length - 1, true);
            m_AvatarFrame.AvatarExpression = AvatarExpressions.RestingExpressions[m_iExpressionIndex];
        }

        public void SetAdditionalHeadRotation(float fAngleLeftRight, float fAngleForwardBackward)
        {
            m_AvatarFrame.SetAdditionalHeadRotation(fAngleLeftRight, fAngleForwardBackward);
        }

        public void Exit()
        {
            // Leaving the scene stops background sounds, any groan and vibration, resets all
            // springs to default, and returns the focus machine to its initial Normal state.
            foreach (SoundGroupPlayer sg in m_BackgroundSounds)
            {
                sg.Stop();
            }

            StopGroaning();

            m_AvatarFrame.SetJointRotationSprings(AvatarSpringManager.AllBones, GLOBALSETTINGS.fDefaultSpringStrength, GLOBALSETTINGS.fDefaultSpringRandomImpulseRange, GLOBALSETTINGS.fDefaultSpringDampening);

            m_FocusState.ReturnToInitialState();
        }


        private void StopGroaning()
        {
            // The null check lets this run when no groan is playing; vibration is cleared either
            // way.
            if (null != m_GroanSound)
            {
                m_GroanSound.StopAndDelete();
                m_GroanSound = null;
            }
            GamePad.SetVibration(m_PlayerIndex, 0, 0);
        }
        private void StartGroaning()
        {
            // Fetches a playable sound from the groan group and loops it until StopGroaning runs
            // on leaving Groaning or Recovering, or on Exit.
            m_GroanSound = GLOBALOBJECTS.Sounds.GetPlayableSound(m_szGroanSoundGroup);
            m_GroanSound.IsLooped = true;
            m_GroanSound.Play();
        }

        private void StateManagerUpdatedCallback(StateInfo<AvatarFocusState> info)
        {
            // Called both on transitions and on other ticks; every path through the transition
            // branch returns, so the per-frame work below runs only when the state did not change.
            if (info.bStateChanged)
            {
                // The state has just changed.
                //
                // Do any sounds that need doing:
                //
                if (info.lastState == AvatarFocusState.Groaning)
                {
                    // Stopping on leaving either Groaning or Recovering ends the looped groan and
                    // the vibration whichever way the groan is left.
                    StopGroaning();
                }
                if (info.lastState == AvatarFocusState.Recovering)
                {
                    StopGroaning();
                }

                switch (info.currentState)
                {
                    // Entering focus plays one grunt, sets focused springs on all bones and shows
                    // the Focused expression.
                    case AvatarFocusState.StartingFocus:
                        GLOBALOBJECTS.Sounds.PlayOnce(m_szGruntSoundGroup);
                        m_AvatarFrame.SetJointRotationSprings(AvatarSpringManager.AllBones, GLOBALSETTINGS.fFocusedSpringStrength, GLOBALSETTINGS.fFocusedSpringRandomImpulseRange, GLOBALSETTINGS.fFocusedSpringDampening);
                        m_AvatarFrame.AvatarExpression = AvatarExpressions.Focused;
                        return;
                    case AvatarFocusState.Groaning:
                        StartGroaning();
                        return;
                    // Normal and Recovering both restore the default springs and the currently
                    // selected resting expression.
                    case AvatarFocusState.Normal:
                    case AvatarFocusState.Recovering:
                        m_AvatarFrame.SetJointRotationSprings(AvatarSpringManager.AllBones, GLOBALSETTINGS.fDefaultSpringStrength, GLOBALSETTINGS.fDefaultSpringRandomImpulseRange, GLOBALSETTINGS.fDefaultSpringDampening);
                        m_AvatarFrame.AvatarExpression = AvatarExpressions.RestingExpressions[m_iExpressionIndex];
                        return;
                    default:
                        return;
                }
            }

            // We remain in this state all the time so we use this to update the animation.
            if (info.currentState == AvatarFocusState.Groaning)
            {
                // While Groaning, vibration on both motors and the upper torso's random impulse
                // range follow fStateLerp; for example, a lerp of 0.5 gives a vibration of 0.5 and
                // an impulse range of 0.015.
                GamePad.SetVibration(m_PlayerIndex, info.fStateLerp, info.fStateLerp);
                // 0.03 -> 0
                float fRandomImpulseRange = 0.03f * info.fStateLerp;
                m_AvatarFrame.SetJointRotationSpring(
                    AvatarBone.UpperTorso, 
                    GLOBALSETTINGS.fFocusedSpringStrength,
                    fRandomImpulseRange,
                    GLOBALSETTINGS.fFocusedSpringDampening);
            }

        }

        public void Update(GameTime gameTime)
        { 
            // Sounds.
            foreach(SoundGroupPlayer s in m_BackgroundSounds)
            {
                s.Update(gameTime);
            }
            UpdateAvatarFrameValues();

            m_AvatarFrame.Update(gameTime);
            m_FocusState.Update(gameTime);

            m_LatestGameTime = gameTime;
        }

        /// <summary>
        /// Same pipeline as Draw without background, foreground or scissor clipping; when bIsActive
        /// is false the avatar is skipped and only black is presented.
        /// </summary>
        public void DrawAvatarsOnly(SpriteBatch spriteBatch,
            bool bBlur,
            bool bIsActive,
            Color cColorWithMenuAlpha)
        {
            //
            // Render the Avatar to this render target.
            // We can then use this RT to blur to the full render target using the 
            // tiny RT.
            //
            GLOBALOBJECTS.GraphicsDevice.SetRenderTarget(m_RenderTargetNormal);

            // Clearing after setting the target wipes the normal target rather than whatever was
            // bound before.
            GLOBALOBJECTS.GraphicsDevice.Clear(Color.Black);

            if (true == bIsActive)
            {
                m_AvatarFrame.Draw(spriteBatch, m_Camera);
            }

            //
            // Blur that render target to the full RT and apply the menu alpha at the
            // same time.
            //
            Vector2 vOldScreenDims = ScreenMath.m_vRealScreenDimensions;
            float fOldScreenAspect = ScreenMath.m_fScreenAspectRatio;

            // ScreenMath is reinitialised with the tiny size so DrawSpriteFullScreen fills the
            // tiny target, then restored to the saved real size and aspect; without the restore,
            // later drawing would be sized to the tiny target.
            if (true == bBlur)
            {
                // Let's draw our blur texture!
                ScreenMath.Init(ScreenMath.m_vLogicalScreenDims.X, ScreenMath.m_vLogicalScreenDims.Y,
                                m_vTinyRTSize.X, m_vTinyRTSize.Y, fOldScreenAspect);

                // Draw to our blur/tiny RT.
                GLOBALOBJECTS.GraphicsDevice.SetRenderTarget(m_RenderTargetTiny);
                spriteBatch.Begin();

                HELPSPRITE.DrawSpriteFullScreen(spriteBatch,
                    m_RenderTargetNormal,
                    Color.White);

                spriteBatch.End();

                // And restore our screen parameters.
                ScreenMath.Init(ScreenMath.m_vLogicalScreenDims.X, ScreenMath.m_vLogicalScreenDims.Y,
                                vOldScreenDims.X, vOldScreenDims.Y, fOldScreenAspect);

            }

            // Null switches back to the back buffer.
            GLOBALOBJECTS.GraphicsDevice.SetRenderTarget(null);

            RenderTarget2D rtSource;
            // Blurring draws the small target stretched over the screen through the blur effect,
            // otherwise the full-size target is drawn directly; both use non-premultiplied
            // blending with cColorWithMenuAlpha as the tint, which is how the menu alpha fades the
            // scene.
            if (true == bBlur)
            {
                rtSource = m_RenderTargetTiny;

                // Blurring out.
                spriteBatch.Begin(SpriteSortMode.Deferred,
                    BlendState.NonPremultiplied,
                    null,
                    null,
                    null,
                    SharedEffects.m_Blur);
            }
            else
            {
                rtSource = m_RenderTargetNormal;

                // Any effect over the RT from the normal RT.
                spriteBatch.Begin(SpriteSortMode.Deferred,
                    BlendState.NonPremultiplied);
            }

            GLOBALOBJECTS.GraphicsDevice.Clear(Color.Black);

            HELPSPRITE.DrawSpriteFullScreen(spriteBatch,
                rtSource,
                cColorWithMenuAlpha);

            spriteBatch.End();
        }

        /// <summary>
        /// Composes the background, avatar and foreground into the normal target, then presents it
        /// as DrawAvatarsOnly does, optionally blurred.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch,
            bool bBlur,
            bool bIsActive,
            Color cColorWithMenuAlpha)
        {
            //
            // Render both the background and the Avatar to this render target.
            // We can then use this RT to blur to the full render target using the 
            // tiny RT.
            //
            GLOBALOBJECTS.GraphicsDevice.SetRenderTarget(m_RenderTargetNormal);

            GLOBALOBJECTS.GraphicsDevice.Clear(Color.Black);

            //            
            // Background. Note that we draw the background in LANDSCAPE.
            //
            spriteBatch.Begin();
            // The background is drawn at the full logical screen height at the origin, with its
            // width following from the texture's proportions.
            HELPSPRITE.DrawSpriteH(
                spriteBatch,
                m_texBG,
                ScreenMath.m_vLogicalScreenDims.Y,
                Vector2.Zero,
                0.0f,
                SpriteEffects.None,
                Color.White);

            spriteBatch.End();

            if (true == bIsActive)
            {
                // Width the background occupies once scaled to the logical screen height.
                float fBmpWidth = ScreenMath.BitmapWidthFromHeight(m_texBG, ScreenMath.m_vLogicalScreenDims.Y);

                // When the scaled background is narrower than the screen, the avatar is scissored
                // to a rectangle centred on the logical origin with the background's width.
                // Example: a height of 720 and a width of 960 give (-480, -360, 960, 720), which
                // is then converted to screen pixels.
                if (fBmpWidth < ScreenMath.m_vLogicalScreenDims.X)
                {
                    // Background is narrower than the screen. Clip the avatar to its extent.
                    FloatRect rScreenAlignedDestRect = new FloatRect(-fBmpWidth / 2.0f, -ScreenMath.m_vLogicalScreenDims.Y / 2.0f,
                        fBmpWidth, ScreenMath.m_vLogicalScreenDims.Y);
                    Rectangle rGoodClippingRect = ScreenMath.LogicalToScreenRect(rScreenAlignedDestRect).ToRectangle();

                    GLOBALOBJECTS.GraphicsDevice.ScissorRectangle = rGoodClippingRect;
                    GLOBALOBJECTS.GraphicsDevice.RasterizerState = rastState;
                }
                else
                {
                    // CullCounterClockwise does not enable scissor testing, so the avatar is not
                    // clipped.
                    GLOBALOBJECTS.GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
                }

                m_AvatarFrame.Draw(spriteBatch, m_Camera);   
            }

            // Foreground.
            spriteBatch.Begin();
            // The foreground is optional; the batch is still begun and ended when it is absent.
            if (null != m_texFG)
            {
                HELPSPRITE.DrawSpriteH(
                    spriteBatch,
                    m_texFG,
                    ScreenMath.m_vLogicalScreenDims.Y,
                    Vector2.Zero,
                    0.0f,
                    SpriteEffects.None,
                    Color.White);
            }
            spriteBatch.End();
            //
            // Blur that render target to the full RT and apply the menu alpha at the
            // same time.
            //
            Vector2 vOldScreenDims = ScreenMath.m_vRealScreenDimensions;
            float fOldScreenAspect = ScreenMath.m_fScreenAspectRatio;

            // Same tiny-target downsample and ScreenMath swap as in DrawAvatarsOnly.
            if (true == bBlur)
            {
                // Let's draw our blur texture!
                ScreenMath.Init(ScreenMath.m_vLogicalScreenDims.X, ScreenMath.m_vLogicalScreenDims.Y,
                                m_vTinyRTSize.X, m_vTinyRTSize.Y, fOldScreenAspect);

                // Draw to our blur/tiny RT.
                GLOBALOBJECTS.GraphicsDevice.SetRenderTarget(m_RenderTargetTiny);
                spriteBatch.Begin();

                HELPSPRITE.DrawSpriteFullScreen(spriteBatch,
                    m_RenderTargetNormal,
                    Color.White);

                spriteBatch.End();

                // And restore our screen parameters.
                ScreenMath.Init(ScreenMath.m_vLogicalScreenDims.X, ScreenMath.m_vLogicalScreenDims.Y,
                                vOldScreenDims.X, vOldScreenDims.Y, fOldScreenAspect);

            }

            GLOBALOBJECTS.GraphicsDevice.SetRenderTarget(null);

            RenderTarget2D rtSource;
            // Source target and effect are chosen as in DrawAvatarsOnly.
            if (true == bBlur)
            {
                rtSource = m_RenderTargetTiny;

                // Blurring out.
                spriteBatch.Begin(SpriteSortMode.Deferred,
                    BlendState.NonPremultiplied,
                    null,
                    null,
                    null,
                    SharedEffects.m_Blur);
            }
            else
            {
                rtSource = m_RenderTargetNormal;

                // Any effect over the RT from the normal RT.
                spriteBatch.Begin(SpriteSortMode.Deferred,
                    BlendState.NonPremultiplied);
            }

            GLOBALOBJECTS.GraphicsDevice.Clear(Color.Black);

            HELPSPRITE.DrawSpriteFullScreen(spriteBatch,
                rtSource,
                cColorWithMenuAlpha);

            spriteBatch.End();
        }

    }
}
