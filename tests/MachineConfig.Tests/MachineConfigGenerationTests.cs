/*
 * Builds a controller model in memory with one two-axis robot and one one-axis linear unit, and
 * runs MachineConfigFilesGeneratorService over it. GenerateAll returns a DirectoryData tree, which
 * Find walks by slash-separated path, and Xml parses a file's bytes so attributes and elements can
 * be compared as strings. The tests check copied resources, axis data, the kinematic chain, safety
 * kinematics, the protobuf model files and motion modes. They then change single values of the
 * model to reach the validation and generation exceptions.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Google.Protobuf;
using Landalia.MachineConfig.Catalogs.Components;
using Landalia.MachineConfig.Generators;
using Landalia.MachineConfig.Model;
using Xunit;

namespace MachineConfig.Tests
{
    public class MachineConfigGenerationTests
    {
        // A Sunrise cell: a two-axis robot mounted on the flange of a one-axis linear unit.
        private static Controller CreateController()
        {
            // Only the robot carries RobotProperties, with the trafo name, resource references and
            // dynamic motion mode. The Eko and DampTab references match the Ids and names of the
            // files added to Resources below.
            var robot = new MachineVariant
            {
                Name = "ROBOT_2",
                CommonProperties = new MachineCommonProperties { UseDynamicModel = true },
                RobotProperties = new RobotProperties
                {
                    TrafoName = "#LBR 2",
                    Eko = new FileReference { Id = "eko", Name = "EKOData.xml" },
                    DampTab = new FileReference { Id = "damp", Name = "DampTab.bin" },
                    MotionModes = new MotionModes { Dynamic = new MotionModeDynamic { Supported = true, Filter = 4 } }
                },
                Transformation = new MachineTransformation
                {
                    Flange = new Frame { Z = 126 },
                    Axes = { new AxisTransformation { X = 100, Z = 340 }, new AxisTransformation { Z = 200, A = 90 } }
                },
                Resources = new MachineResources()
            };
            // Resource files are copied unchanged, so the XML text and the three raw bytes are
            // compared directly with the generated files.
            robot.Resources.Files.Add(new FileData { Id = "eko", Name = "EKOData.xml", Content = ByteString.CopyFromUtf8("<EKO/>") });
            robot.Resources.Files.Add(new FileData { Id = "damp", Name = "DampTab.bin", Content = ByteString.CopyFrom(1, 2, 3) });
            for (int i = 1; i <= 2; i++)
            {
                // Both robot axes are rotatory with a 160 to 1 gear. Mg is 400 + i, so axis 1 gets
                // 401 and axis 2 gets 402, which lets the test tell the axes apart.
                robot.Axes.Add(new Axis
                {
                    Number = i,
                    Properties = new AxisProperties { AxisType = AxisType.Rotatory, MotorAxisGearRatio = new Fraction { Numerator = 160, Denominator = 1 } },
                    MasterDrive = new Drive { MotorServoData = new MotorServoData { MotorId = "M" + i, RatioMotorEncoder = new Fraction { Numerator = 1, Denominator = 1 } } },
                    DynamicData = new DynamicData
                    {
                        Gear = new DynamicDataGear { Ad = 0.5, Rh = 1.5, Rv = 2, Rz = 3, Mg = 400 + i, MgEm = 800, Jerk = 1000, TrqTol = 10, SpeedTorque = { new SpeedTorque { Speed = 100, Torque = 250 } } },
                        Motor = new DynamicDataMotor { S = 0.25 }
                    },
                    MotionModes = new AxisMotionModes { Path = new AxisMotionModePath { EkoActive = true, GearFrictionStatic = 0.7 } }
                });
            }

            // The linear unit has ExternalKinematicProperties instead of RobotProperties, and one
            // axis with an empty transformation.
            var linearUnit = new MachineVariant
            {
                Name = "KL_1",
                ExternalKinematicProperties = new ExternalKinematicProperties(),
                Transformation = new MachineTransformation { Flange = new Frame { X = 500, Z = 800, A = 90 }, Axes = { new AxisTransformation() } }
            };
            linearUnit.Axes.Add(new Axis
            {
                Number = 1,
                Properties = new AxisProperties { AxisType = AxisType.Linear, MotorAxisGearRatio = new Fraction { Numerator = 3, Denominator = 100 } },
                MasterDrive = new Drive { MotorServoData = new MotorServoData { MotorId = "M7", RatioMotorEncoder = new Fraction { Numerator = 1, Denominator = 1 } } }
            });

            // Machines are referenced by the Ids R1 and E1, and the relation links the variants
            // through these Ids.
            return new Controller
            {
                Name = "Cell1",
                FirmwareType = FirmwareType.Sunrise,
                FirmwareVersion = "2.0",
                Machines = { new MachineVariantReference { Id = "R1", Variant = robot }, new MachineVariantReference { Id = "E1", Variant = linearUnit } },
                Relations = { new MachineRelation { Type = MachineRelationType.AttachedToFlange, ParentVariantId = "R1", ChildVariantId = "E1" } }
            };
        }

        /// <summary>
        /// Each call builds a new service over an empty component list, so tests share no service
        /// state.
        /// </summary>
        private static MachineConfigFilesGeneratorService CreateService() => new MachineConfigFilesGeneratorService(new ComponentsCatalog(new ComponentList()));

        private static FileData Find(DirectoryData root, string path)
        {
            // The last segment is the file name and the earlier ones are directory names; Single
            // throws if a directory or file is missing or appears twice.
            var parts = path.Split('/');
            var directory = root;
            foreach (var part in parts.Take(parts.Length - 1))
            {
                directory = directory.Directories.Single(d => d.Name == part);
            }

            return directory.Files.Single(f => f.Name == parts.Last());
        }

        private static XElement Xml(DirectoryData root, string path) => Xml(Find(root, path));

        /// <summary>
        /// Parses the file's bytes as XML and returns the root element.
        /// </summary>
        private static XElement Xml(FileData file) => XDocument.Load(new System.IO.MemoryStream(file.Content.ToByteArray())).Root;

        /// <summary>
        /// Returns null for a missing attribute, so a missing value fails the equality check
        /// instead of throwing.
        /// </summary>
        private static string Attr(XElement element, string name) => element.Attribute(name)?.Value;

        [Fact]
        public void GenerateAllWritesTheControllersMachineDataFilesFromTheModel()
        {
            var controller = CreateController();

            DirectoryData root = CreateService().GenerateAll(controller);

            // Copied resources.
            Assert.Equal("<EKO/>", Find(root, "Config/Mada/EKOData.xml").Content.ToStringUtf8());
            Assert.Equal(new byte[] { 1, 2, 3 }, Find(root, "Config/User/Common/Mada/DampTab.bin").Content.ToByteArray());

            // Axis data: one Axis element per robot axis with the gear and motor limits.
            var axes = Xml(root, "Config/Mada/AxisData.xml").Elements("Axis").ToList();
            Assert.Equal(new[] { "1", "2" }, axes.Select(a => Attr(a, "Number")));
            // Axis 2 was built with Mg = 400 + 2.
            Assert.Equal("402", Attr(axes[1].Element("Gear").Element("DynamicLimits"), "Mg"));
            Assert.Equal("250", Attr(axes[0].Element("Gear").Element("TorqueCharLine").Element("SpeedTorque"), "Torque"));
            Assert.Equal("0.25", Attr(axes[0].Element("Motor").Element("DynamicLimits"), "S"));

            // Chain: the robot's first link is the linear unit's flange (turned 90 degrees about Z)
            // times the robot's first axis frame, so the robot's X offset of 100 points along Y.
            var chain = Xml(root, "Config/Mada/ChainData.xml").Element("Chain");
            var firstRobotLink = chain.Elements("Link").ElementAt(1).Element("Frame");
            // Expected values traced from the model: x is the linear unit's 500, y is the robot's
            // 100, z is 800 + 340 = 1140 and a is the linear unit's 90.
            Assert.Equal(new[] { "500", "100", "1140", "90", "0", "0" }, new[] { "x", "y", "z", "a", "b", "c" }.Select(n => Attr(firstRobotLink, n)));
            // The robot's flange Z of 126 becomes the frame from the chain's end to the flange.
            Assert.Equal("126", Attr(chain.Element("ChainToFlange").Element("Frame"), "z"));

            // Safety kinematics, one file per machine: joints with their axis type and gear ratio.
            XNamespace ns = "http://www.landalia.com/SafeMaDaKinematicsType/V1";
            // One safety kinematics file per machine: the robot's name is derived from its trafo
            // name, and the linear unit's from its Name, KL_1.
            var kinematics = Xml(root, "Config/User/Common/Mada/SafeMaDaKinematics_LBR_2.xml");
            var positions = kinematics.Element(ns + "positionData").Elements(ns + "axisPositionData").ToList();
            Assert.Equal(2, positions.Count);
            Assert.Equal("ROTATIONAL_AXIS", positions[0].Element(ns + "axisType").Value);
            // The second axis's motor-to-axis ratio numerator is the 160 set in the model.
            Assert.Equal("160", positions[1].Element(ns + "devicePositionData").Element(ns + "motorAxisRatio").Element(ns + "numerator").Value);
            var linearPosition = Xml(root, "Config/User/Common/Mada/SafeMaDaKinematics_KL_1.xml").Element(ns + "positionData").Element(ns + "axisPositionData");
            Assert.Equal("LINEAR_AXIS", linearPosition.Element(ns + "axisType").Value);

            // The model files: one binary variant per machine plus the controller's JSON.
            Assert.Equal(controller.Machines[0].Variant, MachineVariant.Parser.ParseFrom(Find(root, "R1.machine").Content));
            Assert.Contains("\"Cell1\"", Find(root, "Controller.json").Content.ToStringUtf8());

            // Motion modes are generated on request.
            var motionModes = Xml(CreateService().GenerateMotionModes(ControllerGenerationContext.Create(controller)));
            var device = motionModes.Element("Device");
            Assert.Equal("#LBR 2", Attr(device, "TrafoName"));
            // Both robot axes have EkoActive set; the static friction of 0.7 and the filter of 4
            // also come straight from the model.
            Assert.Equal(new[] { "true", "true" }, device.Element("MotionModePath").Elements("Axis").Select(a => Attr(a, "EKOActive")));
            Assert.Equal("0.7", Attr(device.Element("MotionModePath").Element("Axis").Element("Gear").Element("Friction"), "Static"));
            Assert.Equal("4", Attr(device.Element("MotionModeDynamic").Element("NewMotionFlt"), "Filter"));
        }

        [Fact]
        public void InvalidControllerDataTakesTheValidationPath()
        {
            var controller = CreateController();
            // The model uses 2.0; a version of just 2 is rejected as InvalidControllerVersion.
            controller.FirmwareVersion = "2";
            var error = Assert.Throws<MadaGenerationDataValidationException>(() => CreateService().GenerateAll(controller));
            Assert.Equal(DataValidationError.InvalidControllerVersion, error.Error);

            controller = CreateController();
            // A clone of the robot under another name and Id makes two robots, which validation
            // rejects; the linear unit alone never counted as a second robot.
            var secondRobot = controller.Machines[0].Variant.Clone();
            secondRobot.Name = "ROBOT_2B";
            controller.Machines.Add(new MachineVariantReference { Id = "R2", Variant = secondRobot });
            error = Assert.Throws<MadaGenerationDataValidationException>(() => CreateService().GenerateAll(controller));
            Assert.Equal(DataValidationError.MultipleRobotsDefined, error.Error);
        }

        [Fact]
        public void SafetyKinematicsWritesNegativeAnglesAndFractionalCoordinates()
        {
            var controller = CreateController();
            // Expected output: -90 becomes 270, -0.5 is written as the parts 0, -5 and 1, and one
            // third as 0, 333333333 and 9. So a value is split into whole part, fraction digits
            // and digit count, with the sign on the digits when the whole part is zero and one
            // third cut to nine digits.
            controller.Machines[0].Variant.Transformation.Flange = new Frame { X = -0.5, Y = 1.0 / 3, Z = 126, A = -90 };

            DirectoryData root = CreateService().GenerateAll(controller);

            XNamespace ns = "http://www.landalia.com/SafeMaDaKinematicsType/V1";
            var flange = Xml(root, "Config/User/Common/Mada/SafeMaDaKinematics_LBR_2.xml").Descendants(ns + "robotFlange").Single();
            Assert.Equal("270", flange.Element(ns + "A").Value);
            Assert.Equal(new[] { "0", "-5", "1" }, flange.Element(ns + "X").Elements().Select(e => e.Value));
            Assert.Equal(new[] { "0", "333333333", "9" }, flange.Element(ns + "Y").Elements().Select(e => e.Value));
        }

        [Fact]
        public void MissingDynamicLimitStopsTheAxisDataGeneration()
        {
            var controller = CreateController();
            // Setting the optional Mg of axis 2 to null leaves that gear limit missing, and
            // GenerateAll then fails with a MadaGenerationException whose message names Mg.
            controller.Machines[0].Variant.Axes[1].DynamicData.Gear.Mg = null;

            var error = Assert.Throws<MadaGenerationException>(() => CreateService().GenerateAll(controller));
            Assert.Contains("Mg", error.Message);
        }
    }
}
