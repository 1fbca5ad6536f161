using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Device;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    public interface IDeviceUiCommand
    {
        /// <summary>
        /// Gets the open device settings command.
        /// </summary>
        /// <value>
        /// The open device settings command.
        /// </value>
        OpenDeviceSettingsCommand OpenDeviceSettingsCommand { get; }
    }
}
