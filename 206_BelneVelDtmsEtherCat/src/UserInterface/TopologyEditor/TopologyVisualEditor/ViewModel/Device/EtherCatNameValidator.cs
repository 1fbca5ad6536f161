/*
 * Accepts every name. Station-name validation returns a result built from an empty list, and each
 * port-name check returns true whatever it is given.
 */
using System.Collections.Generic;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Device
{
    public class EtherCatNameValidator : INameValidator, ITopolgyNameValidator
    {
        public ValidationResult ValidateStationName(string stationName)
        {
            // No messages are added, whatever the station name.
            return new ValidationResult(new List<string>());
        }

        public bool IsPortFullNameValid(string partnerPortOnlineFullName)
        {
            return true;
        }

        public bool IsValidFullNameOfPort(string portFullDisplayName)
        {
            return true;
        }

        public bool IsPortNameValid(string argPortId)
        {
            return true;
        }
    }
}
