/*
 * Names the states and option sets used across the game for animation tracks, menus, sound groups,
 * screens, slide shows, threads and lighting. Every member takes its implicit value counting up
 * from zero, so inserting or reordering members changes the numbers of the members after it.
 */
using System;

namespace Plank
{
    public enum AnimationBodyPartID
    {
        Root,
        Arms,
        Legs,
        Head,
    }

    public enum AnimationSource
    {
        Preset,
        Custom,
        CustomStack,
    }

    /// <summary>
    /// Declared without an access modifier, so it is internal to the assembly and cannot appear in
    /// public member signatures.
    /// </summary>
    enum AnimationTrackState
    {
        Empty,
        Playing,
        Queued,
        CrossFading,
    }

    public enum AnimationType
    {
        PingPong,
        Looping,
    }

    /// <summary>
    /// MAX is one past the last real entry, so BackgroundMusic.MAX equals 3, the count of entries
    /// before it; any new entry must go before MAX to keep that.
    /// </summary>
    enum BackgroundMusic
    {
        off,
        Happy,
        Classical,
        MAX,
    }

    public enum CameraState
    {
        Free,
        Moving,
    }

    public enum FRAMEADVANCECOMMAND
    {
        DoNothing,
        Forward,
        Backward,
    }

    public enum GDMTTYPE
    {
        Default,
        Reference,
        // The single-threaded app's manager is the default one; there is no reference rasterizer
        // on this platform, so RefRast starts the same device.
        GDMTTYPE_SINGLETREDAPP = Default,
        /// <summary>
        /// Because both aliases share value 0 with Default, a switch cannot give them separate case
        /// labels, and equality tests treat all three as the same value.
        /// </summary>
        InitWithRefRast = Default,
    }

    public enum GenericEye
    {
        Neutral,
        Angry,
    }

    public enum GenericMouth
    {
        Neutral,
        Sad,
        Angry,
        Confused,
        Laughing,
        Shocked,
        Happy,
        PhoneticO,
        PhoneticAi,
        PhoneticEe,
        PhoneticFv,
        PhoneticW,
        PhoneticL,
        PhoneticDth,
    }

    enum GuideState
    {
        WaitingForGuideUp,
        WaitingForGuideDown,
        Complete,
    }

    public enum InfoGlyphAnchor
    {
        Center,
        LowerRight,
        LowerLeft,
        UpperRight,
        UpperLeft,
    }

    /// <summary>
    /// Uninitialized is value 0, so an unassigned LerpType field or default(LerpType) reads as
    /// Uninitialized.
    /// </summary>
    public enum LerpType
    {
        Uninitialized,
        Linear,
        Snappy,
    }

    public enum LightableObjectsGroupIndex
    {
        SceneModels,
        Avatars,
        MAX,
    }

    public enum MEBOrder
    {
        SelectedOnTop,
        SelectedOnBottom,
        SelectedOnly,
    }

    public enum MEBSizeType
    {
        Constant,
        Variable,
    }

    public enum MenuGraphicType
    {
        Item,
        Title,
        Arrows,
    }

    enum MenuHorizontalAlignment
    {
        Left,
        Center,
    }

    enum MenuVerticalAlignment
    {
        Top,
        Center,
    }

    enum MenuVisibilityState
    {
        Visible,
        Fading,
        Invisible,
    }

    public enum MsgListType
    {
        DebugOnly,
        Normal,
        None,
    }

    public enum PlayableSoundExistence
    {
        Active,
        MarkedForDeletionByUser,
        OkayToDelete,
    }

    enum ProgressBarDirection
    {
        Unspecified,
        Left,
        Right,
        Up,
        Down,
    }

    enum ProgressBarDrawOrder
    {
        StaticOnBottom,
        StaticOnTop,
    }

    /// <summary>
    /// A ScreenState field that is never assigned holds TransitionOn, its zero member.
    /// </summary>
    public enum ScreenState
    {
        TransitionOn,
        Active,
        TransitionOff,
        Hidden,
    }

    enum SizeDimension
    {
        Height,
        Width,
    }

    enum SlideShowStateInternal
    {
        NotStarted,
        Transitioning,
        OnSlide,
    }

    public enum SoundCategory
    {
        SoundEffect,
        Music,
    }

    public enum SoundGroupPlayType
    {
        Ordered,
        OrderedFromRandom,
        Random,
        RandomNoImmediateRepeats,
        Shuffle,
    }

    /// <summary>
    /// The zero value, and so the default, is Stopped; Invalid is the last member, with value 4.
    /// </summary>
    public enum SoundGroupPlayerState
    {
        Stopped,
        Playing,
        Paused,
        BetweenSounds,
        Invalid,
    }

    public enum SpriteAnimationStatus
    {
        NotStarted,
        Starting,
        Playing,
        Ended,
    }

    enum StartAnimationResult
    {
        Success,
        FailureCurrentlyInCrossfadeOrQueued,
    }

    enum ThreadStatus
    {
        WaitingForJob,
        Processing,
        DataReady,
    }

    enum VectorType
    {
        RGB,
        XYZ,
    }

    /// <summary>
    /// Like the two lighting enums after it, this one ends in MAX, which equals its count of real
    /// members: 2 here, 2 for eLightingColor and 3 for eLightingStyle.
    /// </summary>
    public enum eLightDirection
    {
        Identical,
        Varying,
        MAX,
    }

    public enum eLightingColor
    {
        White,
        Colored,
        MAX,
    }

    public enum eLightingStyle
    {
        Normal,
        Strobe,
        Alternating,
        MAX,
    }
}
