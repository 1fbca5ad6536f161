/*
 * Creates the Profinet-specific station name and device view models that the shared topology
 * editor requests through ITopologyElementFactory.
 */
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Device;
using BelneVel.Dtms.Profinet.Infrastructure;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.ViewModel.Device;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Infrastructure
{
  internal class ProfinetTopologyElementFactory : ITopologyElementFactory
  {
    public ITopologyNameOfStation CreateNameOfStation(string name)
    {
      return new ProfinetNameOfStation(name);
    }

    /// <summary>
    /// Communication devices get a Profinet view model built from the DTM as given.
    /// </summary>
    public CommunicationDeviceViewModel CreateCommunicationDeviceViewModel(INamedDeviceDtm communicationDtm, ITopologyEditorViewModel topologyEditorViewModel)
    {
      return new ProfinetCommunicationDeviceViewModel(communicationDtm, topologyEditorViewModel);
    }

    /// <summary>
    /// The DTM is cast with "as", so one that is not an IProfinetDeviceDtm reaches the view model
    /// constructor as null.
    /// </summary>
    public ConfiguredDeviceViewModel CreateConfiguredDeviceViewModel(INamedDeviceDtm communicationDtm, ITopologyEditorViewModel topologyEditorViewModel)
    {
      return new ProfinetConfiguredDeviceViewModel(communicationDtm as IProfinetDeviceDtm, topologyEditorViewModel);
    }
  }
}
