/*
 * Checks that robot machine data stored as a folder tree of KRL data files and XML files is read
 * into the configuration model. Each test writes files under its own temporary folder and points a
 * MadaTreeFileSystem at it. It then either reads the parsed data through MadaFiles or lets a
 * ModelProcessor fill a MachineVariant. On the processor path, OnlyFields is registered before the
 * tree mapper and narrows the model to the fields under test, and IgnoreUnhandledFields covers the
 * rest. The folder is removed recursively in Dispose.
 */
using System;
using System.IO;
using System.Linq;
using Landalia.MachineConfig.Catalogs;
using Landalia.MachineConfig.Catalogs.Machines;
using Landalia.MachineConfig.Catalogs.Machines.ModelProcessing;
using Landalia.MachineConfig.Io;
using Landalia.MachineConfig.Model;
using Xunit;

namespace MachineConfig.Tests
{
    public class MachineDataTreeTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name gives each test instance a tree of its own.
        /// </summary>
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "mc-tree-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose() => Directory.Delete(this.dir, true);

        /// <summary>
        /// Writes the two data files into the R1 subfolder, where the tree file system finds them,
        /// and returns them parsed. The mapper tests use it only for writing and build their own
        /// file system over the same folder.
        /// </summary>
        private MadaFiles WriteTree(string machineDat, string robcorDat)
        {
            Directory.CreateDirectory(Path.Combine(this.dir, "R1"));
            File.WriteAllText(Path.Combine(this.dir, "R1", "$machine.dat"), machineDat);
            File.WriteAllText(Path.Combine(this.dir, "R1", "$robcor.dat"), robcorDat);
            return new MadaFiles(new MadaTreeFileSystem(this.dir, null, null, null, false), false);
        }

        /// <summary>
        /// Six axes, but only axis 1 gets a gear ratio and software limits. The coupling table has
        /// one entry, row 5 column 4.
        /// </summary>
        private const string MachineDat =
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
                + "ENDDAT\r\n";

        /// <summary>
        /// Both switches are #STEP2; the tests expect this to mean the dynamic model is active.
        /// </summary>
        private const string RobcorDat =
                "DEFDAT  $ROBCOR PUBLIC\r\n"
                + "DECL ADAP_ACC $ADAP_ACC=#STEP2\r\n"
                + "DECL OPT_MOVE $OPT_MOVE=#STEP2\r\n"
                + "ENDDAT\r\n";

        [Fact]
        public void MachineAndRobotCorrectionDataAreReadFromTheTreeIntoTheModel()
        {
            var files = this.WriteTree(MachineDat, RobcorDat);

            var machineDat = files.MachineDat.Data;
            // $NUM_AX = 6 gives the six identifiers A1 to A6.
            Assert.Equal(new[] { "A1", "A2", "A3", "A4", "A5", "A6" }, machineDat.GetAxisIdentifiers(0));
            // Axis 1's bounds come from $SOFTN_END[1] and $SOFTP_END[1]: -185 to 185.
            Assert.Equal(new AxisRange { Lower = -185, Upper = 185 }, machineDat.GetSoftwareBounds(1));
            Assert.Equal(new Fraction { Numerator = -1, Denominator = 185 }, machineDat.GetMotorAxisGearRatio(1));
            // Reads row 5 of $COUP_COMP. Its single coupling names axis 4, the column, and keeps N
            // 1 and D 2 as numerator and denominator.
            var coupling = machineDat.GetAxisCouplings(5).Single();
            Assert.Equal((4, 1, 2), (coupling.CouplingAxisNumber, coupling.CouplingFactor.Numerator, coupling.CouplingFactor.Denominator));
            // The tree holds no delta workspace data, so this is null.
            Assert.Null(machineDat.GetDeltaWorkspace());
            Assert.True(files.RobcorDat.Data.IsDynamicModelActive());
        }
    
