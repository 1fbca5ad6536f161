/*
 * Inspects incoming Profibus DP-V0 and DP-V1 communication frames, which arrive typed only as
 * IXmlSerializable, and builds matching error replies for them. GetBusProtocol picks the DP
 * version from the frame's runtime type, and GetCommunicationReference uses that to dispatch to a
 * per-version lookup. The lookup finds the first populated request member and returns its
 * reference, or a fresh Guid for a connect request. The CreateDefaultErrorFrame methods take that
 * reference, copy identifying fields from the request into an otherwise empty response, and attach
 * an unknownError communication error. Separate helpers read an EtherCAT bus address from text and
 * look up a Pdo by name, falling back to an empty Pdo.
 */
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.Dtms.Common.Xml.FDTProfibusDPV0CommunicationSchema;
using BelneVel.Dtms.Common.Xml.FDTProfibusDPV1CommunicationSchema;
using System;
using System.Xml.Serialization;
using DpV0 = BelneVel.Dtms.Common.Xml.FDTProfibusDPV0CommunicationSchema;
using DpV1 = BelneVel.Dtms.Common.Xml.FDTProfibusDPV1CommunicationSchema;


namespace BelneVel.Dtms.Profibus
{
    /// <summary>
    /// Extension methods.
    /// </summary>
    internal static class Extensions
    {
        #region EtherCAT

        /// <summary>
        /// Parses the device identity's bus address text as a ushort, so only whole numbers from 0
        /// to 65535 succeed. Anything else returns 0: for example "12" gives 12, while "70000",
        /// "abc", an empty string or null all give 0. A caller therefore cannot tell a real address
        /// of 0 from a failed parse.
        /// </summary>
        internal static ushort GetEtherCatAddress(this EtherCAT parameters)
        {
            if (!ushort.TryParse(parameters.EtherCATDeviceIdentity.fdt_busAddress, out ushort address))
            {
                return 0;
            }
            return address;
        }

