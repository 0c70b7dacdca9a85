using System.Linq;
using Microsoft.Xna.Framework;


namespace Plank
{
    /// <summary>
    /// Spring class for bob and sway effects
    /// </summary>
    public class SpringV3
    {
        //Determines how strongly this spring pulls toward 0,0,0.
        private Vector3 m_vSpringStrength;

        //Determines how much random impulse will be added to this spring every second.
        private Vector3 m_vRandomImpulseRange;

        //The current position of the spring.
        private Vector3 m_vPositon = Vector3.Zero;

        //As impulses propagate along this spring, the spring position correspondingly 
        //oscillates off zero.
        private Vector3 m_vVelocity = Vector3.Zero;

        //Dampening just takes percentages; should be 0-1
        private Vector3 m_vDampening;

        //some shortcut Vector3's
        private Vector3 m_vOne = new Vector3(1);

        #region Ctor
        public SpringV3(Vector3 vSpringStrength, Vector3 vRandomImpulseRange, Vector3 vDampening)
        {
            SetParameters(vSpringStrength, vRandomImpulseRange, vDampening);
        }

        public SpringV3(float fSpringStrength, float fRandomImpulseRange, float fDampening)
            : this(new Vector3(fSpringStrength), new Vector3(fRandomImpulseRange), new Vector3(fDampening))
        { }
        #endregion

        public void SetParameters(Vector3 vSpringStrength, Vector3 vRandomImpulseRange, Vector3 vDampening)
        {
            ValidateParams(ref vSpringStrength, ref vRandomImpulseRange, ref vDampening);
            m_vSpringStrength = vSpringStrength;
            m_vRandomImpulseRange = vRandomImpulseRange;
            m_vDampening = vDampening;
        }

        public void SetParameters(float fSpringStrength, float fRandomImpulseRange, float fDampening)
        {
            SetParameters(new Vector3(fSpringStrength), new Vector3(fRandomImpulseRange), new Vector3(fDampening));
        }

        private static void ValidateParams(
            ref Vector3 vSpringStrength,
            ref Vector3 vRandomImpulseRange,
            ref Vector3 vDampening)
        {
            //for now, do not validate
        }

        /// <summary>
        /// Each step adds spring pull and a random kick to the velocity, damps it, then moves the
        /// position. A damping of 0 never slows the spring, and 1 stops it every frame.
        /// </summary>
        public void Update(GameTime gt)
        {
            //the velocity is equal to the current velocity..
            m_vVelocity +=
                //...plus some impulses from the spring
                GetSpringImpulse(gt);


            //some random forces
            Vector3 vRI = HELPMATH.GetRandomNonzeroVector3Signed(m_vRandomImpulseRange);
            m_vVelocity += vRI;


            // Each axis is scaled by one minus its damping, so 0.1 keeps 90% of the velocity.
            m_vVelocity *= m_vOne - m_vDampening;

            // The position moves by the full velocity each update, not scaled by frame time, so
            // the speed depends on the update rate.
            m_vPositon += m_vVelocity;
        }

        //calculates the spring impulse
        private Vector3 GetSpringImpulse(GameTime gt)
        {
            // The pull is proportional to how far the spring is from zero and to the frame time.
            // At position 2, strength 3 and 0.1 s, the impulse is -0.6.
            return -m_vPositon * m_vSpringStrength * (float)gt.ElapsedGameTime.TotalSeconds;
        }

        public Vector3 Value
        {
            get { return m_vPositon; }
        }
    }
}
