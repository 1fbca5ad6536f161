/*
 * Exposes an EtherCAT device tree to scripting as links, where each link is stored on the
 * receiving device as its predecessor's system tag and port inside the device's EtherCAT identity.
 * GetLinks and GetWarnings both start by walking the tree recursively from the communication DTM
 * given to the constructor. Creating a link or changing its disconnectable flag writes into that
 * identity and then notifies the device's save request. Virtual devices and link removal are
 * rejected with NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jigfdt.Fdt100;
using Syritia.Fdt.Container;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.Dtms.EtherCat;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Diagnosis;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation
{
    internal class ScriptingTopologyEtherCatProvider : IScriptingTopologyProvider
    {
        /// <summary>
        /// Root of every tree walk; GetAllEtherCatDevices adds it first, so it is always the first
        /// element of the collected list.
        /// </summary>
        private readonly IEtherCatCommunicationDtm etherCatCommunicationDtm;

        public ScriptingTopologyEtherCatProvider(IEtherCatCommunicationDtm etherCatCommunicationDtm)
        {
            this.etherCatCommunicationDtm = etherCatCommunicationDtm;
        }

        /// <summary>
        /// The link is recorded only on toDevice; toPort is ignored, and GetLinks always reports
        /// the target side as "A".
        /// </summary>
        public bool CreateLink(IScriptingDeviceDtm fromDevice, IScriptingDeviceDtm toDevice, string fromPort, string toPort, bool isAlwaysAvailable)
        {
            var toEtherCatDeviceDtm = toDevice.InternalDtmProxy.EncapsulatedObject as INamedDeviceDtm;
            EtherCATDeviceIdentity etherCatDeviceIdentity = GetEtherCatDeviceIdentity(toEtherCatDeviceDtm);
            // Returns false without changing anything when the target is not a named device or has
            // no EtherCAT identity.
            if ((toEtherCatDeviceDtm == null) || (etherCatDeviceIdentity == null))
            {
                return false;
            }

            PreviousPort previousPort = new PreviousPort();
            // fromPort must parse as a member of the port enum; otherwise nothing is written and
            // the call returns false.
            if (!Enum.TryParse(fromPort, out port currentPort))
            {
                return false;
            }

            previousPort.port = currentPort;
            previousPort.fdt_systemTag = fromDevice.InternalDtmProxy.SystemTag;

            etherCatDeviceIdentity.PreviousPort = previousPort;
            // Stored inverted, so isAlwaysAvailable true gives disconnectable false; GetLinks
            // inverts it back.
            etherCatDeviceIdentity.disconnectable = !isAlwaysAvailable;
            // The save request is signalled first; generic devices are then also refreshed with
            // UpdateDtm.
            toEtherCatDeviceDtm.SaveRequest.Notify();

            (toEtherCatDeviceDtm as GenericEtherCatDeviceDtm)?.UpdateDtm();

            return true;
        }

        /// <summary>
        /// An iterator, so the tree is walked again each time the result is enumerated, not when
        /// the method is called.
        /// </summary>
        public IEnumerable<ILink> GetLinks()
        {
            List<INamedDeviceDtm> allDevices = new List<INamedDeviceDtm>();
            GetAllEtherCatDevices(etherCatCommunicationDtm, allDevices);

            foreach (var deviceDtm in allDevices)
            {
                // Devices without a predecessor, such as the root, yield no link.
                PreviousPort identityPreviousPort = deviceDtm.GetEtherCatIdentityPreviousPort();
                if (identityPreviousPort != null)
                {
                    // Assumes the predecessor's system tag names a device in this same tree; the
                    // link is skipped if the referenced device was not collected, for example when
                    // its tag is empty.
                    var fromDeviceDtm = allDevices.FirstOrDefault(x => x.SystemTag == identityPreviousPort.fdt_systemTag);
                    if (fromDeviceDtm == null)
                    {
                        continue;
                    }

                    yield return new Link(
                        new ScriptingDeviceDtm(fromDeviceDtm.DtmProxy),
                        identityPreviousPort.port.ToString(),
                        new ScriptingDeviceDtm(deviceDtm.DtmProxy),
                        "A",
                        !GetDisconnectable(deviceDtm.DtmProxy)); // if the device is disconnectable the "IsAlwaysAvailable" is false
                }
            }
        }

        public bool CreateLink(IScriptingDeviceDtm fromDevice, string toVirtualDevice, string fromPort, string toPort)
        {
            throw new NotSupportedException("Virtual devices are not supported for EtherCAT.");
        }

        public IEnumerable<string> GetWarnings()
        {
            List<INamedDeviceDtm> allDevices = new List<INamedDeviceDtm>();
            GetAllEtherCatDevices(etherCatCommunicationDtm, allDevices);
            List<string> returnValue = new List<string>();

            // Because the root is added first and is typed as a communication DTM, this is the
            // root itself.
            var comDevice = allDevices.FirstOrDefault(x => x is IEtherCatCommunicationDtm) as IEtherCatCommunicationDtm;
            foreach (var device in allDevices)
            {
                if (!(device is IEtherCatCommunicationDtm))
                {
                    // The provider list covers every collected device, including the root, and is
                    // rebuilt for each validated device.
                    List<IEtherCatParameterProvider> etherCatParameterProviders = new List<IEtherCatParameterProvider>();
                    allDevices.ForEach(x => etherCatParameterProviders.Add(new EtherCatDtmParameterProvider(x)));
                    EtherCatConfiguredDeviceDtmValidator deviceValidator = new EtherCatConfiguredDeviceDtmValidator(comDevice, etherCatParameterProviders, new EtherCatDtmParameterProvider(device));
                    // Each error becomes "station name: message"; the alarm view model is built
                    // with a null first argument only to format the message.
                    returnValue.AddRange(deviceValidator.GetErrors().Select(x => device.DisplayStationName + ": " + new EtherCatDeviceAlarmViewModel(null, x).ErrorMessage));
                }
            }

            return returnValue;
        }

        public bool MakeLinkDisconnectable(ILink link, bool value)
        {
            // The null-conditional chain makes a null link or missing proxy return false instead
            // of throwing.
            var deviceDtm = link?.ToDevice?.InternalDtmProxy?.EncapsulatedObject as INamedDeviceDtm;
            EtherCATDeviceIdentity etherCatDeviceIdentity = GetEtherCatDeviceIdentity(deviceDtm);
            if ((deviceDtm == null) || (etherCatDeviceIdentity == null))
            {
                return false;
            }

            // Unlike CreateLink, only the save request is notified; UpdateDtm is not called.
            etherCatDeviceIdentity.disconnectable = value;
            deviceDtm.SaveRequest.Notify();

            return true;
        }

        public bool RemoveAllLinks()
        {
            throw new NotSupportedException("Removing links of EtherCAT is not reasonable.");
        }

        public bool RemoveLink(IScriptingDeviceDtm fromDevice, IScriptingDeviceDtm toDevice, string fromPort, string toPort)
        {
            throw new NotSupportedException("Removing links of EtherCAT is not reasonable.");
        }

        public bool RemoveLink(IScriptingDeviceDtm fromDevice, string toVirtualDevice, string fromPort, string toPort)
        {
            throw new NotSupportedException("Removing links of EtherCAT is not reasonable.");
        }

        /// <summary>
        /// Depth-first, parent before children, following only the first communication channel. A
        /// child is kept only if it has a non-empty system tag and EtherCAT data in its first bus
        /// information entry.
        /// </summary>
        private static void GetAllEtherCatDevices(INamedDeviceDtm etherCatDevice, IList<INamedDeviceDtm> returnValue)
        {
            returnValue.Add(etherCatDevice);
            if (!etherCatDevice.CommunicationChannels.Any())
            {
                return;
            }

            var childDeviceDtms = etherCatDevice.CommunicationChannels[0]
                .Children?.OfType<INamedDeviceDtm>().Where(deviceDtm => !string.IsNullOrEmpty(deviceDtm.SystemTag) && deviceDtm.Parameters.DtmDevice.BusInformation[0]?.UserDefinedBus?.ecat_EtherCAT != null);
            // The null-conditional on Children yields null when a channel has no child list.
            if (childDeviceDtms == null)
            {
                return;
            }

            foreach (var deviceDtm in childDeviceDtms)
            {
                GetAllEtherCatDevices(deviceDtm, returnValue);
            }
        }

        /// <summary>
        /// A missing identity counts as not disconnectable, so GetLinks reports such a link as
        /// always available.
        /// </summary>
        private static bool GetDisconnectable(IDtmProxy dtmProxy)
        {
            var deviceDtm = dtmProxy.EncapsulatedObject as INamedDeviceDtm;
            EtherCATDeviceIdentity etherCatDeviceIdentity = ((IDtmBase)deviceDtm)?.Parameters?.DtmDevice?.BusInformation[0]?.UserDefinedBus?.ecat_EtherCAT?.EtherCATDeviceIdentity;
            if (etherCatDeviceIdentity == null)
            {
                return false;
            }

            return etherCatDeviceIdentity.disconnectable;
        }

        /// <summary>
        /// Shared lookup for CreateLink and MakeLinkDisconnectable; a null device or any missing
        /// step in the parameter path gives null.
        /// </summary>
        private static EtherCATDeviceIdentity GetEtherCatDeviceIdentity(INamedDeviceDtm etherCatDeviceDtm)
        {
            if (etherCatDeviceDtm == null)
            {
                return null;
            }

            return etherCatDeviceDtm.Parameters?.DtmDevice?.BusInformation[0]?.UserDefinedBus?.ecat_EtherCAT?.EtherCATDeviceIdentity;
        }
    }
}
