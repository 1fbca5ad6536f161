using Syritia.Fdt.Container;
using Syritia.SignalConnection;
using BelneVel.CoreUtil.Logging;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using System;
using System.Linq;
using System.Xml.Linq;

namespace BelneVel.SignalConnection.Common.HelperClasses
{

    /// <summary>
    /// Static helpers that read channel settings from FDT parameter XML. Most getters tolerate a
    /// null element and return 0, empty or Unknown, but the document-level ones dereference the
    /// root and attributes directly.
    /// </summary>
    public static class FieldbusHelper
    {
        [ThreadStatic]
        private static bool resolvingBitLengthFromDataType;

        #region channels

        /// <summary>
        /// Get the BitLength of the FDTChannel
        /// </summary>
        /// <param name="fdtChannel">The FDTChannel element</param>
        /// <returns>The BitLength value</returns>
        public static int GetBitLength(XElement fdtChannel)
        {
            // The bit length is searched in a fixed order: namespaced attribute, plain attribute,
            // DpAddress child, ProcessAddress child. The first one present wins, even if its value
            // does not parse and yields 0.
            var bitlengthAttr = fdtChannel.Attribute("{x-schema:FDTDataTypesSchema.xml}bitLength");
            if (bitlengthAttr != null)
            {
                return Parse(bitlengthAttr.Value);
            }

            bitlengthAttr = fdtChannel.Attribute("bitLength");
            if (bitlengthAttr != null)
            {
                return Parse(bitlengthAttr.Value);
            }

            // The child names are built in the channel's own namespace, so this matches whatever
            // bus schema the channel element uses.
            var dpAddress = fdtChannel.Element(string.Format("{{{0}}}DpAddress", fdtChannel.Name.Namespace));
            if (dpAddress != null)
            {
                var bitlengthAttributeOfDpAddress = dpAddress.Attribute("bitLength");
                if (bitlengthAttributeOfDpAddress != null)
                {
                    return Parse(bitlengthAttributeOfDpAddress.Value);
                }
            }

            var processAddress = fdtChannel.Element(string.Format("{{{0}}}ProcessAddress", fdtChannel.Name.Namespace));
            if (processAddress != null)
            {
                var bitlengthAttributeOfProcessAddress = processAddress.Attribute("bitLength");
                if (bitlengthAttributeOfProcessAddress != null)
                {
                    return Parse(bitlengthAttributeOfProcessAddress.Value);
                }
            }

            // Without any explicit length, the width comes from the data type. GetDataType can
            // call back here for bit, boolean, structure and octetString types; such a nested call
            // returns 0, so the type then resolves as Unknown.
            if (resolvingBitLengthFromDataType)
            {
                return 0;
            }

            resolvingBitLengthFromDataType = true;
            try
            {
                return ConversionHelper.GetBitWidth(GetDataType(fdtChannel));
            }
            finally
            {
                resolvingBitLengthFromDataType = false;
            }
        }

        /// <summary>
        /// Parses DTM parameters from the given parameter document
        /// </summary>
        /// <param name="parameterDocument">Parameter document</param>
        /// <returns>The XML element of the channel type of null</returns>
        public static XElement GetChannelType(this XDocument parameterDocument)
        {
            // Throws if the root has no xmlns attribute, because GetNamespace reads its value
            // unguarded.
            return parameterDocument.Root.Element("{" + GetNamespace(parameterDocument) + "}" + "FDTChannelType");
        }

