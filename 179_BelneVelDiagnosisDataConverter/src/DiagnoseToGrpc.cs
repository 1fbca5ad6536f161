/*
 * Turns the domain diagnosis model into the generated protobuf messages used on the gRPC side.
 * ConvertToGrpc(IEcDeviceInfo) converts a whole device tree. It copies scalar fields, maps each
 * domain enum through a ConvertEnum overload and converts the detail record. It then recurses into
 * child devices and error messages through the ConvertEnumerableToGrpc overloads, so the tree
 * becomes one nested DiagnoseResult. The methods share no state, each call builds fresh messages,
 * and GrpcToDiagnose holds the inverse switches, which must stay in step with these.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf.Collections;
using Diagnose;
using BelneVel.DiagnosisData;
using BelneVel.DiagnosisData.Interfaces;

namespace BelneVel.DiagnosisDataConverter
{
    public class DiagnoseToGrpc
    {
        /// <summary>
        /// Maps the bus selector one to one; any value without a case, such as an integer cast to
        /// the enum, throws ArgumentOutOfRangeException rather than falling back to a default.
        /// </summary>
        public static DiagnoseRequest.Types.BusType ConvertEnum(MasterInstanceId value)
        {
            switch (value)
            {
                case MasterInstanceId.Bus:
                    return DiagnoseRequest.Types.BusType.Bus;
                case MasterInstanceId.Local:
                    return DiagnoseRequest.Types.BusType.Local;
                case MasterInstanceId.Sensor:
                    return DiagnoseRequest.Types.BusType.Sensor;
                default:
                    throw new ArgumentOutOfRangeException(nameof(value), value, null);
            }
        }

        /// <summary>
        /// Appends one converted ErrorMesage per input message to the caller's repeated field,
        /// keeping input order; a null sequence leaves the field untouched, while a null element
        /// reaches ConvertToGrpc(IMessage), which reads its properties without a guard.
        /// </summary>
        public static void ConvertEnumerableToGrpc(RepeatedField<ErrorMesage> result, IEnumerable<IMessage> errors)
        {
            if (errors == null)
            {
                return;
            }

            foreach (IMessage x in errors)
            {
                result.Add(ConvertToGrpc(x));
            }
        }

        /// <summary>
        /// Each EtherCAT state maps to the protobuf value of the same meaning, with State20
        /// becoming A20; GrpcToDiagnose holds the inverse switch, so a state added here needs a
        /// case there as well.
        /// </summary>
        private static DeviceDetail.Types.DeviceEtherCatState ConvertEnum(EcDeviceConstants.DeviceEtherCatState value)
        {
            switch (value)
            {
                case EcDeviceConstants.DeviceEtherCatState.Disappear:
                    return DeviceDetail.Types.DeviceEtherCatState.Disappear;
                case EcDeviceConstants.DeviceEtherCatState.Init:
                    return DeviceDetail.Types.DeviceEtherCatState.Init;
                case EcDeviceConstants.DeviceEtherCatState.Preoperational:
                    return DeviceDetail.Types.DeviceEtherCatState.Preoperational;
                case EcDeviceConstants.DeviceEtherCatState.SafeOperational:
                    return DeviceDetail.Types.DeviceEtherCatState.SafeOperational;
                case EcDeviceConstants.DeviceEtherCatState.BootStrap:
                    return DeviceDetail.Types.DeviceEtherCatState.Bootstrap;
                case EcDeviceConstants.DeviceEtherCatState.Operational:
                    return DeviceDetail.Types.DeviceEtherCatState.Operational;
                case EcDeviceConstants.DeviceEtherCatState.State20:
                    return DeviceDetail.Types.DeviceEtherCatState.A20;
                default:
                    throw new ArgumentOutOfRangeException(nameof(value), value, null);
            }
        }

        private static DiagnoseResult.Types.DeviceErrorStatus ConvertEnum(EcDeviceConstants.DeviceErrorStatus value)
        {
            switch (value)
            {
                case EcDeviceConstants.DeviceErrorStatus.YELLOW:
                    return DiagnoseResult.Types.DeviceErrorStatus.Yellow;
                case EcDeviceConstants.DeviceErrorStatus.RED:
                    return DiagnoseResult.Types.DeviceErrorStatus.Red;
                case EcDeviceConstants.DeviceErrorStatus.UNDEFINED:
                    return DiagnoseResult.Types.DeviceErrorStatus.Undefined;
                case EcDeviceConstants.DeviceErrorStatus.GREEN:
                    return DiagnoseResult.Types.DeviceErrorStatus.Green;
                default:
                    throw new ArgumentOutOfRangeException(nameof(value), value, null);
            }
        }

        private static DiagnoseResult.Types.DeviceConfiguredStatus ConvertEnum(EcDeviceConstants.DeviceConfiguredStatus value)
        {
            switch (value)
            {
                case EcDeviceConstants.DeviceConfiguredStatus.UNDEFINED:
                    return DiagnoseResult.Types.DeviceConfiguredStatus.Undefined;
                case EcDeviceConstants.DeviceConfiguredStatus.MATCH:
                    return DiagnoseResult.Types.DeviceConfiguredStatus.Match;
                case EcDeviceConstants.DeviceConfiguredStatus.MISSING:
                    return DiagnoseResult.Types.DeviceConfiguredStatus.Missing;
                case EcDeviceConstants.DeviceConfiguredStatus.EXCESSIVE:
                    return DiagnoseResult.Types.DeviceConfiguredStatus.Excessive;
                case EcDeviceConstants.DeviceConfiguredStatus.MISMATCH:
                    return DiagnoseResult.Types.DeviceConfiguredStatus.Mismatch;
                default:
                    throw new ArgumentOutOfRangeException(nameof(value), value, null);
            }
        }

        /// <summary>
        /// Recursion point for the device tree: each child IEcDeviceInfo is converted by
        /// ConvertToGrpc, which calls back here for its own children, so the output nests exactly
        /// as deep as the input.
        /// </summary>
        private static void ConvertEnumerableToGrpc(RepeatedField<DiagnoseResult> result, IEnumerable<IEcDeviceInfo> devices)
        {
            if (devices == null)
            {
                return;
            }

            foreach (IEcDeviceInfo x in devices)
            {
                result.Add(ConvertToGrpc(x));
            }
        }

        private static void ConvertEnumerableToGrpc(RepeatedField<int> result, uint[] connections)
        {
            if (connections == null)
            {
                return;
            }

            foreach (uint x in connections)
            {
                // Under the default unchecked context the cast keeps the bit pattern, so a
                // connection of 4294967295 is stored as -1; GrpcToDiagnose casts it back to uint
                // and recovers 4294967295.
                result.Add((int)x);
            }
        }

        /// <summary>
        /// A null detail yields an empty DeviceDetail rather than null, so the parent always
        /// carries a detail message; GrpcToDiagnose then rebuilds a detail from those default field
        /// values instead of returning null.
        /// </summary>
        private static DeviceDetail ConvertToGrpc(IEcDeviceDetail device)
        {
            DeviceDetail retVal = new DeviceDetail();
            if (device == null)
            {
                return retVal;
            }

            // Protobuf string setters reject null, so each nullable string is copied only when
            // present and otherwise stays at the empty default.
            if (device.DeviceName != null)
            {
                retVal.DeviceName = device.DeviceName;
            }

            retVal.Address = (int)device.Address;
            if (device.DeviceErrorStatus != null)
            {
                retVal.DeviceErrorStatus = device.DeviceErrorStatus;
            }

            // Unlike the strings, the state enum is always converted, so an unmapped state aborts
            // the whole conversion with ArgumentOutOfRangeException.
            retVal.DeviceEtherCatState = ConvertEnum(device.DevEtherCatState);
            if (device.FirmwareVersion != null)
            {
                retVal.FirmwareVersion = device.FirmwareVersion;
            }

            if (device.HardwareVersion != null)
            {
                retVal.HardwareVersion = device.HardwareVersion;
            }

            if (device.ImageUri != null)
            {
                retVal.ImageUri = device.ImageUri;
            }

            retVal.ProductCode = (int)device.ProductCode;
            if (device.Vendor != null)
            {
                retVal.Vendor = device.Vendor;
            }

            // Map entries are copied one by one; the protobuf map's Add throws on a key that is
            // already present.
            if (device.PortsConnections != null)
            {
                foreach (KeyValuePair<int, string> connection in device.PortsConnections)
                {
                    retVal.PortsConnections.Add(connection.Key, connection.Value);
                }
            }

            if (device.Vendor != null)
            {
                retVal.Vendor = device.Vendor;
            }

            return retVal;
        }

        /// <summary>
        /// A null input returns an empty result with every field at its protobuf default. Each
        /// assignment below writes a separate field, so their order does not matter; an exception
        /// from an enum switch or a child conversion propagates and discards the partly built
        /// message.
        /// </summary>
        public static DiagnoseResult ConvertToGrpc(IEcDeviceInfo deviceInfo)
        {
            DiagnoseResult retVal = new DiagnoseResult();
            if (deviceInfo == null)
            {
                return retVal;
            }

            if (deviceInfo.DeviceName != null)
            {
                retVal.DeviceName = deviceInfo.DeviceName;
            }

            ConvertEnumerableToGrpc(retVal.Connections, deviceInfo.Connections);
            retVal.DevConfigStatus = ConvertEnum(deviceInfo.DevConfigStatus);
            retVal.DeviceDetail = ConvertToGrpc(deviceInfo.DeviceDetail);
            retVal.DeviceErrorStatus = ConvertEnum(deviceInfo.DevErrorStatus);
            ConvertEnumerableToGrpc(retVal.Devices, deviceInfo.Devices);
            ConvertEnumerableToGrpc(retVal.Errors, deviceInfo.Errors);
            // The value is stored as int; GrpcToDiagnose reads it back through a ushort cast, so
            // only values from 0 to 65535 return unchanged.
            retVal.ID = (int)deviceInfo.ID;
            return retVal;
        }

        /// <summary>
        /// Copies only the level and text; other fields of ErrorMesage, such as the ResultLevel
        /// that GrpcToDiagnose reads, stay at their defaults. The message itself must not be null.
        /// </summary>
        public static ErrorMesage ConvertToGrpc(IMessage error)
        {
            ErrorMesage retVal = new ErrorMesage();
            retVal.ErrorLevel = ConvertEnum(error.ErrorLevel);
            if (error.Text != null)
            {
                retVal.Text = error.Text;
            }

            return retVal;
        }

        /// <summary>
        /// Info and Warn become Information and Warning on the wire, while Error keeps its name.
        /// </summary>
        private static ErrorMesage.Types.ErrorLevel ConvertEnum(ErrorLevel value)
        {
            switch (value)
            {
                case ErrorLevel.Info:
                    return ErrorMesage.Types.ErrorLevel.Information;
                case ErrorLevel.Warn:
                    return ErrorMesage.Types.ErrorLevel.Warning;
                case ErrorLevel.Error:
                    return ErrorMesage.Types.ErrorLevel.Error;
                default:
                    throw new ArgumentOutOfRangeException(nameof(value), value, null);
            }
        }
    }
}
