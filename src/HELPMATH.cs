#region Using Statements
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
#endregion

//SET_THIS: Nothing to do in this file, all you need is already elsewhere.

//DESCRIPTION: This is a general class for HELP functions regarding things mostly to do with math functions.
//             The idea is that you'll never have to write a math function of this type after you've
//             encountered it once, as it's already been covered here. All of these functions are in the class HELPMATH.

namespace Plank
{
	class HELPMATH
	{
        //*****************//
        //   RANDOM STUFF  //
        //*****************//

        //DESCRIPTION: Make another instance of this if you want to use different random number generators.
        public static Random m_Random = new Random();

        //DESCRIPTION: The square root of two.
        public static float SqrtOfTwo
        {
            get { return 1.41421356f; }
        }

        //DESCRIPTION: Half the square root of two.
        public static float HalfSqrtOfTwo
        {
            get { return SqrtOfTwo / 2f; }
        }

        //DESCRIPTION: Just a random float between 0 and fMax
        public static float GetRandomFloatUnsigned(float fMax)
        {
            return (float)(m_Random.NextDouble() * fMax);
        }

        //DESCRIPTION: Just a random float between -fMax and fMax
        public static float GetRandomFloatSigned(float fMax)
        {
            return (float)(m_Random.NextDouble() * fMax * 2 - fMax);
        }

        //DESCRIPTION: Bit more advanced, it'll add or subtract up to fMax from f, and if f goes over fRange or under
        //             -fRange, it'll wrap around it.
        public static void RandomUpdateFloatWithinRangeSigned(ref float f, float fMax, float fRange)
        {
            // The step is a signed random amount in [-fMax, fMax). Leaving the band does not wrap
            // by the overshoot but jumps to half the opposite limit. With fRange 10, a value
            // reaching 10.5 becomes -5, and -10.5 becomes 5.
            f += GetRandomFloatSigned(fMax);
            if (f > fRange)
                f = -fRange / 2;
            // This is checked after the upper test, so a value just reset to -fRange/2 cannot
            // trigger it again.
            if (f < -fRange)
                f = fRange / 2;
        }

        //DESCRIPTION: Does the same as GetRandomFloatUnsigned but to a 2 dimensional vector.
        public static Vector2 GetRandomVector2Unsigned(float fMax)
        {
            return new Vector2((float)m_Random.NextDouble() * fMax, (float)m_Random.NextDouble() * fMax);
        }

        //DESCRIPTION: Does the same as GetRandomFloatSigned but to a 2 dimensional vector.
        public static Vector2 GetRandomVector2Signed(float fMax)
        {
            return new Vector2((float)(m_Random.NextDouble() * fMax * 2 - fMax), (float)(m_Random.NextDouble() * fMax * 2 - fMax));
        }

        //DESCRIPTION: Does the same as RandomUpdateFloatWithinRangeSigned but to a 2 dimensional vector.
        public static void RandomUpdateVector2WithinRangeSigned(ref Vector2 v, float fMax, Vector2 vRange)
        {
            RandomUpdateFloatWithinRangeSigned(ref v.X, fMax, vRange.X);
            RandomUpdateFloatWithinRangeSigned(ref v.Y, fMax, vRange.Y);
        }

        //DESCRIPTION: A non zero signed random vector3.
        public static Vector3 GetRandomNonzeroVector3Signed(float fMax)
        {
            Vector3 v = new Vector3();
            // The draw repeats until not all three axes are zero. With fMax 0 this would never
            // end.
            while (v == Vector3.Zero)
            {
                v.X = GetRandomFloatSigned(fMax);
                v.Y = GetRandomFloatSigned(fMax);
                v.Z = GetRandomFloatSigned(fMax);
            }
            return v;
        }

        //DESCRIPTION: A non zero signed random vector3.
        public static Vector3 GetRandomNonzeroVector3Signed(Vector3 vMax)
        {
            // With every axis at zero the loop below could never leave Vector3.Zero, so this
            // returns at once.
            if (vMax == Vector3.Zero) //Just in case!
                return Vector3.Zero;

            Vector3 v = new Vector3();
            while (v == Vector3.Zero)
            {
                // An axis with a zero limit stays 0. The loop only repeats until at least one
                // other axis is nonzero.
                if (vMax.X != 0)
                    v.X = GetRandomFloatSigned(vMax.X);

                if (vMax.Y != 0)
                    v.Y = GetRandomFloatSigned(vMax.Y);

                if (vMax.Z != 0)
                    v.Z = GetRandomFloatSigned(vMax.Z);
            }
            return v;
        }