        /// <summary>
        /// Get the IEC data type from the fdt data type
        /// IecDataType is only available in FDT 1.5; this method is for FDT 1.4
        /// </summary>
        /// <param name="dataType">The fdt data type</param>
        /// <returns>The IEC data type of the fdt data type</returns>
        public static IecType GetDataType(this faIecDataType dataType)
        {
            // Only a one-to-one mapping; any member not listed, including ones added later, maps
            // to Unknown.
            switch (dataType)
            {
                case faIecDataType.BOOL:
                    return IecType.Bool;
                case faIecDataType.BYTE:
                    return IecType.Byte;
                case faIecDataType.DATE:
                    return IecType.Date;
                case faIecDataType.DATEANDTIME:
                    return IecType.DateAndTime;
                case faIecDataType.DINT:
                    return IecType.DInt;
                case faIecDataType.DWORD:
                    return IecType.DWord;
                case faIecDataType.INT:
                    return IecType.Int;
                case faIecDataType.LINT:
                    return IecType.LInt;
                case faIecDataType.LREAL:
                    return IecType.LReal;
                case faIecDataType.LWORD:
                    return IecType.LWord;
                case faIecDataType.REAL:
                    return IecType.Real;
                case faIecDataType.SINT:
                    return IecType.SInt;
                case faIecDataType.STRING:
                    return IecType.String;
                case faIecDataType.TIME:
                    return IecType.Time;
                case faIecDataType.TIMEOFDAY:
                    return IecType.TimeOfDay;
                case faIecDataType.UDINT:
                    return IecType.UDInt;
                case faIecDataType.UINT:
                    return IecType.UInt;
                case faIecDataType.ULINT:
                    return IecType.ULInt;
                case faIecDataType.USINT:
                    return IecType.USInt;
                case faIecDataType.WORD:
                    return IecType.Word;
                default:
                    return IecType.Unknown;
            }
        }

        /// <summary>
        /// Get the IEC data type from the fdt channel
        /// </summary>
        /// <param name="fdtChannel">The FDTChannel element</param>
        /// <returns>The IEC data type of the fdt channel</returns>
        public static IecType GetDataType(XElement fdtChannel)
        {
            // IEC-61131 data type
            var attribute = fdtChannel.Attribute("iecDataType");
            // An iecDataType attribute takes priority over the FDT dataType attribute. An
            // unrecognised value falls through to the FDT attribute rather than returning Unknown.
            if (attribute != null)
            {
                switch (attribute.Value)
                {
                    case "BOOL":
                        return IecType.Bool;

                    case "BYTE":
                        return IecType.Byte;

                    case "DATE":
                        return IecType.Date;

                    case "DATEANDTIME":
                        return IecType.DateAndTime;

                    case "DINT":
                        return IecType.DInt;

                    case "DWORD":
                        return IecType.DWord;

                    case "INT":
                        return IecType.Int;

                    case "LINT":
                        return IecType.LInt;

                    case "LREAL":
                        return IecType.LReal;

                    case "LWORD":
                        return IecType.LWord;

                    case "REAL":
                        return IecType.Real;

                    case "SINT":
                        return IecType.SInt;

                    case "STRING":
                        return IecType.String;

                    case "TIME":
                        return IecType.Time;

                    case "TIMEOFDAY":
                        return IecType.TimeOfDay;

                    case "UDINT":
                        return IecType.UDInt;

                    case "UINT":
                        return IecType.UInt;

                    case "ULINT":
                        return IecType.ULInt;

                    case "UNKNOWN_1":
                        return IecType.Unknown;

                    case "USINT":
                        return IecType.USInt;

                    case "WORD":
                        return IecType.Word;
                }
            }

            //FDT data type
            attribute = fdtChannel.Attribute("{x-schema:FDTDataTypesSchema.xml}dataType");
            if (attribute == null)
            {
                return IecType.Unknown;
            }

            // Cases that take a bit length compare against exact sizes. For example, bitLength 16
            // gives Word and bitLength 12 gives Unknown.
            var dataType = EnumerationHelper.ParsedataType(attribute.Value);
            switch (dataType)
            {
                case dataType.bit:
                case dataType.boolean:
                case dataType.structure:
                case dataType.octetString:
                    // A channel that has none of the bit-length attributes may recurse back into
                    // this method through GetBitLength's data-type fallback.
                    switch (GetBitLength(fdtChannel))
                    {
                        case 1:
                            return IecType.Bool;
                        case 8:
                            return IecType.Byte;
                        case 16:
                            return IecType.Word;
                        case 32:
                            return IecType.DWord;
                        case 64:
                            return IecType.LWord;
                        default:
                            return IecType.Unknown;
                    }

                // These cases map FDT types to IEC types as written and do not look at the bit
                // length.
                case dataType.unsignedInt:
                    return IecType.Byte;
                case dataType.signedInt:
                    return IecType.Int;
                case dataType.integer:
                    return IecType.UInt;
                case dataType.floatingPoint:
                    return IecType.Real;
                case dataType.doubleFloatingPoint:
                    return IecType.LReal;
                case dataType.date:
                    return IecType.Date;
                case dataType.visibleString:
                    return IecType.String;
                case dataType.visibleString_not_used_as_of_FDT_1_5:
                    return IecType.Time;
                default:
                    // Unlisted FDT types are logged as a warning and still return Unknown instead
                    // of throwing.
                    MessageLogger.WriteWarning("FDT", null, "#Invalid data type of process channel: {0}", attribute.Value);
                    return IecType.Unknown;
            }
        }