        [Fact]
        public void TheValueMapperFillsTheRobotsAxesAndCommonPropertiesFromTheTree()
        {
            // Two axes this time. Axis 2 gets bounds -5 to 140 and the only coupling,
            // $COUP_COMP[2,1], so axis 1 has none.
            this.WriteTree(
                "DEFDAT  $MACHINE PUBLIC\r\n"
                + "INT $NUM_AX=2\r\n"
                + "DECL FRA $RAT_MOT_AX[2]\r\n"
                + "$RAT_MOT_AX[1]={N -1,D 185}\r\n"
                + "$RAT_MOT_AX[2]={N 1,D 120}\r\n"
                + "REAL $SOFTN_END[2]\r\n"
                + "$SOFTN_END[1]=-185.0\r\n"
                + "$SOFTN_END[2]=-5.0\r\n"
                + "REAL $SOFTP_END[2]\r\n"
                + "$SOFTP_END[1]=185.0\r\n"
                + "$SOFTP_END[2]=140.0\r\n"
                + "DECL FRA $COUP_COMP[2,2]\r\n"
                + "$COUP_COMP[2,1]={N 1,D 2}\r\n"
                + "ENDDAT\r\n",
                RobcorDat);
            // Reads from the same folder; the memory files catalog builder starts with an empty
            // list.
            var mapper = new MadaTreeValueMapper(new MadaTreeFileSystem(this.dir, null, null, null, false),
                new MemoryFilesCatalogBuilder(new System.Collections.Generic.List<FileData>()), 0);
            // The tree holds $machine.dat and $robcor.dat only: fields read from other files are left out.
            var processor = new ModelProcessor { IgnoreUnhandledFields = true };
            // Every field on the path from the variant down to a value under test is listed. This
            // includes container fields such as Axes, CommonProperties and Axis.Properties, so the
            // tree mapper can reach the values inside them.
            processor.RegisterMapper(new OnlyFields(
                MachineVariant.Descriptor.FindFieldByNumber(MachineVariant.AxesFieldNumber),
                MachineVariant.Descriptor.FindFieldByNumber(MachineVariant.CommonPropertiesFieldNumber),
                MachineCommonProperties.Descriptor.FindFieldByNumber(MachineCommonProperties.UseDynamicModelFieldNumber),
                Axis.Descriptor.FindFieldByNumber(Axis.NumberFieldNumber),
                Axis.Descriptor.FindFieldByNumber(Axis.PropertiesFieldNumber),
                Axis.Descriptor.FindFieldByNumber(Axis.CouplingsFieldNumber),
                AxisProperties.Descriptor.FindFieldByNumber(AxisProperties.SoftwareBoundsFieldNumber),
                AxisProperties.Descriptor.FindFieldByNumber(AxisProperties.MotorAxisGearRatioFieldNumber)));
            // Registered after OnlyFields. The listed fields, which OnlyFields answers NotHandled,
            // are the ones this mapper fills.
            processor.RegisterMapper(mapper);

            var variant = new MachineVariant();
            processor.Process(variant);

            // Axis numbers 1 and 2 follow $NUM_AX = 2. Axes[1] is axis 2, with bounds from
            // $SOFTN_END[2] and $SOFTP_END[2].
            Assert.Equal(new[] { 1, 2 }, variant.Axes.Select(a => a.Number));
            Assert.Equal(new AxisRange { Lower = -5, Upper = 140 }, variant.Axes[1].Properties.SoftwareBounds);
            Assert.Equal(new Fraction { Numerator = -1, Denominator = 185 }, variant.Axes[0].Properties.MotorAxisGearRatio);
            // Axis 2 couples to axis 1 through $COUP_COMP[2,1]. Row 1 has no entry, so axis 1's
            // list is empty.
            Assert.Equal(1, variant.Axes[1].Couplings.Single().CouplingAxisNumber);
            Assert.Empty(variant.Axes[0].Couplings);
            // Set from the #STEP2 values in the robcor data.
            Assert.True(variant.CommonProperties.UseDynamicModel);
        }

