/*
 * Plain data holders for avatar data to add, bitmap, text and credit layout items, gesture input,
 * menu visibility and generic state timing. All are value types, so assigning one copies its
 * fields, while texture, string and avatar-description fields still refer to shared objects.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Plank
{
    /// <summary>
    /// Consumed by the AvatarFrame constructor, which passes it on to AvatarWrapperCustom.
    /// </summary>
    public struct AVATARTOADD
    {
        public string szDisplayName;
        public AvatarDescription avatarDescription;
    }

    struct BITMAPITEM
    {
        public Texture2D tex;
        public string szName;
        public Vector2 vPos;
        public float fSize;
        public SizeDimension Dim;
    }

    struct CREDITLINE
    {
        public string sz;
        public eAlignHoriz eJust;
        public float fHeight;
    }

    struct CREDITSETTINGS
    {
        public float fDefaultFontHeight;
        public float fLineSpacing;
        public float fScrollPerSecond;
        public float fSticksAffectScrolling;
    }

    public struct InputActionGesture
    {
        public GestureSample GestureSample;
        public int iMenuItem;
    }

    struct MenuVisibility
    {
        public MenuVisibilityState state;
        public bool bVisible;
        public float fMenuAlpha;
    }

    struct StateAndDuration<T>
    {
        public T state;
        public int iDuration;
    }

    /// <summary>
    /// Generic over the state type; a default instance holds T's default for both states, zero time
    /// left and every flag false.
    /// </summary>
    public struct StateInfo<T>
    {
        public T lastState;
        public T currentState;
        public int iCurrentStateTimeLeft;
        public float fStateLerp;
        public bool bStateChanged;
        public bool bHasStarted;
        public bool bHasFinished;
    }

    public struct TEXSET
    {
        public Texture2D BG;
        public Texture2D FG;
    }

    public struct TEXTANIMATION
    {
        public Vector2 position;
        public float rotation;
        public float height;
    }

    struct TEXTITEM
    {
        public Vector2 vPos;
        public float fHeight;
        public eFonts font;
        public eAlignHoriz AlignHoriz;
        public eAlignVert AlignVert;
        public string szText;
    }
}
