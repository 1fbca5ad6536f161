/*
 * Reads and edits the Profinet port topology by adding and removing partner connections on the
 * port submodules of device DTMs below a communication DTM. Port numbers typed by users are first
 * turned into names like port-001. Ports are then found by comparing these names with names built
 * from each submodule's slot and subslot. A link between two devices is stored on both ends, while
 * a link to a virtual device is stored only on the source port, without a partner system tag.
 * GetLinks turns each stored connection back into a link, and every change ends with save requests
 * to the affected devices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Fdt.Container;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using FDTProfinetIOParameterSchema = BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.Dtms.Profinet;
using BelneVel.Dtms.Profinet.Infrastructure;
using BelneVel.Dtms.Profinet.Interfaces;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation
{
    internal class ScriptingTopologyProfinetProvider : IScriptingTopologyProvider
    {
        /// <summary>
        /// The communication DTM whose first channel holds the devices scanned by GetLinks; it is
        /// also scanned itself as a link endpoint.
        /// </summary>
        private readonly IProfinetCommunicationDtm profinetCommunicationDtm;

        public ScriptingTopologyProfinetProvider(IProfinetCommunicationDtm profinetCommunicationDtm)
        {
            this.profinetCommunicationDtm = profinetCommunicationDtm;
        }

        public bool CreateLink(IScriptingDeviceDtm fromDevice, IScriptingDeviceDtm toDevice, string fromPort, string toPort, bool isAlwaysAvailable)
        {
            // Profinet links are always available, so a request for a disconnectable link is
            // rejected with a ScriptException instead of a false return.
            if (!isAlwaysAvailable)
            {
                throw new ScriptException("Not always available links are not possible at profinet. Configure the device as not always available.");
            }

            // Wandle die eingaben "111" in das Format "port-111" um.
            var fromPortName = TransformPortUserInputToProfinetPortName(fromPort);
            var toPortName = TransformPortUserInputToProfinetPortName(toPort);

            // Either lookup gives null when the device is not a GenericProfinetDeviceDtm or no
            // port name matches. The null-conditional adds below then skip only that side, so the
            // other side can still get its connection and the method still returns true.
            var fromPortSubmodule = GetPortSubmodule(fromDevice, fromPortName);
            var toPortSubmodule = GetPortSubmodule(toDevice, toPortName);

            // Each end records the other through the partner's display station name, system tag
            // and normalised port name; GetLinksToDelete and GetLink later match on these values.
            toPortSubmodule?.PartnerConnections.Add(
                new FDTProfinetIOParameterSchema.PartnerConnection(
                    GetTopologyName(fromDevice.InternalDtmProxy),
                    fromDevice.SystemTag,
                    fromPortName));

            fromPortSubmodule?.PartnerConnections.Add(
                new FDTProfinetIOParameterSchema.PartnerConnection(
                    GetTopologyName(toDevice.InternalDtmProxy),
                    toDevice.SystemTag,
                    toPortName));

            // Save requests are sent only after both connections are added; ExecuteSaveRequest
            // notifies only GenericProfinetDeviceDtm instances.
            ExecuteSaveRequest(fromDevice.InternalDtmProxy);
            ExecuteSaveRequest(toDevice.InternalDtmProxy);

            return true;
        }

        /// <summary>
        /// Lazily yields one link for each partner connection of each port submodule, so nothing is
        /// read until enumeration starts. A link made by the device-to-device CreateLink is stored
        /// on both ends and is therefore returned twice, once from each device.
        /// </summary>
        public IEnumerable<ILink> GetLinks()
        {
            // Only children of the first communication channel that implement INamedDeviceDtm are
            // used; if the channel or its children are null, the sequence is empty.
            var deviceDtms = this.profinetCommunicationDtm.CommunicationChannels[0]?.Children?.OfType<INamedDeviceDtm>().ToList();
            if (deviceDtms != null)
            {
                // The communication DTM is appended so that its own ports are scanned and so
                // GetLink can find it as a partner by system tag.
                deviceDtms.Add(this.profinetCommunicationDtm);

                foreach (var deviceDtm in deviceDtms)
                {
                    if (deviceDtm is IProfinetDeviceDtm profinetDevice)
                    {
                        var portSubmodules = profinetDevice.GetPortSubmodulesWithModuleNr();

                        foreach (var port in portSubmodules)
                        {
                            foreach (var partnerConnection in port.Item2.PartnerConnections)
                            {
                                yield return GetLink(partnerConnection, deviceDtm, port, deviceDtms);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The partner connection stores only the virtual device name as station name and a
        /// normalised port, with a null system tag; GetLink and GetLinksToDelete rely on that empty
        /// tag to recognise virtual partners.
        /// </summary>
        public bool CreateLink(IScriptingDeviceDtm fromDevice, string toVirtualDevice, string fromPort, string toPort)
        {
            // Wandle die eingaben "111" in das Format "port-111" um.
            var fromPortName = TransformPortUserInputToProfinetPortName(fromPort);
            var fromPortSubmodule = GetPortSubmodule(fromDevice, fromPortName);

            // Nothing is added or saved unless the source is a Profinet device and its port was
            // found, yet the method returns true in every case.
            if (fromDevice.InternalDtmProxy.EncapsulatedObject is IGenericProfinetDeviceDtm profinetDevice
                && fromPortSubmodule != null)
            {
                fromPortSubmodule.PartnerConnections.Add(
                    new FDTProfinetIOParameterSchema.PartnerConnection(
                        toVirtualDevice,
                        null,
                        TransformPortUserInputToProfinetPortName(toPort)));

                profinetDevice.SaveRequest.Notify();
            }

            return true;
        }

        public IEnumerable<string> GetWarnings()
        {
            throw new NotSupportedException("Get warnings for profinet is not reasonable yet.");
        }

        public bool MakeLinkDisconnectable(ILink link, bool value)
        {
            throw new NotSupportedException("Not always available links are not possible at profinet. Configure the device as not always available.");
        }

        /// <summary>
        /// The links are copied into a list first because RemoveLink changes the PartnerConnections
        /// collections that the lazy GetLinks would still be enumerating. Links without a ToDevice
        /// go to the virtual-device overload by name. A device-to-device link appears once from
        /// each end, so the second RemoveLink for it finds nothing left to delete but still sends
        /// save requests.
        /// </summary>
        public bool RemoveAllLinks()
        {
            this.GetLinks().ToList().ForEach(
                link =>
                {
                    if (link.ToDevice != null)
                    {
                        this.RemoveLink(
                            link.FromDevice,
                            link.ToDevice,
                            link.FromPort,
                            link.ToPort);
                    }
                    else
                    {
                        this.RemoveLink(
                            link.FromDevice,
                            link.ToDeviceName,
                            link.FromPort,
                            link.ToPort);
                    }
                });

            return true;
        }

        public bool RemoveLink(IScriptingDeviceDtm fromDevice, IScriptingDeviceDtm toDevice, string fromPort, string toPort)
        {
            // These are the only cases that return false; an endpoint that is not a Profinet DTM
            // is skipped without an error.
            if (fromDevice == null || toDevice == null || fromPort.IsNullOrWhiteSpace() || toPort.IsNullOrWhiteSpace())
            {
                return false;
            }

            // The same removal runs on each end with the roles swapped, which removes both halves
            // of a link made by CreateLink. Each end that is a Profinet device gets a save request
            // even if nothing matched.
            if (fromDevice.InternalDtmProxy?.EncapsulatedObject is IProfinetDeviceDtm fromDtmProxy)
            {
                // Wandle die eingaben "111" in das Format "port-111" um.
                var fromPortName = TransformPortUserInputToProfinetPortName(fromPort);
                var toPortName = TransformPortUserInputToProfinetPortName(toPort);

                // from toPort, findet alle verbindungen von partnerDevice - partnerPort
                // Lösche die zuvor gesuchten verbingungen im fromDevice
                GetLinksToDelete(fromDtmProxy, fromPortName, toDevice.SystemTag, toPortName).ToList().ForEach(
                    x => fromDtmProxy.RemovePartnerConnections(x.PartnerSystemTag, x.PartnerPortName));

                fromDtmProxy.SaveRequest.Notify();
            }

            if (toDevice.InternalDtmProxy?.EncapsulatedObject is IProfinetDeviceDtm toDtmProxy)
            {
                // Wandle die eingaben "111" in das Format "port-111" um.
                var fromPortName = TransformPortUserInputToProfinetPortName(fromPort);
                var toPortName = TransformPortUserInputToProfinetPortName(toPort);

                // from toPort, findet alle verbindungen von partnerDevice - partnerPort
                // Lösche die zuvor gesuchten verbingungen im toDevice
                GetLinksToDelete(toDtmProxy, toPortName, fromDevice.SystemTag, fromPortName).ToList().ForEach(
                    x => toDtmProxy.RemovePartnerConnections(x.PartnerSystemTag, x.PartnerPortName));

                toDtmProxy.SaveRequest.Notify();
            }

            return true;
        }

        public bool RemoveLink(IScriptingDeviceDtm fromDevice, string toVirtualDevice, string fromPort, string toPort)
        {
            // Returns false only when the source is not a Profinet device; otherwise it returns
            // true, even when no connection matched.
            if (!(fromDevice.InternalDtmProxy?.EncapsulatedObject is IProfinetDeviceDtm fromDtmProxy))
            {
                return false;
            }

            // Wandle die eingaben "111" in das Format "port-111" um.
            var fromPortName = TransformPortUserInputToProfinetPortName(fromPort);

            // from toPort, findet alle verbindungen von partnerDevice - partnerPort, partnerStation
            // Lösche die zuvor gesuchten verbingungen im fromDevice
            GetLinksToDelete(fromDtmProxy, fromPortName, toVirtualDevice, toPort).ToList().ForEach(
                x => fromDtmProxy.RemovePartnerConnections(x.PartnerSystemTag, x.PartnerStationName, x.PartnerPortName));

            fromDtmProxy.SaveRequest.Notify();
            return true;
        }

        /// <summary>
        /// A null proxy or any DTM that is not a GenericProfinetDeviceDtm gets no save request.
        /// </summary>
        private static void ExecuteSaveRequest(IDtmProxy dtmProxy)
        {
            if (dtmProxy?.EncapsulatedObject is GenericProfinetDeviceDtm genericProfinetDeviceDtm)
            {
                genericProfinetDeviceDtm.SaveRequest.Notify();
            }
        }

        /// <summary>
        /// Builds a link from one stored partner connection. When the partner system tag is empty,
        /// the partner is a virtual device named by its station name. Otherwise the device with
        /// that system tag is looked up in deviceDtms and, if found, becomes the target device.
        /// </summary>
        private static ILink GetLink(
            FDTProfinetIOParameterSchema.PartnerConnection partnerConnection,
            INamedDeviceDtm deviceDtm,
            Tuple<ushort, FDTProfinetIOParameterSchema.SubModule> port,
            IEnumerable<INamedDeviceDtm> deviceDtms)
        {
            if (string.IsNullOrEmpty(partnerConnection.PartnerSystemTag))
            {
                return new Link(
                    new ScriptingDeviceDtm(deviceDtm.DtmProxy),
                    GetPortName(deviceDtm as IProfinetDeviceDtm, port.Item1, port.Item2.subSlotNumber),
                    partnerConnection.PartnerStationName,
                    partnerConnection.PartnerPortName);
            }

            // If no device in the list has the partner's system tag, the partner is reported by
            // station name only.
            var partnerDevice = deviceDtms.FirstOrDefault(x => x.SystemTag == partnerConnection.PartnerSystemTag);
            if (partnerDevice == null)
            {
                return new Link(
                    new ScriptingDeviceDtm(deviceDtm.DtmProxy),
                    GetPortName(deviceDtm as IProfinetDeviceDtm, port.Item1, port.Item2.subSlotNumber),
                    partnerConnection.PartnerStationName,
                    partnerConnection.PartnerPortName);
            }

            return new Link(
                new ScriptingDeviceDtm(deviceDtm.DtmProxy),
                GetPortName(deviceDtm as IProfinetDeviceDtm, port.Item1, port.Item2.subSlotNumber),
                new ScriptingDeviceDtm(partnerDevice.DtmProxy),
                partnerConnection.PartnerPortName);
        }

        /// <summary>
        /// Yields the partner connections on the given port that point to the given partner and
        /// partner port. Both port arguments are normalised, so an input of 3 and a name of
        /// port-003 select the same port. For connections without a partner system tag,
        /// partnerDeviceSystemTag is compared with the partner station name instead, which is how
        /// links to a virtual device are matched by name.
        /// </summary>
        private static IEnumerable<FDTProfinetIOParameterSchema.PartnerConnection> GetLinksToDelete(
            IProfinetDeviceDtm deviceToDeleteLinks,
            string portToDeleteLinks,
            string partnerDeviceSystemTag,
            string partnerDevicePortName)
        {
            var portSubmodules = deviceToDeleteLinks.GetPortSubmodulesWithModuleNr();

            foreach (var item in portSubmodules)
            {
                var port = GetPortName(deviceToDeleteLinks, item.Item1, item.Item2.subSlotNumber);

                // Port names are compared with exact, case-sensitive string equality.
                if (TransformPortUserInputToProfinetPortName(portToDeleteLinks).Equals(port))
                {
                    foreach (var partnerConnection in item.Item2.PartnerConnections)
                    {
                        if (string.IsNullOrEmpty(partnerConnection.PartnerSystemTag))
                        {
                            if (partnerConnection.PartnerStationName == partnerDeviceSystemTag
                                && partnerConnection.PartnerPortName
                                    == TransformPortUserInputToProfinetPortName(partnerDevicePortName))
                            {
                                yield return partnerConnection;
                            }
                        }
                        else if (partnerConnection.PartnerSystemTag == partnerDeviceSystemTag
                                 && partnerConnection.PartnerPortName
                                    == TransformPortUserInputToProfinetPortName(partnerDevicePortName))
                        {
                            yield return partnerConnection;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When the device's GSDML says its ports are not only in the DAP, the slot number is also
        /// passed to the name builder. Otherwise the name comes from the subslot and the interface
        /// subslot only.
        /// </summary>
        private static string GetPortName(IProfinetDeviceDtm profinetDevice, ushort slotNumber, ushort subslotNumber)
        {
            var interfaceSubslotNumber = profinetDevice.GsdmlProxy.GetInterfaceSubslotNumber();

            if (!profinetDevice.GsdmlProxy.DeviceHasPortsOnlyInDap)
            {
                return new ProfinetPortNameTransformer().ToPortNameMultipleInterface(
                    slotNumber,
                    subslotNumber,
                    interfaceSubslotNumber);
            }

            return new ProfinetPortNameTransformer().ToPortName(subslotNumber, interfaceSubslotNumber);
        }

        /// <summary>
        /// Gibt das Submodule für einen angebenen Port aus. 
        /// </summary>
        /// <param name="device">Das gültige Script-Gerät.</param>
        /// <param name="port">Der gesuchte Port des Scriptgerätes.</param>
        /// <returns>Gibt das gefundene Submodule zurück oder null.</returns>
        private static FDTProfinetIOParameterSchema.SubModule GetPortSubmodule(IScriptingDeviceDtm device, string port)
        {
            // A proxy holding any other DTM type gives null, and so does a port name that no
            // submodule produces.
            var deviceDtm = device.InternalDtmProxy.EncapsulatedObject as GenericProfinetDeviceDtm;

            if (deviceDtm == null)
            {
                return null;
            }

            // Names are built the same way as in GetPortName, so ports outside the DAP include the
            // slot number.
            return deviceDtm.GetPortSubmodulesWithModuleNr().FirstOrDefault(
                x => GetPortName(deviceDtm, x.Item1, x.Item2.subSlotNumber).Equals(port))?.Item2;
        }

        /// <summary>
        /// Supplies the partner name stored in a new connection; DTMs of other types give an empty
        /// string.
        /// </summary>
        private static string GetTopologyName(IDtmProxy dtmProxy)
        {
            if (dtmProxy.EncapsulatedObject is GenericProfinetDeviceDtm deviceDtm)
            {
                return deviceDtm.DisplayStationName;
            }

            if (dtmProxy.EncapsulatedObject is ProfinetCommunicationDtm communicationDtm)
            {
                return communicationDtm.DisplayStationName;
            }

            return string.Empty;
        }

        /// <summary>
        /// Transformiert die Port Nummer der Schnittstelle.
        /// Wenn der Input von dem Nutzer 111 ist dann wird dieser zu port-111 normalisiert.
        /// </summary>
        /// <param name="userInputPortIndex">Die von dem Nutzer festgelegt Portnummer (Port-001, Port-002, Port-003, usw.).</param>
        /// <returns>Wenn der Input von dem Nutzer 111 ist dann wird dieser zu port-111 transformiert. Wenn der Input schon normalisier ist, dann wird die UserInput zurückgegeben.</returns>
        private static string TransformPortUserInputToProfinetPortName(string userInputPortIndex)
        {
            // Check the input is only a number.
            if (uint.TryParse(userInputPortIndex, out uint portIndex))
            {
                // The 000 format pads to at least three digits: 1 becomes port-001, 111 becomes
                // port-111 and 1234 becomes port-1234. uint.TryParse also accepts surrounding
                // whitespace and a leading plus sign, so " 7" becomes port-007.
                return $"port-{portIndex:000}";
            }

            // Input that is not a non-negative whole number, such as port-002 or -1, is returned
            // unchanged, so names that are already normalised pass through.
            return userInputPortIndex;
        }
    }
}
