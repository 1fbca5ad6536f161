/*
 * Tests helpers around the generated model. These cover the descriptor files and their imports,
 * DirectoryData path handling and Combine, variant and target identifiers, and the order in which
 * an axis lists its drives.
 */
using System.Linq;
using Google.Protobuf;
using Landalia.MachineConfig.Model;
using Xunit;

namespace MachineConfig.Tests
{
    public class ModelExtensionsTests
    {
        [Fact]
        public void EveryFileDescriptorOfTheModelResolvesItsImports()
        {
            // Every type whose name ends in "Reflection" is taken to hold a static Descriptor
            // property, which is read through reflection.
            var files = typeof(Axis).Assembly.GetTypes().Where(t => t.Name.EndsWith("Reflection"))
                .Select(t => (Google.Protobuf.Reflection.FileDescriptor)t.GetProperty("Descriptor").GetValue(null)).ToList();

            // The count is pinned, so adding or removing a model file changes this number.
            Assert.Equal(16, files.Count);
            Assert.All(files, Assert.NotNull);
            // The Frame reached through Axis's imports is the same descriptor object as
            // Frame.Descriptor, so the imports resolve to shared instances.
            Assert.Same(Frame.Descriptor, AxisReflection.Descriptor.Dependencies.Single(d => d.Name == "Basic.proto").FindTypeByName<Google.Protobuf.Reflection.MessageDescriptor>("Frame"));
            Assert.Equal("Basic.proto", Frame.Descriptor.File.Name);
        }

        [Fact]
        public void GeneratedFilesLandInOneTreeAndCombineReplacesSameNamedFiles()
        {
            var root = new DirectoryData();
            var mada = root.CreateDirectory("Config/User/Common/Mada");
            // Backslashes and the upper-case "CONFIG" still land in the directory created with
            // slashes and "Config", as the Same check shows.
            var file = root.CreateFile(@"CONFIG\User\Common\Mada\SafeMaDaKinematics_R1.xml");
            file.Content = ByteString.CopyFromUtf8("abc");
            file.CalculateId();

            Assert.Same(mada.Files.Single(), file);
            // The id is computed from the content set before CalculateId, and the value for "abc"
            // is pinned.
            Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", file.Id);

            var generated = new DirectoryData();
            // The path is all lower case, yet it names the same file as the one above.
            generated.CreateFile("config/user/common/mada/SafeMaDaKinematics_R1.xml").Content = ByteString.CopyFromUtf8("new");
            generated.CreateFile("Controller.json");
            // With combineFiles false, a same-named file is replaced whole: its content becomes
            // "new". Controller.json is added at the root, and no second directory is made for the
            // lower-case path.
            root.Combine(generated, combineFiles: false);

            Assert.Equal(new[] { "Config" }, root.Directories.Select(d => d.Name));
            Assert.Equal("new", mada.Files.Single().Content.ToStringUtf8());
            Assert.Equal("Controller.json", root.Files.Single().Name);
        }

        [Fact]
        public void VariantIdentifiersMatchAcrossModelTypesAndUnreadableVersionsAreZero()
        {
            var variant = new MachineVariant
            {
                Name = "R1", ControllerGeneration = ControllerGeneration.Krc4, FirmwareType = FirmwareType.Kss,
                FirmwareVersion = "8.7.2", SupplyVoltage = SupplyVoltage.N400
            };

            Assert.Equal(variant.GetIdentifier(), variant.ToMachineVariantInformation().GetIdentifier());
            // Parsing "8.7.2" gives Major 8.
            Assert.Equal(8, variant.GetTargetIdentifier().FirmwareVersion.Major);
            // Only FirmwareType differs (Vss instead of Kss), and that is enough to make the
            // identifiers unequal.
            Assert.NotEqual(variant.GetIdentifier(), new MachineVariantIdentifier("R1", ControllerGeneration.Krc4, FirmwareType.Vss, "8.7.2", SupplyVoltage.N400));
            // An empty version string gives version 0.0 rather than an exception.
            Assert.Equal(new System.Version(0, 0), TargetIdentifier.For(ControllerGeneration.None, FirmwareType.None, "", SupplyVoltage.None).FirmwareVersion);
        }

        [Fact]
        public void AxisDrivesAreTheMasterThenItsSlavesDepthFirst()
        {
            var slave = new Drive { MotorServoData = new MotorServoData { MotorId = "S1" } };
            slave.SlaveDrives.Add(new Drive { MotorServoData = new MotorServoData { MotorId = "S2" } });
            var master = new Drive { MotorServoData = new MotorServoData { MotorId = "M" } };
            master.SlaveDrives.Add(slave);
            master.SlaveDrives.Add(new Drive { MotorServoData = new MotorServoData { MotorId = "S3" } });

            // The order is depth-first, master first: M, then S1 and its slave S2, then S3.
            Assert.Equal(new[] { "M", "S1", "S2", "S3" }, new Axis { MasterDrive = master }.GetAllDrives().Select(d => d.MotorServoData.MotorId));
            // An axis without a master drive yields no drives.
            Assert.Empty(new Axis().GetAllDrives());
        }
    }
}
