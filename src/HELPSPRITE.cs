/*
 * Draws textures in a logical coordinate space, converting positions and sizes to screen pixels
 * through ScreenMath before each SpriteBatch.Draw call. The W and H variants keep the texture's
 * aspect ratio, scaling uniformly so that a chosen logical width or height is met, and place the
 * sprite by its centre. The DrawSprite and DrawSpriteCenter variants stretch to an exact logical
 * size anchored at the upper-left corner. Overloads that take a source rectangle measure that
 * rectangle instead of the whole texture. GetFullScreenDimensions fits a texture inside the
 * logical screen, and DrawSpriteFullScreen and GetScissorRect both build on it, so the drawn
 * picture and the scissor area match.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Plank
{
    internal class HELPSPRITE
    {
        /// <summary>
        /// Scales RGB by alpha for premultiplied blending; for example, (255, 128, 0, 128) has W
        /// near 0.5 and becomes about (128, 64, 0, 128).
        /// </summary>
        public static Color PreMultiplyAlpha(Color c)
        {
            Vector4 v = c.ToVector4();
            v.X = v.X * v.W;
            v.Y = v.Y * v.W;
            v.Z = v.Z * v.W;
            return new Color(v);
        }

        public static void DrawSpriteW(SpriteBatch spriteBatch, Texture2D tex, float fLogicalSpriteWidth, Vector2 vLogicalLocation,
            float fAngle, SpriteEffects Effects, Color Color)
        {
            // An origin at the texture centre makes vLogicalLocation the sprite's centre and the
            // point it rotates around.
            Vector2 vOrigin = new Vector2(tex.Width, tex.Height) / 2f;
            Vector2 vScreenPos = ScreenMath.LogicalToScreenPos(vLogicalLocation);
            // One factor serves both axes, so the height follows the texture's aspect; a
            // 200-pixel-wide texture whose logical width maps to 100 pixels gets a scale of 0.5.
            float fScale = ScreenMath.LogicalToScreenSizeX(fLogicalSpriteWidth) / tex.Width;
            spriteBatch.Draw(tex, vScreenPos, null, Color, fAngle, vOrigin, fScale, Effects, 0f);
        }

        public static void DrawSpriteH(SpriteBatch spriteBatch, Texture2D tex, float fLogicalSpriteHeight, Vector2 vLogicalLocation,
            float fAngle, SpriteEffects Effects, Color Color)
        {
            Vector2 vOrigin = new Vector2(tex.Width, tex.Height) / 2f;
            Vector2 vScreenPos = ScreenMath.LogicalToScreenPos(vLogicalLocation);
            // Same as DrawSpriteW, but the factor is fitted to the height, and the width follows
            // the aspect ratio.
            float fScale = ScreenMath.LogicalToScreenSizeY(fLogicalSpriteHeight) / tex.Height;
            spriteBatch.Draw(tex, vScreenPos, null, Color, fAngle, vOrigin, fScale, Effects, 0f);
        }

        public static void DrawSprite(SpriteBatch spriteBatch, Texture2D tex, Vector2 vUpperLeft, Vector2 vSize,
            float fAngle, SpriteEffects Effects, Color Color)
        {
            Vector2 vScreenPos = ScreenMath.LogicalToScreenPos(vUpperLeft);
            // A per-axis scale stretches the texture to exactly vSize, ignoring its aspect ratio;
            // with a zero origin, fAngle turns the sprite about its upper-left corner.
            Vector2 vScale = ScreenMath.LogicalToScreenSize(vSize) / new Vector2(tex.Width, tex.Height);
            spriteBatch.Draw(tex, vScreenPos, null, Color, fAngle, Vector2.Zero, vScale, Effects, 0f);
        }

        public static void DrawSpriteCenter(SpriteBatch spriteBatch, Texture2D tex, Vector2 vCenter, Vector2 vSize,
            float fAngle, SpriteEffects Effects, Color Color)
        {
            // Converts the centre to the upper-left corner; the origin stays zero, so rotation
            // pivots on that corner rather than on vCenter.
            Vector2 vUpperLeft = vCenter - vSize / 2f;
            Vector2 vScreenPos = ScreenMath.LogicalToScreenPos(vUpperLeft);
            Vector2 vScale = ScreenMath.LogicalToScreenSize(vSize) / new Vector2(tex.Width, tex.Height);
            spriteBatch.Draw(tex, vScreenPos, null, Color, fAngle, Vector2.Zero, vScale, Effects, 0f);
        }

        public static void DrawSpriteW(SpriteBatch spriteBatch, Texture2D tex, Rectangle? rectFrom, float fLogicalSpriteWidth,
            Vector2 vLogicalLocation, float fAngle, SpriteEffects Effects, Color Color)
        {
            // rectFrom must hold a value, since reading Value on a null Rectangle? throws; sizes
            // come from the source rectangle, not the whole texture.
            Vector2 vOrigin = new Vector2(rectFrom.Value.Width, rectFrom.Value.Height) / 2f;
            Vector2 vScreenPos = ScreenMath.LogicalToScreenPos(vLogicalLocation);
            float fScale = ScreenMath.LogicalToScreenSizeX(fLogicalSpriteWidth) / rectFrom.Value.Width;
            spriteBatch.Draw(tex, vScreenPos, rectFrom, Color, fAngle, vOrigin, fScale, Effects, 0f);
        }

        public static void DrawSpriteH(SpriteBatch spriteBatch, Texture2D tex, Rectangle? rectFrom, float fLogicalSpriteHeight,
            Vector2 vLogicalLocation, float fAngle, SpriteEffects Effects, Color Color)
        {
            Vector2 vOrigin = new Vector2(rectFrom.Value.Width, rectFrom.Value.Height) / 2f;
            Vector2 vScreenPos = ScreenMath.LogicalToScreenPos(vLogicalLocation);
            float fScale = ScreenMath.LogicalToScreenSizeY(fLogicalSpriteHeight) / rectFrom.Value.Height;
            spriteBatch.Draw(tex, vScreenPos, rectFrom, Color, fAngle, vOrigin, fScale, Effects, 0f);
        }

        public static void DrawSprite(SpriteBatch spriteBatch, Texture2D tex, Rectangle? rectFrom, Vector2 vUpperLeft, Vector2 vSize,
            float fAngle, SpriteEffects Effects, Color Color)
        {
            Vector2 vScreenPos = ScreenMath.LogicalToScreenPos(vUpperLeft);
            Vector2 vScale = ScreenMath.LogicalToScreenSize(vSize) / new Vector2(rectFrom.Value.Width, rectFrom.Value.Height);
            spriteBatch.Draw(tex, vScreenPos, rectFrom, Color, fAngle, Vector2.Zero, vScale, Effects, 0f);
        }

        public static void DrawSprite(SpriteBatch spriteBatch, Texture2D tex, FloatRect floatRect,
            float fAngle, SpriteEffects Effects, Color Color)
        {
            DrawSprite(spriteBatch, tex, floatRect.UpperLeft, floatRect.Size, fAngle, Effects, Color);
        }

        public static void DrawSpriteCenter(SpriteBatch spriteBatch, Texture2D tex, Rectangle? rectFrom, Vector2 vCenter, Vector2 vSize,
            float fAngle, SpriteEffects Effects, Color Color)
        {
            Vector2 vUpperLeft = vCenter - vSize / 2f;
            Vector2 vScreenPos = ScreenMath.LogicalToScreenPos(vUpperLeft);
            Vector2 vScale = ScreenMath.LogicalToScreenSize(vSize) / new Vector2(rectFrom.Value.Width, rectFrom.Value.Height);
            spriteBatch.Draw(tex, vScreenPos, rectFrom, Color, fAngle, Vector2.Zero, vScale, Effects, 0f);
        }

        private static void GetFullScreenDimensions(Texture2D tex, out float fTexHeightLogical, out float fTexWidthLogical,
            out float fPicAspectRatio, out bool bVerticalPic)
        {
            // Example: if the screen aspect is 16/9 (about 1.78), a 1024x1024 texture has aspect
            // 1.0, counts as vertical, and gets the full logical height with an equal width; a
            // picture wider than the screen aspect gets the full logical width instead.
            fPicAspectRatio = (float)tex.Width / (float)tex.Height;
            bVerticalPic = fPicAspectRatio < ScreenMath.m_fScreenAspectRatio;
            if (bVerticalPic)
            {
                fTexHeightLogical = ScreenMath.m_vLogicalScreenDims.Y;
                fTexWidthLogical = fTexHeightLogical * fPicAspectRatio;
                return;
            }
            fTexWidthLogical = ScreenMath.m_vLogicalScreenDims.X;
            fTexHeightLogical = fTexWidthLogical / fPicAspectRatio;
        }

        public static Rectangle GetScissorRect(Texture2D tex)
        {
            float fTexHeightLogical, fTexWidthLogical, fPicAspectRatio;
            bool bVerticalPic;
            GetFullScreenDimensions(tex, out fTexHeightLogical, out fTexWidthLogical, out fPicAspectRatio, out bVerticalPic);
            // Centred on logical zero, matching the area DrawSpriteFullScreen covers when it draws
            // at Vector2.Zero with a centred origin.
            FloatRect logicalRect = new FloatRect(-fTexWidthLogical / 2f, -fTexHeightLogical / 2f, fTexWidthLogical, fTexHeightLogical);
            return ScreenMath.LogicalToScreenRect(logicalRect).ToRectangle();
        }

        public static void DrawSpriteFullScreen(SpriteBatch spriteBatch, Texture2D tex, Color color)
        {
            float fTexHeightLogical, fTexWidthLogical, fPicAspectRatio;
            bool bVerticalPic;
            GetFullScreenDimensions(tex, out fTexHeightLogical, out fTexWidthLogical, out fPicAspectRatio, out bVerticalPic);
            // Fits by whichever dimension fills the screen, so the other dimension leaves empty
            // bands instead of being cropped.
            if (bVerticalPic)
            {
                DrawSpriteH(spriteBatch, tex, fTexHeightLogical, Vector2.Zero, 0f, SpriteEffects.None, color);
                return;
            }
            DrawSpriteW(spriteBatch, tex, fTexWidthLogical, Vector2.Zero, 0f, SpriteEffects.None, color);
        }
    }
}