        /// <summary>
        /// Decides only by runtime type, checking DP-V0 first. Any other IXmlSerializable throws
        /// NotSupportedException, and so does null, because a type test on null is false.
        /// </summary>
        internal static BusProtocols GetBusProtocol(this IXmlSerializable fieldbusFrame)
        {
            if (fieldbusFrame is FDTProfibusDPV0CommunicationRoot)
            {
                return BusProtocols.ProfibusDpV0;
            }
            if (fieldbusFrame is FDTProfibusDPV1CommunicationRoot)
            {
                return BusProtocols.ProfibusDpV1;
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// GetBusProtocol throws for anything that is not a DP-V0 or DP-V1 root. So when this falls
        /// through to the DP-V1 lookup, the frame is known to be a DP-V1 root and the cast there
        /// succeeds.
        /// </summary>
        internal static Guid GetCommunicationReference(this IXmlSerializable fieldbusFrame)
        {
            if (fieldbusFrame.GetBusProtocol() == BusProtocols.ProfibusDpV0)
            {
                return fieldbusFrame.GetCommunicationReferenceDpV0();
            }
            return fieldbusFrame.GetCommunicationReferenceDpV1();
        }

        /// <summary>
        /// Checks the request members in a fixed order and returns from the first one that is not
        /// null. If several are set, the earliest in this order wins. A frame with none of these
        /// requests set, such as one carrying only a response, throws NotSupportedException.
        /// </summary>
        private static Guid GetCommunicationReferenceDpV0(this IXmlSerializable fieldbusFrame)
        {
            var frame = (FDTProfibusDPV0CommunicationRoot)fieldbusFrame;

            if (null != frame.ConnectRequest)
            {
                // A connect request has no reference of its own, so a new Guid is made on every
                // call. Calling this twice for the same connect frame gives two different values.
                return Guid.NewGuid();
            }
            if (null != frame.DisconnectRequest)
            {
                return frame.DisconnectRequest.communicationReference;
            }
            if (null != frame.ReadUserParameterRequest)
            {
                return frame.ReadUserParameterRequest.communicationReference;
            }
            if (null != frame.WriteUserParameterRequest)
            {
                return frame.WriteUserParameterRequest.communicationReference;
            }
            if (null != frame.ReadOutputDataRequest)
            {
                return frame.ReadOutputDataRequest.communicationReference;
            }
            if (null != frame.WriteOutputDataRequest)
            {
                return frame.WriteOutputDataRequest.communicationReference;
            }
            if (null != frame.ReadInputDataRequest)
            {
                return frame.ReadInputDataRequest.communicationReference;
            }
            if (null != frame.ReadDiagnosisDataRequest)
            {
                return frame.ReadDiagnosisDataRequest.communicationReference;
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Same first-match pattern as the DP-V0 lookup, but covers only connect, disconnect, read
        /// and write requests. Connect again gets a new Guid on each call.
        /// </summary>
        private static Guid GetCommunicationReferenceDpV1(this IXmlSerializable fieldbusFrame)
        {
            var frame = (FDTProfibusDPV1CommunicationRoot)fieldbusFrame;

            if (null != frame.ConnectRequest)
            {
                return Guid.NewGuid();
            }
            if (null != frame.DisconnectRequest)
            {
                return frame.DisconnectRequest.communicationReference;
            }
            if (null != frame.ReadRequest)
            {
                return frame.ReadRequest.communicationReference;
            }
            if (null != frame.WriteRequest)
            {
                return frame.WriteRequest.communicationReference;
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// The frame must be a DP-V0 root. GetCommunicationReference runs first and throws
        /// NotSupportedException for non-Profibus frames; a DP-V1 frame gets past it and then fails
        /// the cast with InvalidCastException. For connect requests the reply carries a newly
        /// generated Guid, not one taken from the request.
        /// </summary>
        internal static FDTProfibusDPV0CommunicationRoot CreateDefaultErrorFrameDpV0(this IXmlSerializable fieldbusFrame)
        {
            var guid = fieldbusFrame.GetCommunicationReference();
            var frame = (FDTProfibusDPV0CommunicationRoot)fieldbusFrame;
            // One error object is created per call and set on whichever response is returned.
            // ToByteArray stores the constant least significant byte first, giving the bytes 0x80,
            // 0x01, 0x11, 0x98.
            var error = new CommunicationError() { communicationError = communicationError.unknownError, errorCode = 0x98110180u.ToByteArray() };

            // A connect request gets a connect response with status unknownBusAddress. It copies
            // the node id and bus address from the request so the reply names the same target.
            if (null != frame.ConnectRequest)
            {
                return new FDTProfibusDPV0CommunicationRoot()
                {
                    ConnectResponse = new DpV0.ConnectResponse()
                    {
                        communicationReference = guid,
                        fdt_nodeId = frame.ConnectRequest.fdt_nodeId,
                        busAddress = frame.ConnectRequest.busAddress,
                        connectStatus = DpV0.connectStatus.unknownBusAddress,
                    },
                    fdt_CommunicationError = error,
                };
            }
            if (null != frame.DisconnectRequest)
            {
                return new FDTProfibusDPV0CommunicationRoot()
                {
                    DisconnectResponse = new DpV0.DisconnectResponse()
                    {
                        communicationReference = guid,
                        fdt_nodeId = frame.DisconnectRequest.fdt_nodeId,
                        busAddress = frame.DisconnectRequest.busAddress,
                    },
                    fdt_CommunicationError = error,
                };
            }
            // Each response that carries data gets an empty errorCode and an empty
            // CommunicationData, so these members are set but hold nothing rather than being left
            // null. The write responses get an empty errorCode only.
            if (null != frame.ReadUserParameterRequest)
            {
                return new FDTProfibusDPV0CommunicationRoot()
                {
                    ReadUserParameterResponse = new DpV0.ReadUserParameterResponse()
                    {
                        communicationReference = guid,
                        fdt_nodeId = frame.ReadUserParameterRequest.fdt_nodeId,
                        errorCode = new byte[0],
                        fdt_CommunicationData = new CommunicationData(),
                    },
                    fdt_CommunicationError = error,
                };
            }
            if (null != frame.WriteUserParameterRequest)
            {
                return new FDTProfibusDPV0CommunicationRoot()
                {
                    WriteUserParameterResponse = new DpV0.WriteUserParameterResponse()
                    {
                        communicationReference = guid,
                        fdt_nodeId = frame.WriteUserParameterRequest.fdt_nodeId,
                        errorCode = new byte[0],
                    },
                    fdt_CommunicationError = error,
                };
            }
            if (null != frame.ReadOutputDataRequest)
            {
                return new FDTProfibusDPV0CommunicationRoot()
                {
                    ReadOutputDataResponse = new DpV0.ReadOutputDataResponse()
                    {
                        communicationReference = guid,
                        fdt_nodeId = frame.ReadOutputDataRequest.fdt_nodeId,
                        errorCode = new byte[0],
                        fdt_CommunicationData = new CommunicationData(),
                    },
                    fdt_CommunicationError = error,
                };
            }
            if (null != frame.WriteOutputDataRequest)
            {
                return new FDTProfibusDPV0CommunicationRoot()
                {
                    WriteOutputDataResponse = new DpV0.WriteOutputDataResponse()
                    {
                        communicationReference = guid,
                        fdt_nodeId = frame.WriteOutputDataRequest.fdt_nodeId,
                        errorCode = new byte[0],
                    },
                    fdt_CommunicationError = error,
                };
            }
            if (null != frame.ReadInputDataRequest)
            {
                return new FDTProfibusDPV0CommunicationRoot()
                {
                    ReadInputDataResponse = new DpV0.ReadInputDataResponse()
                    {
                        communicationReference = guid,
                        fdt_nodeId = frame.ReadInputDataRequest.fdt_nodeId,
                        errorCode = new byte[0],
                        fdt_CommunicationData = new CommunicationData(),
                    },
                    fdt_CommunicationError = error,
                };
            }
            if (null != frame.ReadDiagnosisDataRequest)
            {
                return new FDTProfibusDPV0CommunicationRoot()
                {
                    ReadDiagnosisDataResponse = new DpV0.ReadDiagnosisDataResponse()
                    {
                        communicationReference = guid,
                        fdt_nodeId = frame.ReadDiagnosisDataRequest.fdt_nodeId,
                        errorCode = new byte[0],
                        fdt_CommunicationData = new CommunicationData(),
                    },
                    fdt_CommunicationError = error,
                };
            }

            // The request members are tested in the same order as in
            // GetCommunicationReferenceDpV0, so the reply kind always matches the request that
            // supplied the reference.
            throw new NotSupportedException();
        }

        /// <summary>
        /// DP-V1 version of the error reply builder; the frame must be a DP-V1 root or the cast
        /// fails. The connect reply copies all addressing fields from the request: api, bus
        /// address, source and destination network addresses, and redundant addresses. Unlike the
        /// DP-V0 connect reply, it sets no connect status.
        /// </summary>
        internal static FDTProfibusDPV1CommunicationRoot CreateDefaultErrorFrameDpV1(this IXmlSerializable fieldbusFrame)
        {
            var guid = fieldbusFrame.GetCommunicationReference();
            var frame = (FDTProfibusDPV1CommunicationRoot)fieldbusFrame;
            var error = new CommunicationError() { communicationError = communicationError.unknownError, errorCode = 0x98110180u.ToByteArray() };

            if (null != frame.ConnectRequest)
            {
                return new FDTProfibusDPV1CommunicationRoot()
                {
                    ConnectResponse = new DpV1.ConnectResponse()
                    {
                        communicationReference = guid,
                        api = frame.ConnectRequest.api,
                        busAddress = frame.ConnectRequest.busAddress,
                        destNetworkAddress = frame.ConnectRequest.destNetworkAddress,
                        errorCode = new byte[0],
                        fdt_nodeId = frame.ConnectRequest.fdt_nodeId,
                        redundantAddresses = frame.ConnectRequest.redundantAddresses,
                        srcNetworkAddress = frame.ConnectRequest.srcNetworkAddress,
                    },
                    fdt_CommunicationError = error,
                };
            }
            // The disconnect reply copies the api, bus address and node id from the request, and
            // has an empty errorCode.
            if (null != frame.DisconnectRequest)
            {
                return new FDTProfibusDPV1CommunicationRoot()
                {
                    DisconnectResponse = new DpV1.DisconnectResponse()
                    {
                        communicationReference = guid,
                        api = frame.DisconnectRequest.api,
                        busAddress = frame.DisconnectRequest.busAddress,
                        errorCode = new byte[0],
                        fdt_nodeId = frame.DisconnectRequest.fdt_nodeId,
                    },
                    fdt_CommunicationError = error,
                };
            }
            // Read and write replies copy slot and index from the request, so they name the same
            // record. The read reply also gets an empty CommunicationData payload.
            if (null != frame.ReadRequest)
            {
                return new FDTProfibusDPV1CommunicationRoot()
                {
                    ReadResponse = new DpV1.ReadResponse()
                    {
                        communicationReference = guid,
                        errorCode = new byte[0],
                        fdt_CommunicationData = new CommunicationData(),
                        fdt_nodeId = frame.ReadRequest.fdt_nodeId,
                        index = frame.ReadRequest.index,
                        slot = frame.ReadRequest.slot,
                    },
                    fdt_CommunicationError = error,
                };
            }
            if (null != frame.WriteRequest)
            {
                return new FDTProfibusDPV1CommunicationRoot()
                {
                    WriteResponse = new DpV1.WriteResponse()
                    {
                        communicationReference = guid,
                        errorCode = new byte[0],
                        fdt_nodeId = frame.WriteRequest.fdt_nodeId,
                        index = frame.WriteRequest.index,
                        slot = frame.WriteRequest.slot,
                    },
                    fdt_CommunicationError = error,
                };
            }

            throw new NotSupportedException();
        }

        #endregion EtherCAT

        /// <summary>
        /// Uses shifts and truncating casts to emit the least significant byte first, whatever the
        /// byte order of the machine. For example, 0x11223344 becomes { 0x44, 0x33, 0x22, 0x11 }.
        /// </summary>
        private static byte[] ToByteArray(this uint value)
        {
            return new byte[]
            {
                (byte)value,
                (byte)(value >> 8),
                (byte)(value >> 16),
                (byte)(value >> 24),
            };
        }

        #region Pdo

        /// <summary>
        /// Returns the first Pdo whose fdt_name equals the given name, using ordinal string
        /// equality, so among duplicate names the earliest entry wins. A null array, an empty array
        /// or no match returns a new empty Pdo, so this method never returns null. A null name
        /// matches a Pdo whose fdt_name is also null.
        /// </summary>
        internal static Pdo GetPdo(this Pdo[] pdos, string name)
        {
            if (null == pdos)
            {
                return new Pdo();
            }

            foreach (var pdo in pdos)
            {
                if (pdo.fdt_name == name)
                {
                    return pdo;
                }
            }

            // A separate empty instance is created for each miss, so changes to it do not reach
            // the array or earlier results.
            return new Pdo();
        }

        #endregion Pdo
    }
}
