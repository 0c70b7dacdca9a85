#region File Description

//-----------------------------------------------------------------------------
// Manages which of an Avatars bones are going to physically simulate, controls 
// their parameters, and keeps them up to date.
//-----------------------------------------------------------------------------

#endregion File Description
#region Using Statements


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
#endregion Using Statements

namespace Plank
{
    /// <summary>
    /// Makes as Avatars bones available for physical simulation, updates them, and 
    /// provides the updated bones for model rendering services.
    /// </summary>
    public class AvatarSpringManager
    {
        #region Fields
        /// <summary>
        /// Every bone value that can be given a spring. Each value is below 71, so each one fits as
        /// an index into m_SpringArray. AddAllBones and SetAllBones walk this list.
        /// </summary>
        public static AvatarBone[] AllBones = new AvatarBone[] {
            (AvatarBone)0, (AvatarBone)1, (AvatarBone)2, (AvatarBone)3,
            (AvatarBone)5, (AvatarBone)6, (AvatarBone)8, (AvatarBone)11,
            (AvatarBone)12, (AvatarBone)14, (AvatarBone)15, (AvatarBone)16,
            (AvatarBone)19, (AvatarBone)20, (AvatarBone)21, (AvatarBone)22,
            (AvatarBone)23, (AvatarBone)25, (AvatarBone)28, (AvatarBone)33,
            (AvatarBone)36, (AvatarBone)37, (AvatarBone)38, (AvatarBone)39,
            (AvatarBone)40, (AvatarBone)41, (AvatarBone)42, (AvatarBone)43,
            (AvatarBone)44, (AvatarBone)45, (AvatarBone)46, (AvatarBone)47,
            (AvatarBone)48, (AvatarBone)49, (AvatarBone)50, (AvatarBone)51,
            (AvatarBone)52, (AvatarBone)53, (AvatarBone)54, (AvatarBone)55,
            (AvatarBone)56, (AvatarBone)57, (AvatarBone)58, (AvatarBone)59,
            (AvatarBone)60, (AvatarBone)61, (AvatarBone)62, (AvatarBone)63,
            (AvatarBone)64, (AvatarBone)65, (AvatarBone)66, (AvatarBone)67,
            (AvatarBone)68, (AvatarBone)69, (AvatarBone)70
        };
        /// <summary>
        /// A subset of AllBones. Callers can pass it to AddBones or SetBones to simulate fewer
        /// bones.
        /// </summary>
        public static AvatarBone[] MainBones = new AvatarBone[] {
            (AvatarBone)0, (AvatarBone)1, (AvatarBone)2, (AvatarBone)3,
            (AvatarBone)5, (AvatarBone)6, (AvatarBone)8, (AvatarBone)11,
            (AvatarBone)12, (AvatarBone)14, (AvatarBone)15, (AvatarBone)16,
            (AvatarBone)19, (AvatarBone)20, (AvatarBone)22, (AvatarBone)25,
            (AvatarBone)28, (AvatarBone)33, (AvatarBone)36
        };
        /// <summary>
        /// One slot per bone value, indexed by the bone cast to int. A slot stays null until
        /// AddBones fills it, and Update skips null slots.
        /// </summary>
        private SpringV3[] m_SpringArray = new SpringV3[71];
        #endregion

        public AvatarSpringManager()
        {
        }

        #region AddBone
        /// <summary>
        /// Builds a new spring for each listed bone, all with the same scalar parameters. A bone
        /// that was already added gets its spring replaced by the new one. A bone value of 71 or
        /// more throws IndexOutOfRangeException.
        /// </summary>
        public void AddBones(AvatarBone[] bones, float fSpringStrength, float fRandomImpulseRange, float fDampening)
        {
            foreach (AvatarBone bone in bones)
            {
                m_SpringArray[(int)bone] = new SpringV3(fSpringStrength, fRandomImpulseRange, fDampening);
            }
        }
        /// <summary>
        /// Same as the scalar overload, but the strength, impulse range and dampening are given per
        /// axis as vectors.
        /// </summary>
        public void AddBones(AvatarBone[] bones, Vector3 vtSpringStrength, Vector3 vtRandomImpulseRange, Vector3 vtDampening)
        {
            foreach (AvatarBone bone in bones)
            {
                m_SpringArray[(int)bone] = new SpringV3(vtSpringStrength, vtRandomImpulseRange, vtDampening);
            }
        }
        public void AddAllBones(Vector3 vtSpringStrength, Vector3 vtRandomImpulseRange, Vector3 vtDampening)
        {
            AddBones(AllBones, vtSpringStrength, vtRandomImpulseRange, vtDampening);
        }
        public void AddAllBones(float fSpringStrength, float fRandomImpulseRange, float fDampening)
        {
            AddBones(AllBones, fSpringStrength, fRandomImpulseRange, fDampening);
        }

        #endregion

        #region SetBone(s)
        /// <summary>
        /// Changes parameters on springs that already exist rather than making new ones, so each
        /// listed bone must have been added first. A slot that is still null throws
        /// NullReferenceException here.
        /// </summary>
        public void SetBones(AvatarBone[] bones, float fSpringStrength, float fRandomImpulseRange, float fDampening)
        {
            foreach (AvatarBone bone in bones)
            {
                m_SpringArray[(int)bone].SetParameters(fSpringStrength, fRandomImpulseRange, fDampening);
            }
        }
        /// <summary>
        /// Needs every bone in AllBones to have been added first, for example through AddAllBones.
        /// </summary>
        public void SetAllBones(float fSpringStrength, float fRandomImpulseRange, float fDampening)
        {
            SetBones(AllBones, fSpringStrength, fRandomImpulseRange, fDampening);
        }
        public void SetBone(AvatarBone bone, float fSpringStrength, float fRandomImpulseRange, float fDampening)
        {
            m_SpringArray[(int)bone].SetParameters(fSpringStrength, fRandomImpulseRange, fDampening);
        }
        #endregion

        #region Update
        /// <summary>
        /// Steps each added spring once per call with the frame's GameTime. Bones that were never
        /// added cost only the null check.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            foreach (SpringV3 springArray in m_SpringArray)
            {
                if (springArray != null)
                {
                    springArray.Update(gameTime);
                }
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Returns the array itself, not a copy. Callers read a bone's spring by casting the bone
        /// to int, and any slot they overwrite changes what Update steps.
        /// </summary>
        public SpringV3[] SpringArray
        {
            get
            {
                return m_SpringArray;
            }
        }

        #endregion
    }

}
