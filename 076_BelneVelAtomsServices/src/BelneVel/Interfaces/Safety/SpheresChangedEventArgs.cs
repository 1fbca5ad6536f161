using System;
using System.Collections.Generic;

namespace BelneVel.Interfaces.Safety
{
    /// <summary>
    /// Event args for events related to changes in the collection of spheres stored by
    /// <see cref="ISpheresInterface"/> interface.
    /// </summary>
    public class SpheresChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SpheresChangedEventArgs"/> class.
        /// </summary>
        /// <param name="toolNumber">The tool number of the spheres that were changed.</param>
        /// <param name="relatedSpheres">
        /// The collection of safety tool spheres that were related to some change action.
        /// </param>
        public SpheresChangedEventArgs(uint toolNumber, IEnumerable<IDynamicSafetyToolSphere> relatedSpheres)
        {
            // The uint is cast to int without an overflow check. Outside a checked context, values
            // above int.MaxValue come out negative.
            this.ToolNumber = (int)toolNumber;
            // The sequence is stored as given, is not materialized, and may be null.
            this.RelatedSpheres = relatedSpheres;
        }

        /// <summary>
        /// Gets the collection of safety spheres that were related to some change action.
        /// </summary>
        public IEnumerable<IDynamicSafetyToolSphere> RelatedSpheres { get; private set; }

        /// <summary>
        /// Gets the tool number of the spheres that were changed.
        /// </summary>
        /// <value>
        /// The tool number of the spheres that were changed.
        /// </value>
        public int ToolNumber { get; private set; }
    }
}
