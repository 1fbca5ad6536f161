/*
 * Validates a configured device whose parameters come from its DTM. It supplies the base
 * validator's missing-alias rule, which judges the device's link by looking up its previous port
 * among the known providers.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Diagnosis
{
    public class EtherCatConfiguredDeviceDtmValidator : EtherCatConfiguredDeviceValidatorBase
    {
        public EtherCatConfiguredDeviceDtmValidator(IEtherCatCommunicationDtm comDtm, IEnumerable<IEtherCatParameterProvider> availableDeviceProviders, IEtherCatParameterProvider provider) : base(comDtm, availableDeviceProviders, provider)
        {
        }

        protected override IEnumerable<IEtherCatDeviceAlarm> CheckIfNoAlias()
        {
            // The alarm is raised when the alias is zero and either no available provider has the
            // SystemTag named by PreviousPort.fdt_systemTag, or the device is disconnectable.
            if (Provider.Alias == 0)
            {
                if (AvailableDeviceProviders.FirstOrDefault(x => x.SystemTag == Provider.PreviousPort.fdt_systemTag) == null ||
                    Provider.Disconnectable)
                {
                    yield return new EtherCatDeviceAlarm(EtherCatMessage.NoAlias);
                }
            }
        }
    }
}
