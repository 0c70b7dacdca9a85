/*
 * Caches textures by lower-cased resource name and wraps each in a descriptor of frame width,
 * height and count. New animatable sprite instances can then be made from a descriptor on demand.
 * LoadContent must run first, since it supplies the content manager and creates the cache.
 */
using System.Collections.Generic;
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Net;


namespace Plank
{
    public static class SharedSprites
    {
        private static bool m_bLoaded = false;

        private static ContentManager m_Content;
        private static Dictionary<string, Texture2D> m_Dictionary;

        public static AnimatableSpriteDescriptor SelectionAura;

        public static void LoadContent(ContentManager Content)
        {
            // The content manager stored here is used for every later cache miss in
            // LoadAnimatableSprite.
            m_Content = Content;

            // The cache survives repeated LoadContent calls, so textures already loaded stay
            // cached.
            if (m_Dictionary == null)
            {
                m_Dictionary = new Dictionary<string, Texture2D>();
            }




            m_bLoaded = true;
        }


        public static AnimatableSpriteDescriptor LoadAnimatableSprite(string szResource, int iSpriteWidth, int iSpriteHeight, int iNumSprites)
        {
            // Lower-casing makes "Aura" and "aura" share one cache entry and one load.
            string szTextureResourceKey = szResource.ToLower();

            Texture2D texture = null;
            bool bHave = m_Dictionary.TryGetValue(szTextureResourceKey, out texture);
            if (!bHave)
            {
                texture = m_Content.Load<Texture2D>(szTextureResourceKey);
                m_Dictionary.Add(szTextureResourceKey, texture);
            }

            // Every call returns a new descriptor, even when the texture came from the cache.
            AnimatableSpriteDescriptor asd = new AnimatableSpriteDescriptor(texture, iSpriteWidth, iSpriteHeight, iNumSprites);

            return asd;
        }


        public static AnimatableSprite GetAnimatableSprite(AnimatableSpriteDescriptor asd)
        {
            // Each call creates a separate sprite that shares the descriptor's texture.
            return new AnimatableSprite(asd.tex, asd.iWidth, asd.iHeight, asd.iFrames);
        }
    }

    public class AnimatableSpriteDescriptor
    {
        public Texture2D tex;
        public int iWidth;
        public int iHeight;
        public int iFrames;

        public AnimatableSpriteDescriptor(
            Texture2D p_tex,
            int p_iWidth,
            int p_iHeight,
            int p_iFrames)
        {
            tex = p_tex;
            iWidth = p_iWidth;
            iHeight = p_iHeight;
            iFrames = p_iFrames;
        }
    }
}