        /// <summary>
        /// Get the bit offset of the ArcLink IO signal
        /// </summary>
        /// <param name="channelElement">The channel element</param>
        /// <returns>The bit offset of the ArcLink IO signal</returns>
        public static long GetArcLinkIOBitOffset(XElement channelElement)
        {
            if (channelElement != null)
            {
                var bitPositionAttribute = channelElement.Attribute("bitPosition");
                long bitPosition;
                // Missing, non-numeric or out-of-range values all give offset 0, so 0 cannot be
                // told apart from a real first-bit position.
                if (bitPositionAttribute != null && long.TryParse(bitPositionAttribute.Value, out bitPosition))
                {
                    return bitPosition;
                }
            }

            return 0;
        }

        /// <summary>
        /// Get the bit offset of the Device Io
        /// </summary>
        /// <param name="fdtChannel">The FDTChannel element</param>
        /// <returns>The bit offset of the Device Io</returns>
        public static long GetDevIOBitOffset(XElement fdtChannel)
        {
            if (fdtChannel != null)
            {
                var bitPositionAttribute = fdtChannel.Attribute("bitPosition");
                long bitPosition;
                if (bitPositionAttribute != null && long.TryParse(bitPositionAttribute.Value, out bitPosition))
                {
                    return bitPosition;
                }
            }

            return 0;
        }

