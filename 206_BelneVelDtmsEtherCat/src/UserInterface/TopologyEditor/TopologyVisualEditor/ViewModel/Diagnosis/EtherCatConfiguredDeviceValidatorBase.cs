/*
 * Checks one configured device, the Provider, against a set of rules and returns alarms for each
 * one broken. GetErrors chains five checks in a fixed order: missing address, missing alias,
 * address equal to alias, clashes with every other available device, and previous-port wiring. All
 * checks are lazy iterators. Nothing runs until the result is enumerated, and each enumeration
 * reads the providers' properties again. Subclasses must supply CheckIfNoAlias and may replace the
 * previous-port check, so one rule set can serve both the DTM-backed and the view-model-backed
 * providers.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Diagnosis
{
    public abstract class EtherCatConfiguredDeviceValidatorBase
    {
        private readonly IEtherCatCommunicationDtm etherCatCommunicationDtm;

        protected EtherCatConfiguredDeviceValidatorBase(IEtherCatCommunicationDtm etherCatCommunicationDtm, IEnumerable<IEtherCatParameterProvider> availableDeviceProviders, IEtherCatParameterProvider provider)
        {
            this.etherCatCommunicationDtm = etherCatCommunicationDtm;
            AvailableDeviceProviders = availableDeviceProviders;
            Provider = provider;
        }

        public IEnumerable<IEtherCatParameterProvider> AvailableDeviceProviders { get; }
        public IEtherCatParameterProvider Provider { get; }

        /// <summary>
        /// The order of the concatenation fixes the order in which alarms appear. A device can
        /// yield several alarms, and the same message more than once, such as DuplicateAddress from
        /// both the alias check and the cross-device check.
        /// </summary>
        public IEnumerable<IEtherCatDeviceAlarm> GetErrors() =>
                CheckIfNoAddress()
                .Concat(CheckIfNoAlias())
                .Concat(CheckIfAddressAndAliasEqual())
                .Concat(CheckDeviceAgainstOtherDevices())
                .Concat(IsPreviousPortConnectedToInvalidPort());

        /// <summary>
        /// Runs only when the communication DTM is the concrete EtherCatCommunicationDtm;
        /// otherwise, including when it is null, it yields nothing. Each tuple reported by the
        /// communication DTM becomes one NotExpectedPort alarm, with the tuple's two items as
        /// message parameters.
        /// </summary>
        protected virtual IEnumerable<IEtherCatDeviceAlarm> IsPreviousPortConnectedToInvalidPort()
        {
            var etherCatCommunicationDtm = this.etherCatCommunicationDtm as EtherCatCommunicationDtm;
            if (etherCatCommunicationDtm != null)
            {
                var portInfo = etherCatCommunicationDtm.EcCommDtm.IsPreviousPortConnectedToInvalidPort();
                foreach (var portTuple in portInfo)
                {
                    yield return new EtherCatDeviceAlarm(EtherCatMessage.NotExpectedPort, new object[] { portTuple.Item1, portTuple.Item2 });
                }
            }
        }

        /// <summary>
        /// Other devices are recognised by a different SystemTag, so the Provider is never compared
        /// with itself. Alarm parameters carry the other device's address, not this one's.
        /// </summary>
        private IEnumerable<IEtherCatDeviceAlarm> CheckDeviceAgainstOtherDevices()
        {
            foreach (var device in AvailableDeviceProviders.Where(device => device.SystemTag != Provider.SystemTag))
            {
                if (IsDuplicateAddressForDevice(device))
                {
                    yield return new EtherCatDeviceAlarm(EtherCatMessage.DuplicateAddress, new object[] { device.EtherCatAddress });
                }

                if(Provider.IsReferenceClock && device.IsReferenceClock)
                {
                    yield return new EtherCatDeviceAlarm(EtherCatMessage.DuplicateMasterClock, new object[] { device.EtherCatAddress });
                }

                if(Provider.IsReferenceClock && Provider.DistributedClock == null)
                {
                    yield return new EtherCatDeviceAlarm(EtherCatMessage.DcNotSupported);
                }
            }
        }

        /// <summary>
        /// For example, address 5 with alias 5 yields DuplicateAddress with parameter 5.
        /// </summary>
        private IEnumerable<IEtherCatDeviceAlarm> CheckIfAddressAndAliasEqual()
        {
            if (Provider.EtherCatAddress == Provider.Alias && Provider.EtherCatAddress != 0) //Note: the device discovery imported devices with Address = 0, Alias = 0
            {
                yield return new EtherCatDeviceAlarm(EtherCatMessage.DuplicateAddress, new object[] { Provider.EtherCatAddress });
            }
        }

        private IEnumerable<IEtherCatDeviceAlarm> CheckIfNoAddress()
        {
            if (Provider.EtherCatAddress == 0)
            {
                yield return new EtherCatDeviceAlarm(EtherCatMessage.NoAddress);
            }
        }

        /// <summary>
        /// A value of zero on the other device never produces a match, because a zero address or
        /// alias counts as unset. For example, Provider address 1001 with alias 0 clashes with a
        /// device that has address 0 and alias 1001, through the Address-Alias comparison.
        /// </summary>
        private bool IsDuplicateAddressForDevice(IEtherCatParameterProvider deviceProvider)
        {
            if (deviceProvider.EtherCatAddress != 0 && Provider.EtherCatAddress == deviceProvider.EtherCatAddress || //Address - Address
                deviceProvider.Alias != 0 && Provider.EtherCatAddress == deviceProvider.Alias || //Address - Alias
                Provider.Alias != 0 && Provider.Alias == deviceProvider.EtherCatAddress || //Alias - Address
                Provider.Alias != 0 && Provider.Alias == deviceProvider.Alias) //Alias - Alias
            {
                return true;
            }

            return false;
        }

        protected abstract IEnumerable<IEtherCatDeviceAlarm> CheckIfNoAlias();
    }
}
