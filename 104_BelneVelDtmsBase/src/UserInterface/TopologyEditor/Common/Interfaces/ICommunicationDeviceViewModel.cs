namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    /// <summary>
    /// Marks the view model of the communication device (the master) of a topology.
    /// </summary>
    public interface ICommunicationDeviceViewModel : IDeviceViewModelBase
    {
    }
}