        //DESCRIPTION: A random vector3 in between two supplied vectors.
        public static Vector3 GetRandomVector3(Vector3 vMin, Vector3 vMax)
        {
            Vector3 vOffset = vMax - vMin;
            // Each axis lands between vMin and vMax. The result is never exactly vMin as a whole,
            // because the offset is nonzero.
            Vector3 vRandom = GetRandomNonzeroVector3Unsigned(vOffset);
            return vMin + vRandom;
        }

        //DESCRIPTION: A non zero unsigned random vector3.
        public static Vector3 GetRandomNonzeroVector3Unsigned(float fMax)
        {
            Vector3 v = new Vector3();
            while (v == Vector3.Zero)
            {
                v.X = GetRandomFloatUnsigned(fMax);
                v.Y = GetRandomFloatUnsigned(fMax);
                v.Z = GetRandomFloatUnsigned(fMax);
            }
            return v;
        }

        //DESCRIPTION: A non zero unsigned random vector3.
        public static Vector3 GetRandomNonzeroVector3Unsigned(Vector3 vMax)
        {
            if (vMax == Vector3.Zero) //Just in case!
                return Vector3.Zero;

            Vector3 v = new Vector3();
            while (v == Vector3.Zero)
            {
                if (vMax.X != 0)
                    v.X = GetRandomFloatUnsigned(vMax.X);

                if (vMax.Y != 0)
                    v.Y = GetRandomFloatUnsigned(vMax.Y);

                if (vMax.Z != 0)
                    v.Z = GetRandomFloatUnsigned(vMax.Z);
            }
            return v;
        }

        //DESCRIPTION: Generates a random float within two specific float bounds.
        public static float GetRandomFloatWithinBounds(float fMin, float fMax)
        {
            float fDifference = fMax - fMin;
            // NextDouble is in [0, 1), so fMin can come back but fMax is never reached.
            return (float)(m_Random.NextDouble() * fDifference) + fMin;
        }

        //DESCRIPTION: Returns true if fValue is within fRange of fExpected.
        public static bool WithinRangeOf(float fValue, float fExpected, float fRange)
        {
            // Both ends are inclusive, so a value exactly fRange away counts as within range.
            if (fValue < fExpected - fRange)
                return false;
            if (fValue > fExpected + fRange)
                return false;
            return true;
        }
        
        //DESCRIPTION: Performs a snappy lerp between f1 and f2.
        public static float SnappyLerp(float f1, float f2, float interpolant)
        {
            // Scaling by 10 means each 0.1 of interpolant halves the remaining gap. 0.1 gives 50%
            // of the way, 0.2 gives 75%, 0.3 gives 87.5%. The result never exactly reaches f2 for
            // a finite interpolant, and an interpolant of 0 returns f1.
            interpolant *= 10.0f;
            float f = (float)Math.Pow(0.5, interpolant);
            return f1 + (f2 - f1) * (1 - f);
        }

        //DESCRIPTION: Performs a snappy lerp between v1 and v2.
        public static Vector3 SnappyLerp(Vector3 v1, Vector3 v2, float interpolant)
        {
            // The snappy curve is worked out once on the 0..1 scale, then applied to all three
            // components through a plain lerp.
            float fInterpolant = SnappyLerp(0, 1, interpolant);
            return Vector3.Lerp(v1, v2, fInterpolant);
        }

        //DESCRIPTION: Returns the angle around the stable y axis between the two positions.
        public static float PhiBetweenTwoPoints(Vector3 vCenter, Vector3 vPoint)
        {
            float fLength, angle;

            //Find the direction to vPoint relative to vCenter.
            Vector3 v = vPoint - vCenter;
            fLength = v.Length();

            //Just incase it's negative. Not sure if necessary, but can't hurt.
            Math.Abs(fLength);

            //Find the angle. If the components are so close as to not be able to create an angle,
            //Just say it's 0.
            if (Math.Abs(v.X) < 1e-06f && Math.Abs(v.Z) < 1e-06f)
                angle = 0;
            else
                angle = (float)Math.Atan2(v.X, v.Z);

            return angle;
        }

        //DESCRIPTION: Returns the angle off the stable ground axis at which vPoint lies above vCenter.
        public static float ThetaBetweenTwoPoints(Vector3 vCenter, Vector3 vPoint)
        {
            float fLength, angle, cosine;

            //Find the direction to vPoint relative to vCenter.
            Vector3 v = vPoint - vCenter;
            fLength = v.Length();

            //Just incase it's negative. Not sure if necessary, but can't hurt.
            Math.Abs(fLength);

            //Find the angle component; two identical points have no direction, so give angle 0.
            cosine = (fLength < 1e-06f) ? 1.0f : v.Y / fLength;

            //Make sure it's actually a possible cosine component.
            if (cosine < -1.0f)
                cosine = -1.0f;
            if (cosine > 1.0f)
                cosine = 1.0f;

            //Find the angle.
            angle = (float)Math.Acos(cosine);

            return angle;
        }

