using System;
using System.IO;
using System.Linq;
using Landalia.MachineConfig.Io;
using Landalia.MachineConfig.Model;
using Xunit;

namespace MachineConfig.Tests
{
    public class MachineDataTreeTests : IDisposable
    {
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "mc-tree-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose() => Directory.Delete(this.dir, true);

        private MadaFiles WriteTree(string machineDat, string robcorDat)
        {
            Directory.CreateDirectory(Path.Combine(this.dir, "R1"));
            File.WriteAllText(Path.Combine(this.dir, "R1", "$machine.dat"), machineDat);
            File.WriteAllText(Path.Combine(this.dir, "R1", "$robcor.dat"), robcorDat);
            return new MadaFiles(new MadaTreeFileSystem(this.dir, null, null, null, false), false);
        }

        [Fact]
        public void MachineAndRobotCorrectionDataAreReadFromTheTreeIntoTheModel()
        {
            var files = this.WriteTree(
                "DEFDAT  $MACHINE PUBLIC\r\n"
                + "INT $NUM_AX=6\r\n"
                + "DECL FRA $RAT_MOT_AX[6]\r\n"
                + "$RAT_MOT_AX[1]={N -1,D 185}\r\n"
                + "REAL $SOFTN_END[6]\r\n"
                + "$SOFTN_END[1]=-185.0\r\n"
                + "REAL $SOFTP_END[6]\r\n"
                + "$SOFTP_END[1]=185.0\r\n"
                + "DECL FRA $COUP_COMP[6,6]\r\n"
                + "$COUP_COMP[5,4]={N 1,D 2}\r\n"
                + "ENDDAT\r\n",
                "DEFDAT  $ROBCOR PUBLIC\r\n"
                + "DECL ADAP_ACC $ADAP_ACC=#STEP2\r\n"
                + "DECL OPT_MOVE $OPT_MOVE=#STEP2\r\n"
                + "ENDDAT\r\n");

            var machineDat = files.MachineDat.Data;
            Assert.Equal(new[] { "A1", "A2", "A3", "A4", "A5", "A6" }, machineDat.GetAxisIdentifiers(0));
            Assert.Equal(new AxisRange { Lower = -185, Upper = 185 }, machineDat.GetSoftwareBounds(1));
            Assert.Equal(new Fraction { Numerator = -1, Denominator = 185 }, machineDat.GetMotorAxisGearRatio(1));
            var coupling = machineDat.GetAxisCouplings(5).Single();
            Assert.Equal((4, 1, 2), (coupling.CouplingAxisNumber, coupling.CouplingFactor.Numerator, coupling.CouplingFactor.Denominator));
            Assert.Null(machineDat.GetDeltaWorkspace());
            Assert.True(files.RobcorDat.Data.IsDynamicModelActive());
        }
    }
}
