using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Device;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    /// <summary>
    /// Factory methods for objects within the topology.
    /// </summary>
    public interface ITopologyElementFactory
    {
        /// <summary>
        /// Creates the communication device view model.
        /// </summary>
        /// <param name="communicationDtm">The device DTM.</param>
        /// <param name="topologyEditorViewModel">The top level topology editor view model.</param>
        /// <returns>New communication device of this view models-concept</returns>
        CommunicationDeviceViewModel CreateCommunicationDeviceViewModel(INamedDeviceDtm communicationDtm, ITopologyEditorViewModel topologyEditorViewModel);

        /// <summary>
        /// creates new ConfiguredDevice view model
        /// </summary>
        /// <param name="communicationDtm">dtm to be viewed in view model</param>
        /// <returns>new view Model for ConfiguredDevice</returns>
        ConfiguredDeviceViewModel CreateConfiguredDeviceViewModel(INamedDeviceDtm communicationDtm, ITopologyEditorViewModel topologyEditorViewModel);
        /// <summary>
        /// Creates a new StationName
        /// </summary>
        /// <param name="name">tempName (will be changed after factory method call)</param>
        /// <returns> new StationName</returns>
        ITopologyNameOfStation CreateNameOfStation(string name);
    }
}
