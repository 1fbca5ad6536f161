using System;
using System.ComponentModel;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.Inspection.RobotInfo.Contracts.Data
{
    /// <summary>
    /// Class that represents additional load data information.
    /// </summary>
    public class AdditionalLoadDataInformation
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public string Instance { get; set; }

        /// <summary>
        /// Gets or sets the load data.
        /// </summary>
        /// <value>
        /// The load data.
        /// </value>
        public LoadData LoadData { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is empty.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is empty; otherwise, <c>false</c>.
        /// </value>
        public bool IsEmpty
        {
            get
            {
                // Mass is treated as zero when its absolute value is below double.Epsilon, which
                // is effectively an exact-zero test.
                if (Math.Abs(LoadData.Mass) < double.Epsilon)
                {
                    // The instance counts as empty only when mass, inertia and center of mass are
                    // all empty; a non-zero mass returns false straight away.
                    if (LoadData.Inertia.IsEmpty)
                    {
                        return LoadData.MassCenterPoint.IsEmpty;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        [ReadOnly(true)]
        public override int GetHashCode()
        {
            // Keeps reference-based hashing, which matches Equals not being overridden, so two
            // instances with equal data still hash differently.
            return base.GetHashCode();
        }

        /// <summary>
        ///     Returns a string that represents the current object.
        /// </summary>
        /// <returns> A string that represents the current object. </returns>
        public override string ToString()
        {
            // Uses fixed English labels, unlike the localized log text in
            // ToolInformationDataProvider; the doubled braces produce literal braces.
            return
                $"Mass: {LoadData.Mass} MassCenterPoint: {{{LoadData.MassCenterPoint}}} Inertia: {{{LoadData.Inertia}}}";
        }
    }
}
