namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    /// <summary>
    /// View model for a configured port.
    /// </summary>
    public interface IConfiguredPortViewModel : IDevicePortViewModel
    {
        /// <summary>
        /// Gets a value indicating whether this <see cref="IConfiguredPortViewModel" /> is modified.
        /// </summary>
        bool Modified { get; }

        /// <summary>
        /// Applies the changes which have been made in the view.
        /// </summary>
        void ApplyChanges();
    }
}
