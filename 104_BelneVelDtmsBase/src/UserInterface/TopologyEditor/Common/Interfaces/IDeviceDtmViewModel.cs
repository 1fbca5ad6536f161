using System.Drawing;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    /// <summary>
    /// Covariant in T, so a view model over a derived port type passes as one over
    /// IDevicePortViewModel.
    /// </summary>
    public interface IDeviceDtmViewModel<out T> : IDeviceViewModel<T> where T : IDevicePortViewModel
    {
        /// <summary>
        /// Gets the image displayed in the topology visual editor..
        /// </summary>
        Image TopologyImage { get; }

        /// <summary>
        /// Deletes this instance (also from its parents list of children).
        /// </summary>
        void Delete();

        /// <summary>
        /// Opens the device settings.
        /// </summary>
        void OpenDeviceSettings();

        /// <summary>
        /// Gets the display name.
        /// </summary>
        string DisplayName { get; }
    }
}
