 using System.Collections.Generic;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.ToolBaseManagement.ExternalOffsetDriver
{
    /// <summary>
    /// Model, representing a collection of driver instances
    /// </summary>
    public class ExternalOffsetDriverModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalOffsetDriverModel"/> class.
        /// </summary>
        public ExternalOffsetDriverModel()
        {
            Drivers = new List<ExternalOffsetDriverInstance>();
        }

        /// <summary>
        /// Gets or sets the drivers.
        /// </summary>
        /// <value>The drivers.</value>
        public IList<ExternalOffsetDriverInstance> Drivers
        {
            get;
            set;
        }

        public bool IsEmpty()
        {
            return Drivers.Count == 0;
        }
    }
}
