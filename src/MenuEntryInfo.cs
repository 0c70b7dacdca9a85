using Microsoft.Xna.Framework;

/// <summary>
/// This holds a menu entry's position, a float value, a colour, and a horizontal alignment.
/// </summary>
class MENUENTRYINFO
{
    public MENUENTRYINFO(Vector2 p_v, float p_f, Color p_c, eAlignHoriz p_j)
    {
        v = p_v;
        f = p_f;
        c = p_c;
        j = p_j;
    }

    public Vector2 v;
    public float f;
    public Color c;
    public eAlignHoriz j;
}