        [Fact]
        public void TheValueMapperReadsTheOpeningAndClosingTimeOfTheAdditionalBrakeIntoTheirOwnFields()
        {
            // One axis only; the brake times are not in the KRL files but in the XML files written
            // next.
            this.WriteTree("DEFDAT  $MACHINE PUBLIC\r\nINT $NUM_AX=1\r\nENDDAT\r\n", RobcorDat);
            // The XML files go into Config\User\Common\Mada under the tree's root.
            string mada = Directory.CreateDirectory(Path.Combine(this.dir, "Config\\User\\Common", "Mada")).FullName;
            // KrcAxes.xml declares axis 1 as A1. NextGenDriveTech.xml points axis 1 to
            // CONFIG:/Mada/Axis1.xml, which must resolve to the Mada folder written here.
            // Axis1.xml holds the additional brake with OpenTime 20 and CloseTime 35.
            File.WriteAllText(Path.Combine(mada, "KrcAxes.xml"), "<KrcAxes><Axes><Axis ID=\"1\"><StandAlone Name=\"A1\"/></Axis></Axes></KrcAxes>");
            File.WriteAllText(Path.Combine(mada, "NextGenDriveTech.xml"), "<NextGenDriveTech><AxisConfig><Axis ID=\"1\" ConfigFile=\"CONFIG:/Mada/Axis1.xml\"/></AxisConfig></NextGenDriveTech>");
            File.WriteAllText(Path.Combine(mada, "Axis1.xml"), "<Axis><ToolMotor><AdditionalBrake OpenTime=\"20\" CloseTime=\"35\"/></ToolMotor></Axis>");
            var mapper = new MadaTreeValueMapper(new MadaTreeFileSystem(this.dir, null, null, null, false),
                new MemoryFilesCatalogBuilder(new System.Collections.Generic.List<FileData>()), 0);
            var processor = new ModelProcessor { IgnoreUnhandledFields = true };
            // The path to the brake times runs Axes, MasterDrive, Drive.Properties,
            // AdditionalBrake and then both time fields, and each step is listed.
            processor.RegisterMapper(new OnlyFields(
                MachineVariant.Descriptor.FindFieldByNumber(MachineVariant.AxesFieldNumber),
                Axis.Descriptor.FindFieldByNumber(Axis.MasterDriveFieldNumber),
                Drive.Descriptor.FindFieldByNumber(Drive.PropertiesFieldNumber),
                DriveProperties.Descriptor.FindFieldByNumber(DriveProperties.AdditionalBrakeFieldNumber),
                AdditionalBrakeProperties.Descriptor.FindFieldByNumber(AdditionalBrakeProperties.OpenTimeFieldNumber),
                AdditionalBrakeProperties.Descriptor.FindFieldByNumber(AdditionalBrakeProperties.CloseTimeFieldNumber)));
            processor.RegisterMapper(mapper);

            var variant = new MachineVariant();
            processor.Process(variant);

            var brake = variant.Axes.Single().MasterDrive.Properties.AdditionalBrake;
            // OpenTime and CloseTime each get their own value, 20 and 35, read as doubles.
            Assert.Equal((20d, 35d), (brake.OpenTime, brake.CloseTime));
        }

        /// <summary>Leaves every field but the given ones as it is (handled without a value).</summary>
        private class OnlyFields : IValueMapper
        {
            /// <summary>
            /// Descriptors of the fields let through; MapValue matches a descriptor against these
            /// elements.
            /// </summary>
            private readonly Google.Protobuf.Reflection.FieldDescriptor[] fields;

            public OnlyFields(params Google.Protobuf.Reflection.FieldDescriptor[] fields) => this.fields = fields;

            /// <summary>
            /// A listed field gives NotHandled, which leaves it to the tree mapper. Any other field
            /// is marked handled completely with no value written, so it keeps its default.
            /// </summary>
            public MappingResult MapValue(IProcessorContext context) =>
                this.fields.Contains(context.FieldDescriptor) ? MappingResult.NotHandled() : MappingResult.HandledCompletely();
        }
    }
}
