/*
 * Adds checks to a communication channel: scanning for online device proxies, validating child
 * devices, validating reduction time (optionally counting a device about to be added), and
 * validating a station name against a system tag.
 */
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using System.Collections.Generic;

namespace BelneVel.Dtms.Base.Topology.Interfaces
{
    public interface ICommunicationChannelValidation : ICommunicationChannelBase
    {
        IEnumerable<IDeviceOnlineProxy> Scan();

        bool ValidateChildren();

        bool ValidateReductionTime(bool considerDeviceToAdd);
        IValidationResult ValidateStationName(ITopologyNameOfStation stationName, string systemTag);
    }
}
