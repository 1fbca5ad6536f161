namespace BelneVel.Dtms.Base.UserInterface.SimpleControls
{
    /// <summary>
    /// Represents a read-only control to display information.
    /// </summary>
    /// <seealso cref="BelneVel.Dtms.Base.UserInterface.IDtmControl" />
    public interface IDtmDisplayField : IDtmControl
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        string Value { get; set; }
    }
}
