/*
 * Message pushed to clients through IActivationServiceCallback.ActivationState, carrying the
 * device, progress, project and package state of a running activation.
 */
#region Using directives

using System.ServiceModel;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Contracts.DeviceInfoService;

#endregion

namespace BelneVel.Contracts.Activation
{
    [MessageContract]
    public class ReportActivationState
    {
        private DeviceInfoService.DeviceInfo device;
        private ProgressInfo progressInfo;
        private ProjectInfo project;
        private PackageState state;

        [MessageBodyMember]
        public DeviceInfoService.DeviceInfo Device
        {
            [return: CanBeNull] get { return device; }
            // Stores a new DeviceInfo built from the given one rather than the caller's reference,
            // so later changes to the caller's object are not held here; null stays null.
            [param: CanBeNull] set { device = value != null ? new DeviceInfoService.DeviceInfo(value) : null; }
        }

        [MessageBodyMember]
        public ProgressInfo ProgressIndicator
        {
            [ExcludeFromAutomaticTest] get { return progressInfo; }
            [ExcludeFromAutomaticTest] set { progressInfo = value; }
        }

        [MessageBodyMember]
        public ProjectInfo Project { [ExcludeFromAutomaticTest] get { return project; } [ExcludeFromAutomaticTest] set { project = value; } }

        [MessageBodyMember]
        public PackageState State { [ExcludeFromAutomaticTest] get { return state; } [ExcludeFromAutomaticTest] set { state = value; } }
    }
}
