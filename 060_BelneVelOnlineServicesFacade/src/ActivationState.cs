using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// Activation state of a project on one controller, as answered by its activation service.
    /// </summary>
    public class ActivationState
    {
        public FullDeviceInfo Device { get; set; }

        public ProjectInfo Project { get; set; }

        public ProjectState State { get; set; }

        public string ActivationLog { get; set; }
    }
}
