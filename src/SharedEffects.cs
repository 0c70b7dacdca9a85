/*
 * Loads the blur and sprite shaders into static fields for shared use and gives both the same
 * screen-space transform. LoadContent needs GLOBALOBJECTS.GraphicsDevice to be set first, since
 * the transform is read from its current viewport.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;

namespace Plank
{
    class SharedEffects
    {

        public static Effect m_Blur;
        public static Effect m_SpriteEffect;


        static bool m_bLoaded = false;



        public static void LoadContent(ContentManager Content)
        {
          {
                m_Blur = Content.Load<Effect>(@"FX\Blur");
                // Parameters are looked up by name, so the blur effect must declare fBlur,
                // iNumSamples and fMult.
                m_Blur.Parameters["fBlur"].SetValue(GLOBALSETTINGS.fBlurInitialDistance);
                m_Blur.Parameters["iNumSamples"].SetValue(GLOBALSETTINGS.iBlurNumSamples);
                m_Blur.Parameters["fMult"].SetValue(GLOBALSETTINGS.fBlurMult);
                InitSpriteEffectParamsForVertexShader(m_Blur);
               
                m_SpriteEffect = Content.Load<Effect>(@"FX\SpriteEffect");
                InitSpriteEffectParamsForVertexShader(m_SpriteEffect);

 
                m_bLoaded = true;
            }
        }

        static void InitSpriteEffectParamsForVertexShader(Effect effect)
        {
            //generate unique transform for this resolution 
            EffectParameter transformParameter = effect.Parameters["MatrixTransform"];
            Viewport vp = GLOBALOBJECTS.GraphicsDevice.Viewport;
            // Maps pixel coordinates, origin at top left and Y growing down, onto clip space after
            // a half-pixel shift; the matrix keeps the viewport size seen at load time.
            Matrix projection = Matrix.CreateOrthographicOffCenter(0, vp.Width, vp.Height, 0, 0, 1);
            //offset by half pixel in the correct direction to correct pixel addressing
            Matrix halfPixelOffset = Matrix.CreateTranslation(-0.5f, -0.5f, 0);

            transformParameter.SetValue(halfPixelOffset * projection);
     

        }
      
    }
}
