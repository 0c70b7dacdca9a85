/// <summary>
/// Declared outside any namespace, these enums name menu input actions, horizontal and vertical
/// text alignment, and fonts, where eFonts.MAX equals the font count.
/// </summary>
public enum InputActionType
{
    Select,
    DecSmall,
    IncSmall,
    DecMedium,
    IncMedium,
    DecLarge,
    IncLarge,
    Back,
    Up,
    Down,
    UpPage,
    DownPage,
    Gesture,
}

public enum eAlignHoriz
{
    Center,
    Left,
    Right,
}

public enum eAlignVert
{
    Center,
    Top,
    Bottom,
}

public enum eFonts
{
    Miramonte_Bold,
    Miramonte_Bold_NK,
    Pescadero_Bold,
    MAX,
}
