using System.Collections.Generic;
using BelneVel.Dtms.EtherCat.Resources;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Diagnosis
{
    public partial class EtherCatDeviceAlarmViewModel
    {
        /// <summary>
        /// The alarm of a device validator (<see cref="EtherCatConfiguredDeviceValidatorBase.GetErrors"/>), its text
        /// filled with the alarm's parameters. <paramref name="deviceVm"/> may be null where no topology view shows the
        /// device (e.g. a script's check); then <see cref="DeviceAsString"/> is null.
        /// </summary>
        public EtherCatDeviceAlarmViewModel(IEtherCatConfiguredDeviceViewModel deviceVm, IEtherCatDeviceAlarm alarm)
            : base(deviceVm)
        {
            messageDict = new Dictionary<EtherCatMessage, string>
            {
                {EtherCatMessage.NoAddress, EtherCatDtmResources.ecat_NoAddress},
                {EtherCatMessage.NoAlias, EtherCatDtmResources.ecat_NoAlias},
                {EtherCatMessage.DuplicateAddress, EtherCatDtmResources.ecat_DuplicateAddress},
                {EtherCatMessage.DuplicateMasterClock, EtherCatDtmResources.ecat_DuplicateMasterClock},
                {EtherCatMessage.DcNotSupported, EtherCatDtmResources.ecat_DcNotSupported}
            };

            EtherCatMessage = alarm.EtherCatMessage;
            var parameters = alarm.ParamStrings ?? new object[0];
            // A message without a resource text (the port check's NotExpectedPort) is named with its parameters.
            ErrorMessage = messageDict.TryGetValue(EtherCatMessage, out var text)
                ? string.Format(text, parameters)
                : EtherCatMessage + (parameters.Length > 0 ? " (" + string.Join(", ", parameters) + ")" : string.Empty);
            DeviceAsString = deviceVm == null ? null : $"{deviceVm.DisplayStationName}:{deviceVm.DisplayName}";
            Severity = BelneVel.Dtms.Base.Enums.AlarmSeverity.Error;
        }
    }
}
