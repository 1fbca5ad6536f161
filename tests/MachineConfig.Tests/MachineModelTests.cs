/*
 * Tests the generated controller model. Controller.Parser.ParseFromFile reads a JSON file, and the
 * test checks nested values. The controller is written as formatted JSON and as binary, and each
 * is parsed back to an equal message. Further tests find FileReference messages nested at any
 * depth and check the exceptions raised for a missing file and for malformed JSON. The constructor
 * creates the temporary folder, and Dispose removes it.
 */
using System;
using System.IO;
using System.Linq;
using Google.Protobuf;
using Landalia.MachineConfig.Model;
using Xunit;

namespace MachineConfig.Tests
{
    public class MachineModelTests : IDisposable
    {
        /// <summary>
        /// Only the path is built here; the constructor creates the folder.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "mc-tests-" + Guid.NewGuid().ToString("N"));

        public MachineModelTests() => Directory.CreateDirectory(this.dir);

        public void Dispose() => Directory.Delete(this.dir, true);

        // A controller with a six-axis robot and one linear external axis, as the model's JSON file holds it.
        private const string ControllerJson = @"{
  ""name"": ""Cell1"", ""controllerType"": ""CONTROLLER_TYPE_KRC4_DEFAULT"", ""firmwareType"": ""FIRMWARE_TYPE_KSS"", ""firmwareVersion"": ""8.7.0"",
  ""supplyVoltage"": ""SUPPLY_VOLTAGE_N400"",
  ""machines"": [
    { ""id"": ""R1"", ""variant"": { ""name"": ""ROBOT_6"", ""robotProperties"": { ""trafoName"": ""ROBOT_6"", ""stiffTab"": { ""id"": ""f1"", ""name"": ""StiffTab.bin"" } },
      ""axes"": [ { ""number"": 1, ""properties"": { ""axisType"": ""AXIS_TYPE_ROTATORY"", ""maximumJerk"": 5000.5 },
                    ""masterDrive"": { ""motorServoData"": { ""motorId"": ""M1"", ""current"": 20, ""motorData"": { ""id"": ""f2"", ""name"": ""M1.xml"" } },
                                       ""properties"": { ""eko"": { ""active"": true, ""motor"": { ""motorInertia"": 0.0012 } } } },
                    ""dynamicData"": { ""gear"": { ""speedTorque"": [ { ""speed"": 100, ""torque"": 250 } ] } } } ] } },
    { ""id"": ""E1"", ""variant"": { ""name"": ""LINEAR_UNIT"", ""externalKinematicProperties"": { ""linearUnitMetadata"": { ""carriageWeight"": 120 } },
      ""axes"": [ { ""number"": 1, ""properties"": { ""axisType"": ""AXIS_TYPE_LINEAR"" } } ] } } ],
  ""relations"": [ { ""type"": ""MACHINE_RELATION_TYPE_COUPLED_VIA_BUS"", ""parentVariantId"": ""R1"", ""childVariantId"": ""E1"" } ]
}";

        /// <summary>
        /// Every test writes its own copy of the JSON into its own folder before parsing it.
        /// </summary>
        private string WriteControllerJson()
        {
            var path = Path.Combine(this.dir, "Controller.json");
            File.WriteAllText(path, ControllerJson);
            return path;
        }

        [Fact]
        public void ControllerLoadsFromItsFileAndIsWrittenBackUnchanged()
        {
            var controller = Controller.Parser.ParseFromFile(this.WriteControllerJson());

            Assert.Equal(2, controller.Machines.Count);
            var robot = controller.Machines[0].Variant;
            // The JSON enum name "AXIS_TYPE_ROTATORY" maps to AxisType.Rotatory.
            Assert.Equal(AxisType.Rotatory, robot.Axes[0].Properties.AxisType);
            Assert.Equal(5000.5, robot.Axes[0].Properties.MaximumJerk);
            // This value sits five messages deep: axes, masterDrive, properties, eko, motor.
            Assert.Equal(0.0012, robot.Axes[0].MasterDrive.Properties.Eko.Motor.MotorInertia);
            Assert.Equal(120, controller.Machines[1].Variant.ExternalKinematicProperties.LinearUnitMetadata.CarriageWeight);
            Assert.Equal(MachineRelationType.CoupledViaBus, controller.Relations.Single().Type);

            var jsonPath = Path.Combine(this.dir, "Written.json");
            controller.WriteFormattedJsonToFile(jsonPath);
            // Protobuf messages compare by value, so the parsed copy must match in every field.
            Assert.Equal(controller, Controller.Parser.ParseFromFile(jsonPath));

            var binaryPath = Path.Combine(this.dir, "Controller.bin");
            controller.WriteToFile(binaryPath);
            // The same ParseFromFile call reads the binary file back as well.
            Assert.Equal(controller, Controller.Parser.ParseFromFile(binaryPath));
        }

        [Fact]
        public void BracketsInsideAStringValueSurviveTheFormattedJson()
        {
            // Braces and brackets in a string value must not be taken as JSON structure when the
            // output is formatted.
            var controller = new Controller { Name = "Cell {1} [left]", FirmwareVersion = "8.7.0" };

            var jsonPath = Path.Combine(this.dir, "Written.json");
            controller.WriteFormattedJsonToFile(jsonPath);

            Assert.Equal("Cell {1} [left]", Controller.Parser.ParseFromFile(jsonPath).Name);
        }

        [Fact]
        public void FileReferencesAreFoundAtAnyDepthOfAVariant()
        {
            var controller = Controller.Parser.ParseFromFile(this.WriteControllerJson());

            // StiffTab.bin sits under robotProperties, and M1.xml sits deeper, under axes,
            // masterDrive, motorServoData and motorData.
            var names = controller.Machines[0].Variant.GetChildMessages<FileReference>().Select(f => f.Name).ToList();

            // The order of the search is not pinned, so both sides are sorted before comparing.
            Assert.Equal(new[] { "StiffTab.bin", "M1.xml" }.OrderBy(n => n), names.OrderBy(n => n));
            // GetUsages reports the field by its proto name, "stiff_tab", while the JSON uses
            // "stiffTab".
            Assert.Contains(FileReference.Descriptor.GetUsages(MachineVariant.Descriptor), f => f.Name == "stiff_tab");
        }

        [Fact]
        public void MissingOrInvalidFileTakesTheParseErrorPath()
        {
            Assert.Throws<FileNotFoundException>(() => Controller.Parser.ParseFromFile(Path.Combine(this.dir, "none.json")));

            var broken = Path.Combine(this.dir, "Broken.json");
            // "machines" holds a number where a list is expected, so parsing fails.
            File.WriteAllText(broken, @"{ ""name"": ""Cell1"", ""machines"": 5 }");
            Assert.Throws<InvalidProtocolBufferException>(() => Controller.Parser.ParseFromFile(broken));
        }
    }
}
