// Stand-in for the console's avatar renderer (the avatar types of Microsoft.Xna.Framework.GamerServices),
// which MonoGame does not have. Descriptions are random body types, the renderer is always Ready with a
// fixed 71-bone skeleton and draws nothing, and preset animations hold the bind pose while their
// clock runs.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum AvatarBodyType
    {
        Female,
        Male,
    }

    public enum AvatarRendererState
    {
        Loading,
        Ready,
    }

    /// <summary>
    /// Named bones of the stand-in skeleton; the other indexes up to 70 are unnamed bones of the limbs.
    /// </summary>
    public enum AvatarBone
    {
        Root = 0,
        UpperTorso = 1,
        HipLeft = 2,
        HipRight = 3,
        Neck = 4,
        CollarLeft = 5,
        CollarRight = 6,
        Head = 7,
    }

    public enum AvatarAnimationPreset
    {
        Stand0,
        Stand1,
        Stand2,
        Stand3,
        Stand4,
        Stand5,
        Stand6,
        Stand7,
        NumberOfPresetAnimations,
    }

    public enum AvatarEye
    {
        Neutral,
        Blink,
        LookUp,
        LookLeft,
        LookRight,
        Shocked,
        Confused,
        Happy,
        Laughing,
    }

    public enum AvatarEyebrow
    {
        Neutral,
        Angry,
        Raised,
        Confused,
    }

    public enum AvatarMouth
    {
        Neutral,
        Angry,
        Shocked,
        Confused,
        Happy,
        Laughing,
        PhoneticAi,
        PhoneticFv,
        PhoneticW,
    }

    public struct AvatarExpression
    {
        public AvatarEye LeftEye;
        public AvatarEye RightEye;
        public AvatarEyebrow LeftEyebrow;
        public AvatarEyebrow RightEyebrow;
        public AvatarMouth Mouth;
    }

    public class AvatarDescription
    {
        static readonly Random s_Random = new Random();

        AvatarDescription(AvatarBodyType bodyType)
        {
            BodyType = bodyType;
        }

        public AvatarBodyType BodyType { get; private set; }

        public bool IsValid
        {
            get { return true; }
        }

        public static AvatarDescription CreateRandom()
        {
            lock (s_Random)
            {
                return new AvatarDescription(s_Random.Next(2) == 0 ? AvatarBodyType.Female : AvatarBodyType.Male);
            }
        }

        /// <summary>
        /// The callback and state are ignored and the returned result is already complete; in XNA
        /// the description is fetched in the background and the callback is called once it arrives.
        /// </summary>
        public static IAsyncResult BeginGetFromGamer(Gamer gamer, AsyncCallback callback, object state)
        {
            SignedInGamer signedInGamer = gamer as SignedInGamer;
            return Task.FromResult(signedInGamer != null ? signedInGamer.Avatar : CreateRandom());
        }

        public static AvatarDescription EndGetFromGamer(IAsyncResult result)
        {
            return ((Task<AvatarDescription>)result).Result;
        }
    }

    public class AvatarRenderer
    {
        public const int BoneCount = 71;

        static readonly ReadOnlyCollection<Matrix> s_BindPose = CreateBindPose();
        static readonly ReadOnlyCollection<int> s_ParentBones = CreateParentBones();

        public AvatarRenderer(AvatarDescription description)
            : this(description, true)
        {
        }

        /// <summary>
        /// Both arguments are ignored here; in XNA the description decides which avatar is drawn,
        /// and the renderer stays in Loading until that avatar's parts arrive.
        /// </summary>
        public AvatarRenderer(AvatarDescription description, bool useLoadingEffect)
        {
            State = AvatarRendererState.Ready;
            World = View = Projection = Matrix.Identity;
        }

        public AvatarRendererState State { get; private set; }
        public Vector3 AmbientLightColor { get; set; }
        public Vector3 LightColor { get; set; }
        public Vector3 LightDirection { get; set; }
        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }

        public ReadOnlyCollection<Matrix> BindPose
        {
            get { return s_BindPose; }
        }

        /// <summary>Each bone's parent index, always lower than the bone's own; -1 for the root.</summary>
        public ReadOnlyCollection<int> ParentBones
        {
            get { return s_ParentBones; }
        }

        /// <summary>No avatar renderer exists here: nothing is drawn.</summary>
        public void Draw(IList<Matrix> bones, AvatarExpression expression)
        {
        }

        static ReadOnlyCollection<int> CreateParentBones()
        {
            int[] parents = new int[BoneCount];
            parents[(int)AvatarBone.Root] = -1;
            parents[(int)AvatarBone.UpperTorso] = (int)AvatarBone.Root;
            parents[(int)AvatarBone.HipLeft] = (int)AvatarBone.Root;
            parents[(int)AvatarBone.HipRight] = (int)AvatarBone.Root;
            parents[(int)AvatarBone.Neck] = (int)AvatarBone.UpperTorso;
            parents[(int)AvatarBone.CollarLeft] = (int)AvatarBone.UpperTorso;
            parents[(int)AvatarBone.CollarRight] = (int)AvatarBone.UpperTorso;
            parents[(int)AvatarBone.Head] = (int)AvatarBone.Neck;

            // The unnamed bones form five chains, hanging off both hips, both collars and the head.
            int[] chainRoots = { (int)AvatarBone.HipLeft, (int)AvatarBone.HipRight, (int)AvatarBone.CollarLeft, (int)AvatarBone.CollarRight, (int)AvatarBone.Head };
            int iFirstUnnamed = (int)AvatarBone.Head + 1;
            for (int i = iFirstUnnamed; i < BoneCount; i++)
            {
                parents[i] = (i - chainRoots.Length >= iFirstUnnamed) ? i - chainRoots.Length : chainRoots[i - iFirstUnnamed];
            }
            return Array.AsReadOnly(parents);
        }

        static ReadOnlyCollection<Matrix> CreateBindPose()
        {
            Matrix[] pose = new Matrix[BoneCount];
            for (int i = 0; i < BoneCount; i++)
            {
                pose[i] = Matrix.Identity;
            }
            return Array.AsReadOnly(pose);
        }
    }

    public class AvatarAnimation
    {
        static readonly TimeSpan s_PresetLength = TimeSpan.FromSeconds(4);

        /// <summary>
        /// The preset is ignored, and every preset lasts 4 seconds; in XNA each preset has its own
        /// motion and its own length.
        /// </summary>
        public AvatarAnimation(AvatarAnimationPreset preset)
        {
            Length = s_PresetLength;
            BoneTransforms = new AvatarRenderer(null).BindPose;
        }

        public TimeSpan CurrentPosition { get; set; }
        public TimeSpan Length { get; private set; }
        public ReadOnlyCollection<Matrix> BoneTransforms { get; private set; }

        /// <summary>Advances the clock; a looping animation wraps, another stops at its end.</summary>
        public void Update(TimeSpan elapsedAnimationTime, bool loop)
        {
            TimeSpan position = CurrentPosition + elapsedAnimationTime;
            if (position >= Length)
            {
                position = loop ? TimeSpan.FromTicks(position.Ticks % Length.Ticks) : Length;
            }
            CurrentPosition = position;
        }
    }
}
