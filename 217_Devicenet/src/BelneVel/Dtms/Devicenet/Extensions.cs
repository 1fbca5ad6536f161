/*
 * Extension helpers for DeviceNet frames. They read a frame's communication reference and build an
 * error response that mirrors the request kind. They also parse an EtherCAT bus address and find a
 * PDO by name. Both frame helpers check the request kinds in the order connect, disconnect, SDO
 * upload, AoE and throw NotSupportedException for anything else.
 */
using BelneVel.Dtms.Common.Xml;
using BelneVel.Dtms.Common.Xml.FDTCIPScanIdentSchema;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.Dtms.Common.Xml.LANDALIADeviceNetCommunicationSchema;
using System;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Devicenet
{
    internal static class Extensions
    {
        internal static UInt16 GetEtherCatAddress(this EtherCAT parameters)
        {
            UInt16 result;
            // Yields 0 when the address is null, not numeric, or above 65535.
            if (!UInt16.TryParse(parameters.EtherCATDeviceIdentity.fdt_busAddress, out result))
            {
                return 0;
            }
            return result;
        }

        internal static Guid GetCommunicationReference(this IXmlSerializable fieldbusFrame)
        {
            var request = (LANDALIADeviceNetCommunicationRoot)fieldbusFrame;
            // A connect request has no reference yet, so each call creates a new Guid and two
            // calls never agree.
            if (request.ConnectRequest != null)
                return Guid.NewGuid();
            if(request.DisconnectRequest != null)
                return request.DisconnectRequest.communicationReference;
            if (request.SdoUploadRequest != null)
                return request.SdoUploadRequest.communicationReference;
            if (request.AoeReadWriteRequest != null)
                return request.AoeReadWriteRequest.communicationReference;
            throw new NotSupportedException();
        }

        internal static LANDALIADeviceNetCommunicationRoot CreateDefaultErrorFrame(this IXmlSerializable fieldbusFrame)
        {
            // For a connect request this is a new Guid, unrelated to any reference stored by the
            // channel.
            var communicationReference = fieldbusFrame.GetCommunicationReference();
            var request = (LANDALIADeviceNetCommunicationRoot)fieldbusFrame;
            // The same fixed error is attached to every response kind, with the code stored as
            // four bytes by ToByteArray.
            CommunicationError communicationError = new CommunicationError
            {
                communicationError = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.communicationError.missingRequestData,
                errorCode = 0x98110180.ToByteArray()
            };
            if (request.ConnectRequest != null)
            {
                return new LANDALIADeviceNetCommunicationRoot()
                {
                    ConnectResponse = new ConnectResponse()
                    {
                        communicationReference = communicationReference,
                        fdt_nodeId = request.ConnectRequest.fdt_nodeId,
                    },
                    fdt_CommunicationError = communicationError
                };
            }
            else if(request.DisconnectRequest != null)
            {
                return new LANDALIADeviceNetCommunicationRoot()
                {
                    DisconnectResponse = new DisconnectResponse()
                    {
                        communicationReference = communicationReference,
                        fdt_nodeId = request.DisconnectRequest.fdt_nodeId
                    },
                    fdt_CommunicationError = communicationError
                };
            }
            else if (request.SdoUploadRequest != null)
            {
                // Echoes the request's node and object indices with empty data, so the caller can
                // match the reply to its request.
                return new LANDALIADeviceNetCommunicationRoot()
                {
                    SdoUploadResponse = new SdoUploadResponse()
                    {
                        communicationReference = communicationReference,
                        fdt_nodeId = request.SdoUploadRequest.fdt_nodeId,
                        odIndex = request.SdoUploadRequest.odIndex,
                        odSubIndex = request.SdoUploadRequest.odSubIndex,
                        odSubIndexSpecified = request.SdoUploadRequest.odSubIndexSpecified,
                        fdt_CommunicationData = new Common.Xml.FDTDataTypesSchema.CommunicationData()
                    },
                    fdt_CommunicationError = communicationError
                };
            }
            else if (request.AoeReadWriteRequest != null)
            {
                return new LANDALIADeviceNetCommunicationRoot()
                {
                    AoeReadWriteResponse = new BelneVel.Dtms.Common.Xml.LANDALIADeviceNetCommunicationSchema.AoeReadWriteResponse()
                    {
                        communicationReference = communicationReference,
                        fdt_CommunicationData = new Common.Xml.FDTDataTypesSchema.CommunicationData()
                    },
                    fdt_CommunicationError = communicationError
                };
            }
            throw new NotSupportedException();
        }
         
        private static byte[] ToByteArray(this UInt32 value)
        {
            // Least significant byte first. Example: 0x11223344 becomes {0x44, 0x33, 0x22, 0x11}.
            return new byte[] { (byte)value, (byte)(value >> 8), (byte)(value >> 16), (byte)(value >> 24) };
        }

        /// <summary>
        /// Returns an empty Pdo instead of null when the array is null or no name matches. Among
        /// duplicates the first match wins.
        /// </summary>
        internal static Pdo GetPdo(this Pdo[] pdos, string name)
        {
            if (pdos == null)
                return new Pdo();
            foreach (var pdo in pdos)
            {
                if (pdo.fdt_name == name)
                    return pdo;
            }
            return new Pdo();
        }
    }
}
