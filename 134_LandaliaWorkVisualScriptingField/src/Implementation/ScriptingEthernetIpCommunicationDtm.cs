/*
 * Exposes an EtherNet/IP communication DTM to scripting. The bus timeouts and the IP address are
 * read and written by parsing the proxy's XML parameter string. All per-slave queries and edits go
 * to a DeviceInfo helper instead. Each property access fetches the parameters afresh, edits a
 * parsed XDocument and writes the serialized document back with SetParameters, so no XML is kept
 * between calls.
 */
using System;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation.Util;
using Syritia.Fdt.Container;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Dtms.EtherCat;
using BelneVel.Dtms.Profinet;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation
{
    /// <summary>
    /// Wraps an <see cref="IEtherNetIpCommunicationDtm" />.
    /// </summary>
    internal class ScriptingEthernetIpCommunicationDtm : ScriptingCommunicationDtm, IScriptingEthernetIpCommunicationDtm
    {
        /// <summary>
        /// Built once in the constructor from InternalDtmProxy and shared by every slave-indexed
        /// method below.
        /// </summary>
        private readonly DeviceInfo deviceInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptingEthernetIpCommunicationDtm"/> class.
        /// </summary>
        /// <param name="internalDtmProxy">The <see cref="IEtherNetIpCommunicationDtm" /> to wrap.</param>
        public ScriptingEthernetIpCommunicationDtm(IDtmProxy internalDtmProxy)
            : base(internalDtmProxy)
        {
            deviceInfo = new DeviceInfo(InternalDtmProxy);
        }

        /// <inheritdoc />
        public int AdapterBusTimeout
        {
            get
            {
                // The timeout is stored as text inside a DtmVariable. A missing variable gives
                // null, and null or non-numeric text makes TryParse fail, so -1 means no usable
                // timeout.
                if (!int.TryParse(GetDtmStringVariableValue(InternalDtmProxy.GetParametersAsString(), "AdapterBusTimeout"),
                    out var adapterBusTimeout))
                    return -1;
                return adapterBusTimeout;
            }
            set
            {
                // If no AdapterBusTimeout variable with StringData exists, the document comes back
                // unchanged and is still written back.
                var newString = SetDtmStringVariableValue(InternalDtmProxy.GetParametersAsString(), "AdapterBusTimeout",
                    value.ToString());
                InternalDtmProxy.SetParameters(newString);
            }
        }

        /// <inheritdoc />
        public string IpAddress
        {
            get
            {
                // Matches on the local name only, so the element is found whatever XML namespace
                // it is in; only the first ExtendedIdentifier element counts.
                var extendedIdentifier = XDocument.Parse(InternalDtmProxy.GetParametersAsString()).Descendants()
                    .FirstOrDefault(x => x.Name.LocalName.Equals("ExtendedIdentifier"))?.Attribute("extendedIdentifier")
                    ?.Value;
                
                // A missing element or attribute, or a blank value, yields an empty string rather
                // than null.
                return extendedIdentifier.IsNullOrWhiteSpace() ? string.Empty : extendedIdentifier;
            }
            set
            {
                // Unlike the IpAddress setter of EtherNetIpDevice, this one ignores an unparsable
                // address silently instead of throwing. A valid address is stored exactly as the
                // caller wrote it.
                if (!IPAddress.TryParse(value, out _))
                    return;

                XDocument document = XDocument.Parse(InternalDtmProxy.GetParametersAsString());
                var attribute = document.Descendants().FirstOrDefault(x => x.Name.LocalName.Equals("ExtendedIdentifier"))
                    ?.Attribute("extendedIdentifier");
                // When no ExtendedIdentifier element or attribute exists, nothing changes, yet the
                // document is still written back below.
                attribute?.SetValue(value);

                InternalDtmProxy.SetParameters($"{document}");
            }
        }

        /// <inheritdoc />
        public int ScannerBusTimeout
        {
            get
            {
                // Same lookup as AdapterBusTimeout: the result is -1 when the ScannerBusTimeout
                // variable, its StringData or a numeric value is missing.
                if (!int.TryParse(GetDtmStringVariableValue(InternalDtmProxy.GetParametersAsString(), "ScannerBusTimeout"),
                    out var scannerBusTimeout))
                    return -1;
                return scannerBusTimeout;
            }
            set
            {
                var newString = SetDtmStringVariableValue(InternalDtmProxy.GetParametersAsString(), "ScannerBusTimeout",
                    value.ToString());
                InternalDtmProxy.SetParameters(newString);
            }
        }

        /// <inheritdoc />
        public uint GetBusErrorBitOffset(uint slaveIndex)
        {
            // This method and the slave-indexed methods after it pass their arguments unchanged to
            // deviceInfo, which does the lookup.
            return deviceInfo.GetBusErrorBitOffset(slaveIndex);
        }

        /// <inheritdoc />
        public uint GetConfigurationAssemblyNumber(uint slaveIndex)
        {
            return deviceInfo.GetConfigurationAssemblyNumber(slaveIndex);
        }

        /// <inheritdoc />
        public uint GetConfigurationByteSize(uint slaveIndex)
        {
            return deviceInfo.GetConfigurationByteSize(slaveIndex);
        }

        /// <inheritdoc />
        public string GetDeviceName(uint slaveIndex)
        {
            return deviceInfo.GetDeviceName(slaveIndex);
        }

        /// <inheritdoc />
        public uint GetDeviceNumber(uint slaveIndex)
        {
            return deviceInfo.GetDeviceNumber(slaveIndex);
        }

        /// <inheritdoc />
        public bool GetEnableBusErrorBit(uint slaveIndex)
        {
            return deviceInfo.GetEnableBusErrorBit(slaveIndex);
        }

        /// <inheritdoc />
        public uint GetInputAssemblyNumber(uint slaveIndex)
        {
            return deviceInfo.GetInputAssemblyNumber(slaveIndex);
        }

        /// <inheritdoc />
        public uint GetInputByteSize(uint slaveIndex)
        {
            return deviceInfo.GetInputByteSize(slaveIndex);
        }

        /// <inheritdoc />
        public bool GetIsActive(uint slaveIndex)
        {
            return deviceInfo.GetIsActive(slaveIndex);
        }

        /// <inheritdoc />
        public bool GetIsSafeDevice(uint slaveIndex)
        {
            return deviceInfo.GetIsSafeDevice(slaveIndex);
        }

        /// <inheritdoc />
        public uint GetOutputAssemblyNumber(uint slaveIndex)
        {
            return deviceInfo.GetOutputAssemblyNumber(slaveIndex);
        }

        /// <inheritdoc />
        public uint GetOutputByteSize(uint slaveIndex)
        {
            return deviceInfo.GetOutputByteSize(slaveIndex);
        }

        /// <inheritdoc />
        public bool SetDeviceName(uint slaveIndex, string name)
        {
            // The setters return DeviceInfo's bool result unchanged.
            return deviceInfo.SetDeviceName(slaveIndex, name);
        }

        /// <inheritdoc />
        public bool SetInputByteSize(uint slaveIndex, uint byteSize)
        {
            return deviceInfo.SetInputByteSize(slaveIndex, byteSize);
        }

        /// <inheritdoc />
        public bool SetIsActive(uint slaveIndex, bool value)
        {
            return deviceInfo.SetIsActive(slaveIndex, value);
        }

        /// <inheritdoc />
        public bool SetOutputByteSize(uint slaveIndex, uint byteSize)
        {
            return deviceInfo.SetOutputByteSize(slaveIndex, byteSize);
        }

        /// <inheritdoc />
        public uint GetNumberOfDevices()
        {
            return deviceInfo.GetNumberOfDevices();
        }

        /// <summary>
        /// Gets the dtm string value.
        /// </summary>
        /// <param name="parametersAsString">The parameters as string.</param>
        /// <param name="elementToSearch">The element to search.</param>
        /// <returns>A string.</returns>
        private static string GetDtmStringVariableValue(string parametersAsString, string elementToSearch)
        {
            // Picks the first DtmVariable, matched by local name, whose name attribute equals
            // elementToSearch exactly, using an ordinal, case-sensitive comparison.
            var xElement = XDocument.Parse(parametersAsString).Descendants().Where(x => x.Name.LocalName.Equals("DtmVariable"))
                .FirstOrDefault(x => x.Attribute("name").Value.Equals(elementToSearch));
            if (xElement == null)
                return null;
            // Reads the string attribute of the first StringData element beneath that variable;
            // the result is null if either is missing.
            var value = xElement.Descendants().FirstOrDefault(x => x.Name.LocalName.Equals("StringData"))?.Attribute("string")
                ?.Value;
            return value;
        }

        /// <summary>
        /// Sets the dtm string value.
        /// </summary>
        /// <param name="parametersAsString">The parameters as string.</param>
        /// <param name="elementToSearch">The element to search.</param>
        /// <param name="valueToSet">The value to set.</param>
        /// <returns>A string.</returns>
        private static string SetDtmStringVariableValue(string parametersAsString, string elementToSearch, string valueToSet)
        {
            var xDocument = XDocument.Parse(parametersAsString);
            // Same lookup as GetDtmStringVariableValue, but on a document kept here so it can be
            // serialized again.
            var xElement = xDocument.Descendants().Where(x => x.Name.LocalName.Equals("DtmVariable"))
                .FirstOrDefault(x => x.Attribute("name").Value.Equals(elementToSearch));
            var attribute = xElement?.Descendants().FirstOrDefault(x => x.Name.LocalName.Equals("StringData"))?.Attribute("string");
            // The edit changes xDocument in place, so ToString below emits the changed tree; a
            // missing variable or attribute leaves it as parsed.
            attribute?.SetValue(valueToSet);
            return xDocument.ToString();
        }
    }
}
