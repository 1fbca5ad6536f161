namespace BelneVel.Diff.ViewModels.Contracts
{
    /// <summary>
    /// class represents the axis workspace including/excluding mastering.
    /// </summary>
    public class AxisWorkspace
    {
        /// <summary>
        /// Nullable bounds, so a side without a workspace limit stays null instead of 0.
        /// </summary>
        public double? ActualMax { get; set; }

        public double? ActualMin { get; set; }

        public double? CompareMax { get; set; }

        public double? CompareMin { get; set; }

        public string Id { get; set; }
    }
}
