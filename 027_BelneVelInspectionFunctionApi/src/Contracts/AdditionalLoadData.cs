namespace BelneVel.InspectionFunctionApi.Contracts
{
    using BelneVel.Atoms.PhysicalObject;
    using Math = System.Math;

    /// <summary>
    /// Holds an additional load by instance. A null LoadData makes IsEmpty and ToString throw, so
    /// the load data must be set before either is read.
    /// </summary>
    public class AdditionalLoadData
    {
        /// Gets or sets the name.
        public string Name { get; set; }

        /// Gets or sets the instance.
        public string Instance { get; set; }

        /// Gets or sets the load data.
        public LoadData LoadData { get; set; }

        /// Gets a value indicating whether this instance is empty.
        public bool IsEmpty => Math.Abs(this.LoadData.Mass) < double.Epsilon && this.LoadData.Inertia.IsEmpty && this.LoadData.MassCenterPoint.IsEmpty;

        /// Serves as a hash function for a particular type. 
        [System.ComponentModel.ReadOnly(true)]
        public override int GetHashCode()
        {
            // Defers to the base hash, so two instances with equal load data still hash
            // differently.
            return base.GetHashCode();
        }

        /// Returns a string that represents the current object.
        public override string ToString()
        {
            return $"Mass: {this.LoadData.Mass} MassCenterPoint: {{{this.LoadData.MassCenterPoint}}} Inertia: {{{this.LoadData.Inertia}}}";
        }
    }
}