        /// <summary>
        /// Get the name of the DeviceNet signal
        /// </summary>
        /// <param name="fdtChannel">The FDTChannel element</param>
        /// <returns>The DeviceNet signal name</returns>
        public static string GetDevicenetName(XElement fdtChannel)
        {
            // Returns an empty string, never null, so callers can concatenate without a check.
            if (fdtChannel == null)
            {
                return string.Empty;
            }

            // Use the name written into the parameter (access from parameter WMS/ProcessIo DTM,
            // and does not have to be retrieved from the eds file)
            if (fdtChannel.Attribute("{x-schema:FDTDataTypesSchema.xml}signalType") != null)
            {
                var tagAttribute = fdtChannel.Attribute("{x-schema:FDTDataTypesSchema.xml}tag");
                if (tagAttribute != null)
                {
                    return tagAttribute.Value;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Get the bit offset of the DeviceNet signal
        /// </summary>
        /// <param name="fdtChannel">The FDTChannel element</param>
        /// <returns>The bit offset of the DeviceNet signal</returns>
        public static long GetDevicenetBitOffset(XElement fdtChannel)
        {
            if (fdtChannel != null)
            {
                var relativePositionAttribute = fdtChannel.Attribute("relativePosition");
                long relativePosition;
                // DeviceNet stores the offset as relativePosition, not bitPosition.
                if (relativePositionAttribute != null && long.TryParse(relativePositionAttribute.Value, out relativePosition))
                {
                    return relativePosition;
                }
            }

            return 0;
        }

        /// <summary>
        /// Get the address of the EtherCat signal 
        /// </summary>
        /// <param name="fdtChannel">The FDTChannel element</param>
        /// <param name="txPdoAddresses">All Tx-PDO addresses</param>
        /// <param name="rxPdoAddresses">All Rx-PDO addresses</param>
        /// <returns>The address of the EtherCat signal</returns>
        public static uint GetEtherCatAddress(XElement fdtChannel, uint[] txPdoAddresses, uint[] rxPdoAddresses)
        {
            // Precondition: the channel must have a TxPdoRef or RxPdoRef with numeric index and
            // bitPosition. Otherwise this throws NullReferenceException or FormatException.
            XElement pdoRef = GetPdoRef(fdtChannel);
            // TxPdoRef is searched first, so when both exist the Tx list is used.
            uint[] pdoAddresses = (pdoRef.Name.LocalName == "RxPdoRef") ? rxPdoAddresses : txPdoAddresses;

            var index = ushort.Parse(pdoRef.Attribute("{x-schema:FDTDataTypesSchema.xml}index").Value);
            var bitPosition = uint.Parse(pdoRef.Attribute("{x-schema:FDTDataTypesSchema.xml}bitPosition").Value);

            // With no PDO list the bit position is returned as is. Otherwise the PDO's start is
            // added, for example a start of 64 and bitPosition 3 give 67. An index past the array
            // end throws.
            return pdoAddresses == null || pdoAddresses.Length == 0 ? bitPosition : pdoAddresses[index] + bitPosition;
        }

        /// <summary>
        /// Get the ENI bit offset of the EtherCat signal
        /// </summary>
        /// <param name="fdtChannel">The FDTChannel element</param>
        /// <returns>The ENI bit offset of the EtherCat signal</returns>
        public static long GetEtherCatEniBitOffset(XElement fdtChannel)
        {
            if (fdtChannel != null)
            {
                var bitPositionAttribute = fdtChannel.Attribute("bitPosition");
                long bitPosition;
                if (bitPositionAttribute != null && long.TryParse(bitPositionAttribute.Value, out bitPosition))
                {
                    return bitPosition;
                }
            }

            return 0;
        }

        /// <summary>
        /// Parses parameters from the given parameter document
        /// </summary>
        /// <param name="parameterDocument">Parameter document</param>
        /// <returns>The XML element of the EtherCat parameters or null</returns>
        public static XElement GetEtherCatParameters(XDocument parameterDocument)
        {
            XElement userDefinedBusInformation = GetUserDefinedBus(parameterDocument);

            // Returns null when the document has no UserDefinedBus, because GetUserDefinedBus
            // returns null in that case.
            return userDefinedBusInformation == null ? null : userDefinedBusInformation.Element("{x-schema:FDTEtherCATParameterSchema.xml}EtherCAT");
        }

        /// <summary>
        /// Parses parameters from the given parameter document
        /// </summary>
        /// <param name="parameterDocument">Parameter document</param>
        /// <returns>The XML element of the fdt channel or null</returns>
        public static XElement GetFdtChannel(this XDocument parameterDocument)
        {
            return parameterDocument.Root.Element("{" + GetNamespace(parameterDocument) + "}" + "FDTChannel");
        }

        /// <summary>
        /// Get the bit offset of the Interbus signal
        /// </summary>
        /// <param name="fdtChannel">The FDTChannel element</param>
        /// <returns>The bit offset of the Interbus signal</returns>
        public static long GetInterbusBitOffset(XElement fdtChannel)
        {
            if (fdtChannel != null)
            {
                // Only the Interbus channel schema namespace is matched; a ProcessAddress in any
                // other namespace gives 0.
                var processAddress = fdtChannel.Element("{x-schema:FDTInterbusChannelParameterSchema.xml}ProcessAddress");
                if (processAddress != null)
                {
                    var bitPositionAttribute = processAddress.Attribute("bitPosition");
                    long bitPosition;
                    if (bitPositionAttribute != null && long.TryParse(bitPositionAttribute.Value, out bitPosition))
                    {
                        return bitPosition;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Get the io type from the fdt channel
        /// </summary>
        /// <param name="fdtChannel">The FDTChannel element</param>
        /// <returns>The IOType of the fdt channel</returns>
        public static IOType GetIoType(this XElement fdtChannel)
        {
            if (fdtChannel == null)
            {
                return IOType.Unknown;
            }

            var attribute = fdtChannel.Attribute("{x-schema:FDTDataTypesSchema.xml}signalType");
            if (attribute == null)
            {
                return IOType.Unknown;
            }

            // The match is case-sensitive, so "Input" gives Unknown.
            switch (attribute.Value)
            {
                case "input":
                    return IOType.Input;
                case "output":
                    return IOType.Output;
                default:
                    return IOType.Unknown;
            }
        }

        /// <summary>
        /// Get the io type from the signal type
        /// </summary>
        /// <param name="signalType">The SignalType</param>
        /// <returns>The IOType of the signal type</returns>
        public static IOType GetIoType(signalType signalType)
        {
            switch (signalType)
            {
                case signalType.input:
                    return IOType.Input;
                case signalType.output:
                    return IOType.Output;
                default:
                    return IOType.Unknown;
            }
        }

        /// <summary>
        /// Get the name from the channel type.
        /// </summary>
        /// <param name="fdtChannelType">The channel type</param>
        /// <returns>The name from the channel type</returns>
        public static string GetName(XElement fdtChannelType)
        {
            if (fdtChannelType == null)
            {
                return null;
            }

            var versionInformation = fdtChannelType.Element("{x-schema:FDTDataTypesSchema.xml}VersionInformation");
            if (versionInformation == null)
            {
                return null;
            }

            var nameAttribute = versionInformation.Attribute("name");
            if (nameAttribute == null)
            {
                return null;
            }

            return nameAttribute.Value;
        }

        /// <summary>
        /// Parses the namespace from the given parameter document
        /// </summary>
        /// <param name="parameterDocument">Parameter document</param>
        /// <returns>The namespace of the parameter document</returns>
        public static string GetNamespace(XDocument parameterDocument)
        {
            // Reads the literal default-namespace declaration and throws if the root lacks it.
            return parameterDocument.Root.Attribute("xmlns").Value;
        }

        /// <summary>
        /// Get the pdo reference element
        /// </summary>
        /// <param name="fdtChannel">The fdtChannel element</param>
        /// <returns>The pdo reference element of the channel</returns>
        public static XElement GetPdoRef(XElement fdtChannel)
        {
            // May return null when neither reference exists; callers such as GetEtherCatAddress do
            // not check for this.
            XElement pdoRef = fdtChannel.Element("{x-schema:FDTEtherCATChannelParameterSchema.xml}TxPdoRef");
            if (pdoRef == null)
            {
                pdoRef = fdtChannel.Element("{x-schema:FDTEtherCATChannelParameterSchema.xml}RxPdoRef");
            }

            return pdoRef;
        }

        /// <summary>
        /// Get the bit offset of the Profibus signal
        /// </summary>
        /// <param name="fdtChannel">The FDTChannel element</param>
        /// <returns>The bit offset of the Profibus signal</returns>
        public static long GetProfibusBitOffset(XElement fdtChannel)
        {
            if (fdtChannel != null)
            {
                var dpAddress = fdtChannel.Element("{x-schema:FDTProfibusChannelParameterSchema.xml}DpAddress");
                if (dpAddress != null)
                {
                    var bitPositionAttribute = dpAddress.Attribute("bitPosition");
                    long bitPosition;
                    if (bitPositionAttribute != null && long.TryParse(bitPositionAttribute.Value, out bitPosition))
                    {
                        return bitPosition;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Get the name of the Profibus signal
        /// </summary>
        /// <param name="fdtChannel">The FDTChannel element</param>
        /// <param name="ioType">IOType of the signal</param>
        /// <returns>The Profibus signal name</returns>
        public static string GetProfibusName(XElement fdtChannel, IOType ioType)
        {
            if (fdtChannel == null)
            {
                return string.Empty;
            }

            // Use the name written into the parameter (access from parameter WMS/ProcessIo DTM,
            // and does not have to be retrieved from the gsd file)
            if (fdtChannel.Attribute("{x-schema:FDTDataTypesSchema.xml}signalType") != null)
            {
                var idAttribute = fdtChannel.Attribute("{x-schema:FDTDataTypesSchema.xml}id");
                if (idAttribute != null)
                {
                    // Ids with exactly three underscore parts become a one-based slot and index
                    // label. Any other part count returns the raw id.
                    var idNames = idAttribute.Value.Split('_');
                    if (idNames.Length == 3)
                    {
                        int slot, index;
                        // The first character of each part is skipped before parsing. Substring
                        // throws on an empty part. If parsing fails, the code falls through to an
                        // empty string instead of the raw id.
                        if (int.TryParse(idNames[1].Substring(1), out slot) &&
                            int.TryParse(idNames[2].Substring(1), out index))
                        {
                            // The stored values are zero-based; the label is one-based and
                            // zero-padded. For example, parsed values 0 and 4 give "01:0005
                            // Input".
                            slot++;
                            index++;
                            return string.Format(
                                "{0:00}:{1:0000} {2}", slot, index, ioType == IOType.Input ? "Input" : "Output");
                        }
                    }
                    else
                    {
                        return idAttribute.Value;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Get the bit offset of the Profinet signal
        /// </summary>
        /// <param name="fdtChannel">The FDTChannel element</param>
        /// <returns>The bit offset of the Profinet signal</returns>
        public static long GetProfinetBitOffset(XElement fdtChannel)
        {
            if (fdtChannel != null)
            {
                var ioDataAddress = fdtChannel.Element("{x-schema:FDTProfinetIOChannelParameterSchema.xml}IODataAddress");
                if (ioDataAddress != null)
                {
                    var bitOffsetAttribute = ioDataAddress.Attribute("bitOffset");
                    long bitOffset;
                    if (bitOffsetAttribute != null && long.TryParse(bitOffsetAttribute.Value, out bitOffset))
                    {
                        return bitOffset;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Get the bit offset of the programmable focusing signal
        /// </summary>
        /// <param name="fdtChannel">The FDTChannel element</param>
        /// <returns>The bit offset of the programmable focusing signal</returns>
        public static long GetProgrammableFocusingBitOffset(XElement fdtChannel)
        {
            if (fdtChannel != null)
            {
                var bitPositionAttribute = fdtChannel.Attribute("bitPosition");
                long bitPosition;
                if (bitPositionAttribute != null && long.TryParse(bitPositionAttribute.Value, out bitPosition))
                {
                    return bitPosition;
                }
            }

            return 0;
        }

        /// <summary>
        /// Get the "protected by channel assignment" attribute
        /// </summary>
        /// <param name="parameters">Document with parameters of a process channel</param>
        /// <returns>The "protected by channel assignment" attribute</returns>
        public static XAttribute GetProtectedByChannelAssignment(XDocument parameters)
        {
            var fdtChannel = GetFdtChannel(parameters);
            // Returns null both when there is no FDTChannel and when the attribute is absent.
            // Throws like GetNamespace when the root lacks xmlns.
            return fdtChannel == null? null : fdtChannel.Attribute("protectedByChannelAssignment");
        }

        /// <summary>
        /// Get the EtherCAT TX-PDO bit addresses
        /// </summary>
        /// <param name="etherCatParameters">The EtherCAT parameters</param>
        /// <returns>EtherCAT TX-PDO bit addresses</returns>
        public static uint[] GetTxPdoBitAddresses(XElement etherCatParameters)
        {
            return GetPdoBitAddresses(etherCatParameters == null ? null : etherCatParameters.Element("{x-schema:FDTEtherCATParameterSchema.xml}TxPdoList"));
        }

        /// <summary>
        /// Get the EtherCAT RX-PDO bit addresses
        /// </summary>
        /// <param name="etherCatParameters">The EtherCAT parameters</param>
        /// <returns>EtherCAT RX-PDO bit addresses</returns>
        public static uint[] GetRxPdoBitAddresses(XElement etherCatParameters)
        {
            return GetPdoBitAddresses(etherCatParameters == null ? null : etherCatParameters.Element("{x-schema:FDTEtherCATParameterSchema.xml}RxPdoList"));
        }

        /// <summary>
        ///     Gets the xml element of the user defined bus (where the native parameters are stored).
        /// </summary>
        /// <param name="parameterDocument">Parameter document</param>
        /// <returns>The xml element of the user defined bus or null</returns>
        public static XElement GetUserDefinedBus(XDocument parameterDocument)
        {
            var dtmDevice = parameterDocument.Root.Element("{x-schema:DTMParameterSchema.xml}DtmDevice");
            if (dtmDevice == null)
            {
                return null;
            }

            var busInformation = dtmDevice.Element("{x-schema:DTMParameterSchema.xml}BusInformation");
            if (busInformation == null)
            {
                return null;
            }

            return busInformation.Element("{x-schema:DTMParameterSchema.xml}UserDefinedBus");
        }

        /// <summary>
        /// Determines whether or not the given process channel uses the Profibus FSPM interface
        /// </summary>
        /// <param name="processChannel">Process channel proxy</param>
        /// <returns>True if the process channel uses the Profibus FSPM interface</returns>
        public static bool IsProfibusSlaveProcessChannel(this IProcessChannelProxy processChannel)
        {
            // Walks three parents up without null checks, so the proxy must sit at least that deep
            // in the hierarchy.
            return processChannel.Parent.Parent.Parent.ClassId == "{BE8B4A88-847F-48f7-B724-B86DBDB9712A}";
        }

        /// <summary>
        /// Parses DTM parameters from the current state of the DTM.
        /// </summary>
        /// <returns>The XML document of the parameters</returns>
        public static XDocument ParseParameters(this IDtmProxy dtm)
        {
            return XDocument.Parse(dtm.GetParametersAsString());
        }

        /// <summary>
        /// Parses DTM parameters from the current state of the process channel.
        /// </summary>
        /// <returns>The XML document of the parameters</returns>
        public static XDocument ParseParameters(this IProcessChannelProxy processChannel)
        {
            return XDocument.Parse(processChannel.GetParametersAsString());
        }

        #endregion

        /// <summary>
        /// Returns one entry per Pdo in document order, so positions match the PDO index used by
        /// GetEtherCatAddress. A Pdo without bitPosition keeps 0, and a non-numeric value throws.
        /// </summary>
        private static uint[] GetPdoBitAddresses(XElement pdoList)
        {
            if (pdoList == null)
            {
                // An empty array, not null, tells GetEtherCatAddress to use the channel bit
                // position unchanged.
                return new uint[0];
            }

            var pdoElements = pdoList.Elements("{x-schema:FDTEtherCATParameterSchema.xml}Pdo").ToArray();

            var pdoBitAddresses = new uint[pdoElements.Count()];

            var index = -1;
            foreach (var pdoElement in pdoElements)
            {
                index++;
                var bitPosition = pdoElement.Attribute("{x-schema:FDTDataTypesSchema.xml}bitPosition");
                if (bitPosition != null)
                {
                    pdoBitAddresses[index] = uint.Parse(bitPosition.Value);
                }
            }

            return pdoBitAddresses;
        }

        /// <summary>
        /// Any unparsable or empty value becomes 0 instead of throwing.
        /// </summary>
        private static int Parse(string value)
        {
            var bitlength = 0;
            if (int.TryParse(value, out bitlength))
            {
                return bitlength;
            }

            return 0;
        }

    }

}
