/*
 * Round-trips a device tree, a master with one drive child, through the protobuf conversion.
 * DiagnoseToGrpc turns it into a DiagnoseResult, the bytes are parsed into a fresh message, and
 * GrpcToDiagnose rebuilds the tree. The assertions pin both the wire enums and the rebuilt values,
 * including how statuses and error levels are mapped on the way.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.DiagnosisData;
using BelneVel.DiagnosisDataConverter;
using Diagnose;
using Google.Protobuf;
using Xunit;

namespace Diagnosis.Tests
{
    public class DiagnosisDataConverterTests
    {
        [Fact]
        public void DeviceTree_SurvivesTheWireBothWays()
        {
            var master = new EcDeviceInfo(0, "Master", EcDeviceConstants.DeviceErrorStatus.Ok);
            // The connection 3000000000 lies above int.MaxValue (2147483647), so it only comes
            // back equal if every step keeps it unsigned.
            var drive = new EcDeviceInfo(7, new[] { 3000000000u }, 3, "Drive",
                EcDeviceConstants.DeviceConfiguredStatus.ConfiguredOffline, EcDeviceConstants.DeviceErrorStatus.Ok);
            // Product code 4000000000 is likewise beyond the signed 32-bit range, and 1007 is the
            // address checked later as a ushort.
            var detail = new EcSlaveDeviceDetail(null, "Drive", "Vendor B", 4000000000u, "HW 2", null, "", 1007,
                EcDeviceConstants.DeviceEtherCatState.SAFEOP);
            detail.PortsConnections.Add(0, "Master");
            drive.DeviceDetail = detail;
            drive.AddErrors(new[] { new EcDeviceError(ErrorLevel.Warning, ErrorLevel.Warning, "Temperature high") });
            master.Add(drive);

            // Serialising to bytes and parsing a new message means only what is actually written
            // to the wire reaches the reverse conversion.
            var wire = DiagnoseResult.Parser.ParseFrom(DiagnoseToGrpc.ConvertToGrpc(master).ToByteArray());
            var back = (EcDeviceInfo)GrpcToDiagnose.ConvertFromGrpc(wire).Devices.Single();

            // This pins the drive's error status as the converters map it: ErrorStatusWrong on the
            // wire and Wrong after the way back.
            Assert.Equal(DiagnoseResult.Types.DeviceErrorStatus.ErrorStatusWrong, wire.Devices[0].DeviceErrorStatus);
            Assert.Equal(DiagnoseResult.Types.DeviceConfiguredStatus.ConfiguredOffline, wire.Devices[0].DevConfigStatus);
            Assert.Equal(EcDeviceConstants.DeviceConfiguredStatus.ConfiguredOffline, back.DevConfigStatus);
            Assert.Equal(EcDeviceConstants.DeviceErrorStatus.Wrong, back.DevErrorStatus);
            Assert.Equal(new[] { 3000000000u }, back.Connections);
            var backDetail = (EcSlaveDeviceDetail)back.DeviceDetail;
            Assert.Equal(4000000000u, backDetail.ProductCode);
            Assert.Equal(EcDeviceConstants.DeviceEtherCatState.SAFEOP, backDetail.DevEtherCatState);
            Assert.Equal((ushort)1007, backDetail.Address);
            Assert.Equal(new Dictionary<int, string> { { 0, "Master" } }, backDetail.PortsConnections);
            // Outbound only the error level is written; the result level arrives as the default.
            var error = back.Errors.Single();
            Assert.Equal(ErrorLevel.Warning, error.ErrorLevel);
            Assert.Equal(ErrorLevel.Info, error.ResultLevel);
            // The master carries an empty detail, which comes back as a detail in state Disappear.
            Assert.Equal(EcDeviceConstants.DeviceEtherCatState.Disappear, GrpcToDiagnose.ConvertFromGrpc(wire).DeviceDetail.DevEtherCatState);
        }
    }
}
