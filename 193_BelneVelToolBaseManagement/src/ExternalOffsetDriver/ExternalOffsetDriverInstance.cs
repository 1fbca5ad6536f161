using System.Collections.Generic;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.ToolBaseManagement.ExternalOffsetDriver
{
    /// <summary>
    /// Model representing a Driver Instance
    /// </summary>
    public class ExternalOffsetDriverInstance
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalOffsetDriverInstance"/> class.
        /// </summary>
        /// <param name="instanceName">Name of the instance.</param>
        public ExternalOffsetDriverInstance(string instanceName)
        {
            // Bases is always non-null and can only be filled through the list, because its setter
            // is private.
            Bases = new List<ExternalOffsetBase>();
            InstanceName = instanceName;
        }

        /// <summary>
        /// Gets or sets the axis.
        /// </summary>
        /// <value>The axis.</value>
        public int Axis
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the bases.
        /// </summary>
        /// <value>The bases.</value>
        public IList<ExternalOffsetBase> Bases
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the debug level.
        /// </summary>
        /// <value>The debug level.</value>
        public int DebugLevel
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the instance.
        /// </summary>
        /// <value>The name of the instance.</value>
        public string InstanceName
        {
            get;
            set;
        }

        /// <summary>
        /// Determines whether this instance is static.
        /// </summary>
        /// <value><c>true</c> if this instance is static; otherwise, <c>false</c>.</value>
        public bool IsStatic
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the point of interest.
        /// </summary>
        /// <value>The point of interest.</value>
        public PointValues PointOfInterest
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the side step direction.
        /// </summary>
        /// <value>The side step direction.</value>
        public Sidestep SideStepDirection
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the side step distance.
        /// </summary>
        /// <value>The side step distance.</value>
        public double SideStepDistance
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the software end barrier.
        /// </summary>
        /// <value>The software end barrier.</value>
        public double SoftwareEndBarrier
        {
            get;
            set;
        }
    }
}
