/*
 * Holds one menu entry's position, height, colour and horizontal alignment, all set by the
 * constructor and publicly writable.
 */
using Microsoft.Xna.Framework;

class MENUENTRYINFO
{
    public MENUENTRYINFO(Vector2 p_vPos, float p_fHeight, Color p_color, eAlignHoriz p_just)
    {
        vPos = p_vPos;
        fHeight = p_fHeight;
        color = p_color;
        just = p_just;
    }

    public Vector2 vPos;
    public float fHeight;
    public Color color;
    public eAlignHoriz just;
}
