/*
 * Holds a fixed set of 71 bone matrices and blends or multiplies such sets. Each constructor
 * builds the bone list and lazily creates a shared static list of the indices 0 to 70.
 * AnimationBlend falls back on that list when no bone subset is given. It starts from a copy of
 * the base pose and overwrites only the chosen bones.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Plank
{
    public class FullBoneList
    {
        private IList<Matrix> m_BoneTransforms;

        //just have as a singleton
        private static List<int> m_AllBoneIndices;

        #region Ctors
        public FullBoneList()
        {
            InitSingletons();

            //create a list of 71 identity matrices (NO_SKINNING_ID)
            m_BoneTransforms = new List<Matrix>(71);

            for (int iBone = 0; iBone < 71; iBone++)
            {
                m_BoneTransforms.Add(Matrix.Identity);
            }
        }

        public FullBoneList(IList<Matrix> input)
        {
            InitSingletons();

            //copy the specified bone matrices
            m_BoneTransforms = new List<Matrix>(71);

            // input must hold at least 71 entries, and any extra entries are ignored. Matrix is a
            // value type, so the new list shares no entries with input.
            for (int i = 0; i < 71; i++)
            {
                m_BoneTransforms.Add(input[i]);
            }
        }

        public FullBoneList(FullBoneList input)
            : this(input.m_BoneTransforms)
        { }
        #endregion

        public static List<int> AllBones
        {
            get { return m_AllBoneIndices; }
        }

        private void InitSingletons()
        {
            if (m_AllBoneIndices == null)
            {
                m_AllBoneIndices = new List<int>(71);

                for (int iBone = 0; iBone < 71; iBone++)
                {
                    m_AllBoneIndices.Add(iBone);
                }
            }
        }

        public void ResetToIdentity()
        {
            for (int iBone = 0; iBone < 71; iBone++)
            {
                m_BoneTransforms[iBone] = Matrix.Identity;
            }
        }

        public static FullBoneList AnimationBlend(FullBoneList BaseAnimation, FullBoneList AddedAnimation, List<int> BonesToBlend, float fAmount)
        {
            // Building the result first also runs InitSingletons, so the shared index list exists
            // before the null fallback below reads it. Bones not listed keep the base pose.
            FullBoneList fblResult = new FullBoneList(BaseAnimation);

            //if null... then just slerp all
            if (BonesToBlend == null)
            {
                BonesToBlend = m_AllBoneIndices;
            }

            for (int iIndex = 0; iIndex < BonesToBlend.Count; iIndex++)
            {
                int iBone = BonesToBlend[iIndex];

                Quaternion q1 = Quaternion.CreateFromRotationMatrix(BaseAnimation.m_BoneTransforms[iBone]);
                Quaternion q2 = Quaternion.CreateFromRotationMatrix(AddedAnimation.m_BoneTransforms[iBone]);

                Quaternion slerp;
                // Rotation and translation are blended separately. With fAmount 0 the bone is the
                // base bone, with 1 it is the added one, and 0.5 gives the halfway rotation and
                // the midpoint translation.
                Quaternion.Slerp(ref q1, ref q2, fAmount, out slerp);

                //Now do the matrix translation
                Vector3 t1 = BaseAnimation.m_BoneTransforms[iBone].Translation;
                Vector3 t2 = AddedAnimation.m_BoneTransforms[iBone].Translation;

                Vector3 t3;
                Vector3.Lerp(ref t1, ref t2, fAmount, out t3);

                // Rotation comes first and translation second, following XNA's row-vector order,
                // so the bone turns about its own origin before it is moved.
                fblResult.m_BoneTransforms[iBone] =
                    Matrix.CreateFromQuaternion(slerp) *
                    Matrix.CreateTranslation(t3);
            }

            return fblResult;
        }

        public static implicit operator FullBoneList(List<Matrix> input)
        {
            // The given list becomes the bone list itself rather than a copy, so later changes to
            // it show through. The 71 identity matrices built by the parameterless constructor are
            // discarded.
            return new FullBoneList() { m_BoneTransforms = input };
        }

        public IList<Matrix> MatrixList
        {
            get { return m_BoneTransforms; }
        }

        public static FullBoneList operator * (FullBoneList b, IList<Matrix> input)
        {
            FullBoneList fblResult = new FullBoneList();

            for (int i = 0; i < 71; i++)
            {
                // Bone i of the result is b's bone i multiplied by input[i] on the right. input
                // needs at least 71 entries.
                fblResult.m_BoneTransforms[i] = b.m_BoneTransforms[i] * input[i];
            }

            return fblResult;
        }
    }
}