        //DESCRIPTION: Generates the position vector from the arguments.
        public static Vector3 GetVectorFromDistanceAndAngles(float fDistance, float fPhi, float fTheta)
        {
            Vector3 ret = new Vector3();
            // This is the inverse of PhiBetweenTwoPoints and ThetaBetweenTwoPoints, with theta
            // taken from +Y and phi from +Z towards +X. Distance 2, phi 0 and theta pi/2 give (0,
            // 0, 2).
            ret.Z = (float)(fDistance * Math.Sin(fTheta) * Math.Cos(fPhi));
            ret.X = (float)(fDistance * Math.Sin(fTheta) * Math.Sin(fPhi));
            ret.Y = (float)(fDistance * Math.Cos(fTheta));
            return ret;
        }

        //DESCRIPTION: Updates an int, if it goes over the max or under the min it either wraps
        //             or clamps according to the value of bWrap.
        public static void UpdateInt(ref int i, int iAmount, int iMin, int iMax, bool bWrap)
        {
            // Wrapping jumps to the opposite limit rather than carrying the overshoot. With min 0
            // and max 10, 9 + 3 wraps to 0 (not 1) and clamps to 10. Going below min wraps to max.
            i += iAmount;
            if (i < iMin)
            {
                if (bWrap)
                    i = iMax;
                else
                    i = iMin;
            }
            else if (i > iMax)
            {
                if (bWrap)
                    i = iMin;
                else
                    i = iMax;
            }
        }

        //DESCRIPTION: Updates an float, if it goes over the max or under the min it either wraps
        //             or clamps according to the value of bWrap.
        public static void UpdateFloat(ref float f, float fAmount, float fMin, float fMax, bool bWrap)
        {
            // Same rule as UpdateInt. An overshoot of any size lands exactly on the opposite limit
            // when wrapping.
            f += fAmount;
            if (f < fMin)
            {
                if (bWrap)
                    f = fMax;
                else
                    f = fMin;
            }
            else if (f > fMax)
            {
                if (bWrap)
                    f = fMin;
                else
                    f = fMax;
            }
        }

        //DESCRIPTION: Updates a vector by another vector, then wraps or clamps the result if its out of bounds.
        public static void UpdateVector3(ref Vector3 v, Vector3 vAmount, Vector3 vMin, Vector3 vMax, bool bWrap)
        {
            // Each axis is wrapped or clamped on its own against its own limits.
            UpdateFloat(ref v.X, vAmount.X, vMin.X, vMax.X, bWrap);
            UpdateFloat(ref v.Y, vAmount.Y, vMin.Y, vMax.Y, bWrap);
            UpdateFloat(ref v.Z, vAmount.Z, vMin.Z, vMax.Z, bWrap);
        }

        //DESCRIPTION: Does the same as the other one. Just takes a vector3 index like 0, 1 and 2 for
        //             X Y and Z. Use this when you want to update only one component of a vector3.
        public static void UpdateVector3(ref Vector3 v, int iIndex, float fAmount, float fMin, float fMax)
        {
            // This overload only clamps, never wraps. An index other than 0, 1 or 2 leaves v
            // unchanged.
            switch (iIndex)
            {
                default:
                    break;
                case 0:
                    v.X += fAmount;
                    // The maximum is applied before the minimum, so if fMin exceeds fMax the
                    // component ends at fMin.
                    if (v.X > fMax)
                        v.X = fMax;

                    if (v.X < fMin)
                        v.X = fMin;
                    break;
                case 1:
                    v.Y += fAmount;
                    if (v.Y > fMax)
                        v.Y = fMax;

                    if (v.Y < fMin)
                        v.Y = fMin;
                    break;
                case 2:
                    v.Z += fAmount;
                    if (v.Z > fMax)
                        v.Z = fMax;

                    if (v.Z < fMin)
                        v.Z = fMin;
                    break;
            }
        }

        /// <summary>
        /// Returns the component for 0, 1 or 2 and NaN for any other index. Every comparison with
        /// NaN is false, so callers should test with float.IsNaN.
        /// </summary>
        public static float IndexIntoVector3(Vector3 v, int iIndex)
        {
            switch (iIndex)
            {
                case 0:
                    return v.X;
                case 1:
                    return v.Y;
                case 2:
                    return v.Z;
                default:
                    return float.NaN;
            }
        }
	}
}
