/*
 * Rebuilds the domain diagnosis model from protobuf messages received over gRPC, as the inverse of
 * DiagnoseToGrpc. ConvertFromGrpc(DiagnoseResult) constructs an EcDeviceInfo from the scalar
 * fields and enum mappings. The Transfer overloads then add converted child devices, recursing
 * through the same method, and converted error messages, after which the optional detail is
 * attached. The class is stateless. Each ConvertEnum switch mirrors one in DiagnoseToGrpc and
 * throws on any value it does not list, including numeric values that a proto3 enum field can
 * carry without a named member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf.Collections;
using Diagnose;
using BelneVel.DiagnosisData;
using BelneVel.DiagnosisData.Interfaces;

namespace BelneVel.DiagnosisDataConverter
{
    public static class GrpcToDiagnose
    {
        /// <summary>
        /// Turns the bus type of an incoming DiagnoseRequest into the domain MasterInstanceId; the
        /// reverse of DiagnoseToGrpc.ConvertEnum(MasterInstanceId).
        /// </summary>
        public static MasterInstanceId ConvertEnum(DiagnoseRequest.Types.BusType requestBustype)
        {
            switch (requestBustype)
            {
                case DiagnoseRequest.Types.BusType.Bus:
                    return MasterInstanceId.Bus;
                case DiagnoseRequest.Types.BusType.Local:
                    return MasterInstanceId.Local;
                case DiagnoseRequest.Types.BusType.Sensor:
                    return MasterInstanceId.Sensor;
                default:
                    throw new ArgumentOutOfRangeException(nameof(requestBustype), requestBustype, null);
            }
        }

        public static ErrorLevel ConvertEnum(ErrorMesage.Types.ErrorLevel value)
        {
            switch (value)
            {
                case ErrorMesage.Types.ErrorLevel.Information:
                    return ErrorLevel.Info;
                case ErrorMesage.Types.ErrorLevel.Warning:
                    return ErrorLevel.Warn;
                case ErrorMesage.Types.ErrorLevel.Error:
                    return ErrorLevel.Error;
                default:
                    throw new ArgumentOutOfRangeException(nameof(value), value, null);
            }
        }

        public static IEcDeviceInfo ConvertFromGrpc(DiagnoseResult reply)
        {
            // Protobuf string fields are never null, so DeviceName passes through without a check
            // and is empty when unset. In an unchecked context an ID of 70000 becomes 70000 -
            // 65536 = 4464 under the ushort cast, and a SlaveId of -1 becomes 4294967295 under the
            // uint cast. DiagnoseToGrpc never sets SlaveId, so messages built there arrive with 0.
            EcDeviceInfo retVal = new EcDeviceInfo((ushort)reply.ID, 
                                                    ConvertFromGrpc(reply.Connections), 
                                                    (uint)reply.SlaveId, 
                                                    reply.DeviceName,
                                                    ConvertEnum(reply.DevConfigStatus),
                                                    ConvertEnum(reply.DeviceErrorStatus));

            // Children and errors are added after construction; each child DiagnoseResult is
            // converted by this same method, so its whole subtree is rebuilt before it is added to
            // the parent.
            Transfer(retVal, reply.Devices);
            Transfer(retVal, reply.Errors);
            // Detail is assigned last and is null when the message had no detail field set.
            retVal.DeviceDetail = ConvertFromGrpc(reply.DeviceDetail);
            return retVal;
        }

        /// <summary>
        /// Bootstrap maps to BootStrap and A20 to State20; the other states keep their names.
        /// </summary>
        private static EcDeviceConstants.DeviceEtherCatState ConvertEnum(DeviceDetail.Types.DeviceEtherCatState value)
        {
            switch (value)
            {
                case DeviceDetail.Types.DeviceEtherCatState.Disappear:
                    return EcDeviceConstants.DeviceEtherCatState.Disappear;
                case DeviceDetail.Types.DeviceEtherCatState.Init:
                    return EcDeviceConstants.DeviceEtherCatState.Init;
                case DeviceDetail.Types.DeviceEtherCatState.Preoperational:
                    return EcDeviceConstants.DeviceEtherCatState.Preoperational;
                case DeviceDetail.Types.DeviceEtherCatState.SafeOperational:
                    return EcDeviceConstants.DeviceEtherCatState.SafeOperational;
                case DeviceDetail.Types.DeviceEtherCatState.Bootstrap:
                    return EcDeviceConstants.DeviceEtherCatState.BootStrap;
                case DeviceDetail.Types.DeviceEtherCatState.Operational:
                    return EcDeviceConstants.DeviceEtherCatState.Operational;
                case DeviceDetail.Types.DeviceEtherCatState.A20:
                    return EcDeviceConstants.DeviceEtherCatState.State20;
                default:
                    throw new ArgumentOutOfRangeException(nameof(value), value, null);
            }
        }

        private static EcDeviceConstants.DeviceErrorStatus ConvertEnum(DiagnoseResult.Types.DeviceErrorStatus value)
        {
            switch (value)
            {
                case DiagnoseResult.Types.DeviceErrorStatus.Yellow:
                    return EcDeviceConstants.DeviceErrorStatus.YELLOW;
                case DiagnoseResult.Types.DeviceErrorStatus.Red:
                    return EcDeviceConstants.DeviceErrorStatus.RED;
                case DiagnoseResult.Types.DeviceErrorStatus.Undefined:
                    return EcDeviceConstants.DeviceErrorStatus.UNDEFINED;
                case DiagnoseResult.Types.DeviceErrorStatus.Green:
                    return EcDeviceConstants.DeviceErrorStatus.GREEN;
                default:
                    throw new ArgumentOutOfRangeException(nameof(value), value, null);
            }
        }

        private static EcDeviceConstants.DeviceConfiguredStatus ConvertEnum(DiagnoseResult.Types.DeviceConfiguredStatus value)
        {
            switch (value)
            {
                case DiagnoseResult.Types.DeviceConfiguredStatus.Undefined:
                    return EcDeviceConstants.DeviceConfiguredStatus.UNDEFINED;
                case DiagnoseResult.Types.DeviceConfiguredStatus.Match:
                    return EcDeviceConstants.DeviceConfiguredStatus.MATCH;
                case DiagnoseResult.Types.DeviceConfiguredStatus.Missing:
                    return EcDeviceConstants.DeviceConfiguredStatus.MISSING;
                case DiagnoseResult.Types.DeviceConfiguredStatus.Excessive:
                    return EcDeviceConstants.DeviceConfiguredStatus.EXCESSIVE;
                case DiagnoseResult.Types.DeviceConfiguredStatus.Mismatch:
                    return EcDeviceConstants.DeviceConfiguredStatus.MISMATCH;
                default:
                    throw new ArgumentOutOfRangeException(nameof(value), value, null);
            }
        }

        /// <summary>
        /// An unset message field reads as null and yields a null detail. The port map is copied
        /// after construction, so the constructor must leave PortsConnections as an existing
        /// collection for the Add calls below.
        /// </summary>
        private static IEcDeviceDetail ConvertFromGrpc(DeviceDetail value)
        {
            if (value == null)
            {
                return null;
            }

            EcSlaveDeviceDetail retVal = new EcSlaveDeviceDetail(value.ImageUri, 
                                                                value.DeviceName, 
                                                                value.Vendor, 
                                                                (uint)value.ProductCode, 
                                                                value.HardwareVersion,
                                                                value.FirmwareVersion, 
                                                                value.DeviceErrorStatus,
                                                                (ushort)value.Address, 
                                                                ConvertEnum(value.DeviceEtherCatState));
            foreach (KeyValuePair<int, string> connection in value.PortsConnections)
            {
                retVal.PortsConnections.Add(connection.Key, connection.Value);
            }

            return retVal;
        }

        /// <summary>
        /// Always returns an array, empty for an empty field, so a null connection list on the
        /// domain side comes back as an empty array after a round trip. Each int is cast back to
        /// uint, undoing the cast in DiagnoseToGrpc, so -1 becomes 4294967295.
        /// </summary>
        private static uint[] ConvertFromGrpc(RepeatedField<int> values)
        {
            List<uint> connectionList = new List<uint>();
            foreach (int x in values)
            {
                connectionList.Add((uint)x);
            }

            return connectionList.ToArray();
        }

        /// <summary>
        /// The message must not be null. ResultLevel is mapped through its own ConvertEnum
        /// overload; DiagnoseToGrpc never sets that field, so messages built there carry its
        /// protobuf default.
        /// </summary>
        public static EcDeviceError ConvertFromGrpc(ErrorMesage x)
        {
            EcDeviceError retVal = new EcDeviceError(ConvertEnum(x.ErrorLevel), ConvertEnum(x.ResultLevel), x.Text);
            return retVal;
        }

        private static void Transfer(EcDeviceInfo retVal, RepeatedField<ErrorMesage> errors)
        {
            // Select is lazy: each ErrorMesage is converted only when the sequence is enumerated,
            // so an unmapped level throws at that point rather than when Select is called.
            retVal.AddErrors(errors.Select(ConvertFromGrpc));
        }

        private static void Transfer(EcDeviceInfo result, RepeatedField<DiagnoseResult> devices)
        {
            foreach (DiagnoseResult device in devices)
            {
                // Children are added in repeated-field order; each nesting level of the message
                // adds one recursive call.
                result.Add(ConvertFromGrpc(device));
            }
        }
    }
}
