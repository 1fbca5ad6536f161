namespace BelneVel.Merge
{
    /// <summary>
    ///    Contains data about availability.
    /// </summary>
    public class AvailabilityData
    {
        /// <summary>
        ///    Gets or sets a value indicating whether the node is available for context operations.
        /// </summary>
        ///
        /// <value>
        ///    <c>true</c> if the node is available for merge context operations, <c>false</c> if not.
        /// </value>
        public bool Available { get; set; }

        /// <summary>
        ///    A string representation of the reason why the node is not available.
        /// </summary>
        public string NotAvailableReason { get; set; }
    }
}
