/*
 * Holds the data for a menu entry drawn as a bar: a fill percentage, the bar size, and the
 * background and fill colours, all set by the constructor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;



#region Menu data
internal class MENUENTRYISBAR
{
    public float fPercentage;
    public Vector2 vBarSize;
    public Color BackgroundColor;
    public Color SolidColor;

    public MENUENTRYISBAR(float p_fPercentage, Vector2 p_vBarSize, Color p_BackgroundColor, Color p_SolidColor)
    {
        fPercentage = p_fPercentage;
        vBarSize = p_vBarSize;
        BackgroundColor = p_BackgroundColor;
        SolidColor = p_SolidColor;
    }
}

#endregion
