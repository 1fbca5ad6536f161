/*
 * Mutable holder for a mass, a center-of-mass frame and an inertia vector, handed to IRobot
 * setters such as SetLoad and to getters such as GetLoadDataHand.
 */
using BelneVel.KernelSystemWrapper.Math;

namespace BelneVel.KernelSystemWrapper.Mada
{
    public class Load
    {
        #region fields
        private double mass;
        private IFrame centerOfMass;
        private IVector3 inertia;
        #endregion fields

        #region constructor
        /// <summary>
        /// Stores the given references as they are, with no null checks, so a frame or vector
        /// changed elsewhere also changes here.
        /// </summary>
        public Load(double mass, IFrame centerOfMass, IVector3 inertia)
        {
            this.mass = mass;
            this.centerOfMass = centerOfMass;
            this.inertia = inertia;
        }
        #endregion constructor

        #region methods
        #region get/set
        public double Mass
        {
            get { return mass; }
            set { mass = value; }
        }
        public IFrame CenterOfMass
        {
            get { return centerOfMass; }
            set { centerOfMass = value; }
        }
        public IVector3 Inertia
        {
            get { return inertia; }
            set { inertia = value; }
        }
        #endregion get/set

        #endregion methods
    }
}
