/*
 * Builds a set of randomly generated avatars laid out on a grid, drifts them sideways each frame
 * and draws them with one camera owned by the group. The constructor creates each avatar, starts
 * the shared animation and rotation springs on it, places it and picks an expression, reporting
 * progress before each one. Update moves every position within fixed bounds before the avatar
 * updates itself, and Draw renders them in array order.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;


namespace Plank
{
    class AvatarGroup
    {

        public AvatarGroup(int iNumAvatars, ILoadProgressCurrentItem loadProgressCurrentItem )
        {

            Timer t = new Timer();

            m_AvatarFrames = new AvatarFrame[iNumAvatars];

            for (int i = 0; i < m_AvatarFrames.Length; i++)
            {
                // Progress is reported before the avatar is built, so the last report is N-1 of N.
                loadProgressCurrentItem.CurrentItemCompleted(i, m_AvatarFrames.Length);

                m_AvatarFrames[i] = new AvatarFrame(AvatarDescription.CreateRandom());

                // Each avatar pauses the loading thread twice for 25 ms, so building N avatars
                // takes at least 50·N ms.
                System.Threading.Thread.Sleep(25);

                m_AvatarFrames[i].StartCustomAnimation(GLOBALOBJECTS.SharedAnimations.GetFullAnimation("Plank1"), true);


                // Start a wandering spring
                m_AvatarFrames[i].AddJointRotationSprings(AvatarSpringManager.MainBones, GLOBALSETTINGS.fDefaultSpringStrength, GLOBALSETTINGS.fDefaultSpringRandomImpulseRange, GLOBALSETTINGS.fDefaultSpringDampening);

                // With 4 rows, 20 avatars give 5 per row, and avatar 7 lands in row 1, column 2,
                // so X = 2/5·40 − 20 = −4 and Y = 1/4·14 − 6 = −2.5, with Z random between 20 and
                // 21. Fewer than 4 avatars makes the per-row count 0 and the divisions throw; with
                // a count not divisible by 4 the leftover avatars fall into row 4, at Y = 8.
                int iNumPerRow = m_AvatarFrames.Length/iNumRows;
                int iRow = i/iNumPerRow;
                int iColumn = i%iNumPerRow;
                Vector3 v = Vector3.Zero;
                v.X = (float)iColumn / (float)iNumPerRow * vTotalRange.X + vRangeMin.X;
                v.Y = (float)iRow/iNumRows* vTotalRange.Y + vRangeMin.Y;
                v.Z = HELPMATH.GetRandomFloatWithinBounds( vRangeMin.Z, vRangeMax.Z );

                m_AvatarFrames[i].Position = v;
                m_AvatarFrames[i].Rotation = vRotationFaceleft;

                // Next() % 3 is non-zero for about two avatars in three, which get a random
                // resting expression and blink; the rest keep a focused face without blinking.
                if (HELPGENERIC.Random.Next() % 3 > 0)
                {
                    m_AvatarFrames[i].AvatarExpression = AvatarExpressions.RandomRestingExpression;

                    m_AvatarFrames[i].Blinking = true;
                }
                else
                {
                    m_AvatarFrames[i].AvatarExpression=AvatarExpressions.Focused ;
                    m_AvatarFrames[i].Blinking = false;
                }
                System.Threading.Thread.Sleep(25);

              
            }

        }


        public void Update(GameTime gameTime)
        {
            m_gameTime = gameTime;

            foreach (AvatarFrame o in m_AvatarFrames)
            {
                Vector3 v = o.Position;
                // Speed is vSpeed, 2 units per second toward negative X, scaled by the elapsed
                // seconds, with the min and max bounds handed to the helper.
                HELPMATH.UpdateVector3(ref v, vSpeed *((float)gameTime.ElapsedGameTime.TotalSeconds), vRangeMin, vRangeMax, true);
                o.Position = v;

                o.Update(gameTime);
            }


        }
        public void Draw(SpriteBatch spriteBatch)
        {
            // Draw  animations

            foreach (AvatarFrame o in m_AvatarFrames)
            {
                o.Draw(spriteBatch, m_Camera);
            }
          

        }

        const int iNumRows = 4;

       
        static Vector3 vRangeMin = new Vector3(-20.0f, -6, 20);
        static Vector3 vRangeMax = new Vector3(20.0f, 8, 21);
        static Vector3 vTotalRange = vRangeMax - vRangeMin;
        static Vector3 vSpeed = new Vector3(-2.0f, 0, 0.0f);
        static Vector3 vRotationFaceleft = new Vector3(-1.58f, 0, 0.0f);
        static Vector3 vRotationFaceforward = new Vector3(-1.58f, 0, -1.53f);
        
        AvatarFrame[]   m_AvatarFrames;
        Camera          m_Camera = new Camera(
                                                        Vector3.Zero, new Vector3(0,0,1),
                                                        Vector3.Zero,
                                                        45, ScreenMath.m_fScreenAspectRatio, 1, 10000 );
        GameTime m_gameTime = new GameTime();



    }

}
