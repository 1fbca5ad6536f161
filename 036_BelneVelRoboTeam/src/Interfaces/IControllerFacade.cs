namespace BelneVel.RoboTeam.Interfaces
{
    using System.Collections.Generic;

    using BelneVel.Atoms.Device;

    /// <summary>
    /// Answers the network and team questions of the code generation about a controller.
    /// </summary>
    public interface IControllerFacade
    {
        IEnumerable<IDeviceController> GetNetworkMembers(IDeviceController controller);

        string GetNonRealTimeIpAddress(IDeviceController controller);

        string GetRealTimeIpAddress(IDeviceController controller);

        IEnumerable<IDeviceController> GetTeamMembers(IDeviceController controller);

        bool IsNetworkMember(IDeviceController controller);

        bool IsTeamMember(IDeviceController controller);

        bool IsTimeMaster(IDeviceController controller);
    }
}
