/*
 * Builds an error-severity alarm for one EtherCAT device from a message kind, taking the text from
 * a table of localized resource strings. The two-argument constructor sets the raw text and a
 * "station name:display name" label. The params overload runs it first, then replaces the text
 * with the resource string formatted with the given arguments.
 */
using System.Collections.Generic;
using BelneVel.Dtms.Base.Enums;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Diagnosis;
using BelneVel.Dtms.EtherCat.Resources;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Diagnosis
{
    public partial class EtherCatDeviceAlarmViewModel : DeviceAlarmViewModel, IEtherCatDeviceAlarmViewModel
    {
        private readonly Dictionary<EtherCatMessage, string> messageDict;

        public EtherCatDeviceAlarmViewModel(IEtherCatConfiguredDeviceViewModel deviceVm, EtherCatMessage etherCatMessage)
            : base(deviceVm)
        {
            // The table is rebuilt for each instance and holds the five message kinds. A kind
            // outside it makes the indexer throw KeyNotFoundException.
            messageDict = new Dictionary<EtherCatMessage, string>
            {
                {EtherCatMessage.NoAddress, EtherCatDtmResources.ecat_NoAddress},
                {EtherCatMessage.NoAlias, EtherCatDtmResources.ecat_NoAlias},
                {EtherCatMessage.DuplicateAddress, EtherCatDtmResources.ecat_DuplicateAddress},
                {EtherCatMessage.DuplicateMasterClock, EtherCatDtmResources.ecat_DuplicateMasterClock},
                {EtherCatMessage.DcNotSupported, EtherCatDtmResources.ecat_DcNotSupported}
            };

            EtherCatMessage = etherCatMessage;
            ErrorMessage = messageDict[EtherCatMessage];
            DeviceAsString = $"{deviceVm.DisplayStationName}:{deviceVm.DisplayName}";
            Severity = AlarmSeverity.Error;
        }

        public EtherCatDeviceAlarmViewModel(IEtherCatConfiguredDeviceViewModel deviceVm, EtherCatMessage etherCatMessage, params object[] paramStrings) : this(deviceVm, etherCatMessage)
        {
            // Example: DuplicateAddress with argument 5 puts 5 into the resource string's format
            // placeholders.
            ErrorMessage = string.Format(messageDict[EtherCatMessage], paramStrings);
        }

        public string DeviceAsString { get; }

        public string ErrorMessage { get; }

        public EtherCatMessage EtherCatMessage { get; }

        public AlarmSeverity Severity { get; }
    }
}
