/*
 * Wraps one avatar's renderer and animation state so a screen can update and draw it each frame.
 * Update takes bone transforms from one of three sources: a preset animation, a single custom
 * animation player, or a layered animation manager. When the current source ends or runs empty, it
 * falls back to a random stand preset. It then copies the transforms into a working array, can
 * replace them with a followed bone list, and adds extra head rotation and spring rotations before
 * advancing blinking. Draw passes that array and the chosen expression to the renderer, using a
 * world matrix built from scale, rotation and position.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using System.Collections;
using CustomAvatarAnimation;

namespace Plank
{
    public class AvatarWrapperCustom
    {
        private static System.Random random = new System.Random();

        /// <summary>
        /// Counts calls to ProcessPresetAnimation; the preset advances only on calls where this
        /// counter modulo the divider is zero.
        /// </summary>
        private int iFrameCounter = 0;

        /// <summary>
        /// Position, rotation and scale are combined only in the World property, so changing them
        /// takes effect at the next Draw or world-space query.
        /// </summary>
        private Vector3 m_vPosition = Vector3.Zero;
        private Vector3 m_vRotation = Vector3.Zero;
        private float m_fScale = 1.0f;



        /// <summary>
        /// The preset that Update_PresetAnimation advances; in CustomStack mode its bone transforms
        /// are also handed to the animation manager as the base pose.
        /// </summary>
        private AvatarAnimation PresetAnimation;
        // The stand preset that idle returns to; PresetAnimation may hold another preset.
        private AvatarAnimation m_IdlePresetAnimation;

        //AvatarWapperCustom Animation Code Start

        private CustomAvatarAnimationPlayer CurrentCustomAnimation;



        private AvatarAnimationManager m_AnimationManager;

        /// <summary>
        /// Transforms from whichever source ran last; stays null until the first Update after the
        /// renderer is ready, so GetBoneList returns null before then.
        /// </summary>
        private IList<Matrix> currentBoneTransformsReadOnly;
        /// <summary>
        /// Working copy that receives the head and spring adjustments and is the array actually
        /// drawn; CopyTo into it requires the source list to have no more than
        /// GLOBALSETTINGS.iAssumedBones entries.
        /// </summary>
        Matrix[] currentBoneTransformsArray = new Matrix[GLOBALSETTINGS.iAssumedBones];

        /// <summary>
        /// Selects which Update_* method runs each frame; StartRandomIdlePreset resets it to
        /// Preset.
        /// </summary>
        private AnimationSource currentSource;

        /// <summary>
        /// Shared by the preset and the custom player, so each Start* call overwrites the looping
        /// choice of the previous one.
        /// </summary>
        private bool bLoopingAnimation = false;

        /// <summary>
        /// Multiplies elapsed game time; at 0.5, a 16.67 ms frame advances the animation by about
        /// 8.33 ms.
        /// </summary>
        private float m_fAnimationSpeed = 1.0f;

        private string m_szName = "Unspecified Name";

        /// <summary>
        /// Radians added to the head bone each Update, left-right about Z and forward-backward
        /// about X.
        /// </summary>
        private float m_fHeadAngleLeftRight = 0.0f;
        private float m_fHeadAngleForwardBackward = 0.0f;
        //AvatarWapperCustom Animation Code End

        private AvatarDescription m_description;
        private AvatarRenderer m_Renderer;

        private bool m_bFollowMode = false;
        /// <summary>
        /// Used only when FollowMode is on and this list is set; it then replaces the animation
        /// output entirely.
        /// </summary>
        private FullBoneList m_FollowBoneList = null;

        /// <summary>
        /// Reused output of GetBonesInWorldSpace, seeded with 71 identity matrices so it can be
        /// filled by index.
        /// </summary>
        private List<Matrix> m_Results;
        private AvatarExpression m_Expression;
        /// <summary>
        /// Kept in step with m_Expression by the setters, but with both eyes set to Blink; Draw
        /// uses it while a blink is in progress.
        /// </summary>
        private AvatarExpression m_ExpressionBlinking;

        /// <summary>
        /// Blink timing comes from GLOBALSETTINGS: blink duration plus the minimum and maximum gap
        /// between blinks.
        /// </summary>
        private BlinkState m_BlinkState = new BlinkState(GLOBALSETTINGS.iBlinkDurationMS, GLOBALSETTINGS.iMinTimeBetweenBlinks, GLOBALSETTINGS.iMaxTimeBetweenBlinks);
        private bool m_bRespectBlinking = true;

        /// <summary>
        /// Reused output buffer for the spring rotation matrix, so no new matrix is created per
        /// bone.
        /// </summary>
        private Matrix m_mrYawPitchRollMatrix;

        /// <summary>
        /// Null until AddJointRotationSprings; the two Set* spring methods dereference it and throw
        /// if it was never added.
        /// </summary>
        private AvatarSpringManager m_AvatarSpringManager = null;

        public AvatarWrapperCustom(AvatarDescription avatarDescription)
        {
            InitializeInternalObjects(avatarDescription);

            // HACK/WORKAROUND
            // Avatars with this problem are always shifted sideways and forward a bit.
            // Let them have a preset after initialization.
            InitializeAnIdleAnimation();
        }

        public AvatarWrapperCustom(AVATARTOADD a)
            : this(a.avatarDescription)
        {
            // Replaces the default "Unspecified Name" with the display name.
            m_szName = a.szDisplayName;
        }

        private void InitializeAnIdleAnimation()
        {
            Timer tt = new Timer();
            tt.Start();

            SetupAnimationObjects();
        }

        private void InitializeInternalObjects(AvatarDescription avatarDescription)
        {
            m_description = avatarDescription;
            m_Renderer = new AvatarRenderer(avatarDescription, true);
            m_Results = new List<Matrix>(GLOBALSETTINGS.iAssumedBones);
            // Exactly 71 entries, matching the fixed loop in GetBonesInWorldSpace.
            for (int i = 0; i < 71; i++)
            {
                m_Results.Add(Matrix.Identity);
            }
            m_fScale = GLOBALSETTINGS.fCharacterScale;
        }

        public AvatarDescription Description
        {
            get { return m_description; }
        }

        public AvatarBodyType BodyType
        {
            get { return m_description.BodyType; }
        }

        public Vector3 AmbientLightColor
        {
            get { return m_Renderer.AmbientLightColor; }
            set { m_Renderer.AmbientLightColor = value; }
        }
        public Vector3 LightColor
        {
            get { return m_Renderer.LightColor; }
            set { m_Renderer.LightColor = value; }
        }
        public Vector3 LightDirection
        {
            get { return m_Renderer.LightDirection; }
            set { m_Renderer.LightDirection = value; }
        }

        private Matrix World
        {
            get
            {
                // XNA multiplies row vectors, so scale is applied first, then yaw (Y), pitch (X),
                // roll (Z), then translation.
                return Matrix.CreateScale(m_fScale) * Matrix.CreateFromYawPitchRoll(m_vRotation.Y, m_vRotation.X, m_vRotation.Z) * Matrix.CreateTranslation(m_vPosition);
            }
        }

        public bool FollowMode
        {
            get { return m_bFollowMode; }
            set
            {
                // Turning follow mode off also drops the list; turning it on has no effect until
                // FollowBoneList is assigned.
                m_bFollowMode = value;
                if (!m_bFollowMode)
                {
                    m_FollowBoneList = null;
                }
            }
        }

        public FullBoneList FollowBoneList
        {
            get
            {
                return m_FollowBoneList;
            }
            set
            {
                m_FollowBoneList = value;
            }
        }

        public bool IsLoaded
        {
            // Both Update and Draw return immediately until the renderer reports Ready.
            get { return m_Renderer.State == AvatarRendererState.Ready; }
        }

        public Vector3 Position
        {
            get { return m_vPosition; }
            set { m_vPosition = value; }
        }
        

        public Vector3 MidPosition
        {
            get
            {
                Vector3 returnValue = m_vPosition;
                // Scale is treated as the avatar's height, so a scale of 1.0 puts the midpoint 0.5
                // above the feet.
                returnValue.Y += m_fScale / 2.0f;
                return returnValue;
            }
        }
        
        /// <summary>
        /// This is yaw-pitch-roll order
        /// </summary>
        public Vector3 Rotation
        {
            get { return m_vRotation; }
            set { m_vRotation = value; }
        }

        public void SetRandomRotation()
        {
            m_vRotation = new Vector3(0.0f, HELPMATH.GetRandomFloatUnsigned(MathHelper.TwoPi), 0.0f);
        }
        public void SetZeroRotation()
        {
            m_vRotation = Vector3.Zero;
        }

        public float Scale
        {
            get { return m_fScale; }
            set { m_fScale = value; }
        }



        public float AnimationSpeed
        {
            get { return m_fAnimationSpeed; }
            set { m_fAnimationSpeed = value; }
        }


        public AvatarMouth AvatarMouth
        {
            get { return m_Expression.Mouth; }
            set
            {
                m_Expression.Mouth = value;
                m_ExpressionBlinking.Mouth = value;
            }
        }

        public AvatarExpression AvatarExpression
        {
            get { return m_Expression; }
            set
            {
                m_Expression = value;

                m_ExpressionBlinking = value;
                m_ExpressionBlinking.LeftEye = AvatarEye.Blink;
                m_ExpressionBlinking.RightEye = AvatarEye.Blink;
            }
        }

        public string Name
        {
            get { return m_szName; }
        }

        public BoundingSphere BoundingSphere
        {
            get
            {
                // With scale 2, the sphere is centred 1 unit above Position and has radius 1.
                float fRadius = m_fScale / 2.0f;
                return new BoundingSphere(MidPosition, fRadius);
            }

        }

        public float? IntersectedByRay(Ray ray)
        {
            // Returns null when the ray misses the sphere, otherwise the distance along the ray to
            // the hit.
            return BoundingSphere.Intersects(ray);
        }

        public bool Blinking
        {
            get { return m_bRespectBlinking; }
            set { m_bRespectBlinking = value; }
        }

        public void AddJointRotationSprings(AvatarBone[] boneArray, float fSpringStrength, float fRandomImpulseRange, float fDampening)
        {
            // Replaces any previous spring manager, discarding springs added earlier.
            m_AvatarSpringManager = new AvatarSpringManager();
            m_AvatarSpringManager.AddBones(boneArray, fSpringStrength, fRandomImpulseRange, fDampening);
        }

        public void SetJointRotationSprings(AvatarBone[] boneArray, float fSpringStrength, float fRandomImpulseRange, float fDampening)
        {
            m_AvatarSpringManager.SetBones(boneArray, fSpringStrength, fRandomImpulseRange, fDampening);
        }

        public void SetJointRotationSpring(AvatarBone avatarBone, float fSpringStrength, float fRandomImpulseRange, float fDampening)
        {
            m_AvatarSpringManager.SetBone(avatarBone, fSpringStrength, fRandomImpulseRange, fDampening);
        }
  


        protected void SetupAnimationObjects()
        {
            currentSource = AnimationSource.Preset;

            StartRandomIdlePreset();
        }

        private void StartRandomIdlePreset()
        {
            currentSource = AnimationSource.Preset;

            // The stand preset is chosen at random once and then reused, so every later return to
            // idle restarts the same stand from time zero.
            if (m_IdlePresetAnimation == null)
            {
                Timer tt = new Timer();
                tt.Start();
                AvatarAnimationPreset avatarAnimationPreset = GetRandomStandAnimation();

                m_IdlePresetAnimation = new AvatarAnimation(avatarAnimationPreset);
            }
            PresetAnimation = m_IdlePresetAnimation;
            PresetAnimation.CurrentPosition = TimeSpan.Zero;
        }

        public void StartPresetAnimation(AvatarAnimationPreset avatarAnimationPreset, bool p_bLoopingAnimation)
        {
            // The animation manager is not cleared here, but switching currentSource to Preset
            // stops it from being updated.
            bLoopingAnimation = p_bLoopingAnimation;

            int iAvatarAnimationPreset = (int)avatarAnimationPreset;


            int iTemp = iAvatarAnimationPreset;
            // A new AvatarAnimation is created on every call, so calling again restarts the preset
            // even if it is the same one.
            PresetAnimation = new AvatarAnimation((AvatarAnimationPreset)iTemp);
            PresetAnimation.CurrentPosition = TimeSpan.Zero;

            currentSource = AnimationSource.Preset;
        }

        public void StartCustomAnimation(FullAnimation animation, bool p_bLoopingAnimation)
        {
            // Dropping the manager discards any stacked tracks, so a later
            // StartAnimationInAnimationManager starts from an empty manager.
            m_AnimationManager = null;

            bLoopingAnimation = p_bLoopingAnimation;

            CustomAvatarAnimationData cad = animation.m_CustomAvatarAnimationDataProcessed;

            // The player is built from the processed keyframe data; a later Start* call replaces
            // it.
            CurrentCustomAnimation = new CustomAvatarAnimationPlayer(cad.Name, cad.Length, cad.Keyframes, null);

            currentSource = AnimationSource.Custom;
        }

        public void StartAnimationInAnimationManager(string szAnimation, bool bLoop, bool bQueue)
        {
            if (m_AnimationManager == null)
            {
                // Created lazily and kept between calls, so later calls add to the same manager;
                // bQueue is passed straight through.
                m_AnimationManager = new AvatarAnimationManager();
            }
            FullAnimation fullAnimation = GLOBALOBJECTS.SharedAnimations.GetFullAnimation(szAnimation);
            m_AnimationManager.StartAnimation(fullAnimation.m_CustomAvatarAnimationDataProcessed, fullAnimation.BodyPart, bLoop, bQueue);
            // Primes the manager with a zero-length step and no base pose before the first real
            // Update.
            m_AnimationManager.Update(TimeSpan.Zero, null);
            currentSource = AnimationSource.CustomStack;
        }
        public void StartAnimationInAnimationManager(GenericAnimation avatarAnimation, bool bQueue)
        {
            StartAnimationInAnimationManager(avatarAnimation.szCustomAnimation, avatarAnimation.bLooping, bQueue);
        }

        public void JumpToRandomAnimationTime()
        {
            // Only a custom animation has a player to jump; in Preset mode it may still be null.
            if (currentSource == AnimationSource.Custom)
            {
                CurrentCustomAnimation.JumpToRandomAnimationTime();
            }
        }

        public void SetAdditionalHeadRotation(float fAngleLeftRight, float fAngleForwardBackward)
        {
            m_fHeadAngleLeftRight = fAngleLeftRight;
            m_fHeadAngleForwardBackward = fAngleForwardBackward;
        }

        public void ResetAdditionalHeadRotation()
        {
            m_fHeadAngleLeftRight = 0.0f;
            m_fHeadAngleForwardBackward = 0.0f;
        }

        public FullBoneList GetBoneList()
        {
            // Wraps the current list; this is null before the first loaded Update.
            FullBoneList fbl = new FullBoneList(GetBoneList_IList());

            return fbl;
        }

        public IList<Matrix> GetBoneList_IList()
        {
            return currentBoneTransformsReadOnly;
        }

        public List<Matrix> GetBonesInWorldSpace()
        {
            IList<Matrix> BindPose = m_Renderer.BindPose;

            IList<Matrix> skeleton = GetBoneList_IList();
            IList<int> ParentArray = m_Renderer.ParentBones;

            // Each bone's world matrix is its animated local transform times its bind pose times
            // its parent's result, and a root with parent -1 uses World instead. A parent must
            // therefore be filled in earlier in this loop. This reads the unadjusted source list,
            // so head and spring rotations are not included.
            for (int i = 0; i < 71; i++)
            {
                Matrix ParentMatrix;
                if (ParentArray[i] != -1)
                {
                    ParentMatrix = m_Results[ParentArray[i]];
                }
                else
                {
                    ParentMatrix = World;
                }

                m_Results[i] = Matrix.Multiply(Matrix.Multiply(skeleton[i], BindPose[i]), ParentMatrix);
            }
            return m_Results;
        }

        public void Update(GameTime gameTime)
        {
            if (!IsLoaded)
            {
                return;
            }

            // For example, 166667 ticks at speed 2.0 becomes 333334 ticks of animation time.
            TimeSpan virtualElapsedTime = new TimeSpan((long)(gameTime.ElapsedGameTime.Ticks * m_fAnimationSpeed));

            switch (currentSource)
            {
                case AnimationSource.Preset:
                    {
                        Update_PresetAnimation(virtualElapsedTime);
                    }
                    break;

                case AnimationSource.Custom:
                    {
                        Update_CustomAnimation(virtualElapsedTime);
                    }
                    break;

                case AnimationSource.CustomStack:
                    {
                        Update_AnimationManager(virtualElapsedTime);
                    }
                    break;
            }

            // The source has already advanced above; following only replaces what gets copied and
            // drawn.
            if (m_bFollowMode && m_FollowBoneList != null)
            {
                currentBoneTransformsReadOnly = m_FollowBoneList.MatrixList;
            }

            // Copying keeps the head and spring changes below out of the source's own list.
            currentBoneTransformsReadOnly.CopyTo(currentBoneTransformsArray, 0);

            // The rotations are post-multiplied onto the head's local transform, Z (left-right)
            // first and then X (forward-backward).
            currentBoneTransformsArray[(int)AvatarBone.Head] *= Matrix.CreateRotationZ(m_fHeadAngleLeftRight);
            currentBoneTransformsArray[(int)AvatarBone.Head] *= Matrix.CreateRotationX(m_fHeadAngleForwardBackward);


            if (m_AvatarSpringManager != null)
            {
                // Springs advance on real game time, not on the speed-scaled time used by the
                // animation.
                m_AvatarSpringManager.Update(gameTime);

                // We start at 1 because having a spring on the root bone doesn't really make sense..
                for (int i = 1; i < m_AvatarSpringManager.SpringArray.Length; i++)
                {
                    // Index i is the bone index; a null entry means that bone has no spring.
                    SpringV3 spring = m_AvatarSpringManager.SpringArray[i];

                    if (spring == null)
                    {
                        continue;
                    }
                    Vector3 vJointRotation = spring.Value;

                    // The spring value is read as Y = yaw, X = pitch, Z = roll, matching the World
                    // property's order.
                    Matrix.CreateFromYawPitchRoll(vJointRotation.Y, vJointRotation.X, vJointRotation.Z, out m_mrYawPitchRollMatrix);

                    currentBoneTransformsArray[i] = currentBoneTransformsArray[i] * m_mrYawPitchRollMatrix;
                }
            }

            // Blinking also runs on unscaled game time, so it does not change with AnimationSpeed.
            m_BlinkState.Update(gameTime);
        }

        private void ProcessPresetAnimation(TimeSpan tsVirtualElapsedTime)
        {
            int iDivider = 1;
            // With the divider at 1, the counter test always passes and the preset advances every
            // call by the full virtual elapsed time.
            TimeSpan virtualElapsedTimeDividedByDivider = new TimeSpan(tsVirtualElapsedTime.Ticks * iDivider);
            if (iFrameCounter++ % iDivider == 0)
            {
                PresetAnimation.Update(virtualElapsedTimeDividedByDivider, bLoopingAnimation);
            }
        }

        private void Update_AnimationManager(TimeSpan tsVirtualElapsedTime)
        {
            ProcessPresetAnimation(tsVirtualElapsedTime);

            // The manager layers its tracks over the preset's transforms, which act as the base
            // pose for body parts no track covers.
            m_AnimationManager.Update(tsVirtualElapsedTime, PresetAnimation.BoneTransforms.ToList());

            currentBoneTransformsReadOnly = m_AnimationManager.CurrentBoneTransforms.MatrixList;

            // Once all tracks are done, control switches to the Preset source with the idle stand.
            if (m_AnimationManager.AllTracksAreEmpty)
            {
                StartRandomIdlePreset();
            }
        }

        private void Update_CustomAnimation(TimeSpan tsVirtualElapsedTime)
        {
            CurrentCustomAnimation.Update(tsVirtualElapsedTime, bLoopingAnimation);

            currentBoneTransformsReadOnly = CurrentCustomAnimation.BoneTransforms;


            // Only an exact match with Length triggers the switch back to the idle stand preset.
            if (CurrentCustomAnimation.CurrentPosition == CurrentCustomAnimation.Length)
            {
                StartRandomIdlePreset();
            }
        }

        private void Update_PresetAnimation(TimeSpan tsVirtualElapsedTime)
        {
            ProcessPresetAnimation(tsVirtualElapsedTime);

            // Because StartRandomIdlePreset rewinds to zero, reaching the end of the idle stand
            // makes it loop through this branch.
            if (PresetAnimation.CurrentPosition == PresetAnimation.Length)
            {
                StartRandomIdlePreset();
            }

            // HACK
            currentBoneTransformsReadOnly = PresetAnimation.BoneTransforms;
        }

        private AvatarAnimationPreset GetRandomStandAnimation()
        {
            AvatarAnimationPreset[] preArray = {
                                           AvatarAnimationPreset.Stand0,
                                           AvatarAnimationPreset.Stand1,
                                           AvatarAnimationPreset.Stand2,
                                           AvatarAnimationPreset.Stand3,
                                           AvatarAnimationPreset.Stand4,
                                           AvatarAnimationPreset.Stand5,
                                           AvatarAnimationPreset.Stand6,
                                           AvatarAnimationPreset.Stand7
            };


            // Uniform pick among the eight stand presets.
            int i2 = HELPGENERIC.Random.Next(preArray.Length);

            AvatarAnimationPreset avatarAnimationPreset = preArray[i2];

            return avatarAnimationPreset;
        }

        [Conditional("DEBUG")]
        private void DrawDebugBones(Matrix ViewMatrix, Matrix ProjectionMatrix)
        {
            if (IsLoaded && currentBoneTransformsReadOnly != null)
            {
                GetBonesInWorldSpace();
            }
        }

        private void DrawAvatar(ref Matrix ViewMatrix, ref Matrix ProjectionMatrix)
        {
            if (currentBoneTransformsArray != null)
            {
                // Blinking shows only if it is both enabled on this avatar and currently in
                // progress.
                bool bBlinking = m_bRespectBlinking && m_BlinkState.Blinking;
                m_Renderer.Draw(currentBoneTransformsArray, bBlinking ? m_ExpressionBlinking : m_Expression);
            }
        }

        private void DrawBoundingBox()
        {
            Vector3 vHandBoundingBoxHelper1 = new Vector3(-m_fScale / 2.0f, 0.0f, -m_fScale / 2.0f);
            Vector3 vHandBoundingBoxHelper2 = new Vector3(m_fScale / 2.0f, m_fScale, m_fScale / 2.0f);


            BoundingBox unitBoundingBox = new BoundingBox(m_vPosition + vHandBoundingBoxHelper1, m_vPosition + vHandBoundingBoxHelper2);
        }

        private void DrawAnimationManagerDebugInfo(SpriteBatch spriteBatch)
        {
            AvatarAnimationManager manager = m_AnimationManager;
            if (manager == null)
            {
                return;
            }
        }


        public void Draw(SpriteBatch spriteBatch, Matrix ViewMatrix, Matrix ProjectionMatrix)
        {
            if (m_Renderer == null)
            {
                return;
            }

            if (!IsLoaded)
            {
                return;
            }

            

            // The view, projection and world matrices must be set before Draw, because the
            // renderer draws with whatever it currently holds.
            m_Renderer.View = ViewMatrix;
            m_Renderer.Projection = ProjectionMatrix;
            m_Renderer.World = World;

            DrawAvatar(ref ViewMatrix, ref ProjectionMatrix);
           

            DrawBoundingBox();


            DrawAnimationManagerDebugInfo(spriteBatch);
        }
        public void Draw(SpriteBatch spriteBatch, Camera realCamera)
        {
            Draw(spriteBatch, realCamera.ViewMatrix, realCamera.ProjectionMatrix);
        }
    }
}
