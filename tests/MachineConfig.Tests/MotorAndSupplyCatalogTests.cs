/*
 * Checks the motor, servo and supply catalogs. Motor and servo XML files in two folders are paired
 * by name into motor variants, and file names are parsed into converter type, current, voltage,
 * special variant and version. Supply files must find their servo file, and catalogs saved into a
 * zip archive must keep their version and metadata. Folder tests write under a temporary root
 * whose Motor and Servo subfolders the constructor creates and Dispose removes. Archive tests work
 * in a MemoryStream only.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Landalia.MachineConfig.Catalogs;
using Landalia.MachineConfig.Catalogs.Motors;
using Landalia.MachineConfig.Catalogs.Supply;
using Landalia.MachineConfig.Files;
using Landalia.MachineConfig.Model;
using Landalia.MachineConfig.Tools;
using Xunit;

namespace MachineConfig.Tests
{
    public class MotorAndSupplyCatalogTests : IDisposable
    {
        /// <summary>
        /// Default motor content: ID MG_160, encoder ratio [3/1] and three speed/torque points. The
        /// point 4000 with zero torque is listed after 4500 with zero torque.
        /// </summary>
        private const string MotorXml = "<Motor><MotorData ID=\"MG_160\"/><EncoderData RatioMotorEncoder=\"[3/1]\"/><SpeedTorqueData>"
            + "<SpeedTorque Speed=\"0\" Torque=\"10\"/><SpeedTorque Speed=\"4500\" Torque=\"0\"/><SpeedTorque Speed=\"4000\" Torque=\"0\"/></SpeedTorqueData></Motor>";

        private readonly string root = Path.Combine(Path.GetTempPath(), "mc-motors-" + Guid.NewGuid().ToString("N"));
        private readonly string motorDir;
        private readonly string servoDir;

        public MotorAndSupplyCatalogTests()
        {
            // Both subfolders exist before any test writes, since Write does not create folders.
            this.motorDir = Directory.CreateDirectory(Path.Combine(this.root, "Motor")).FullName;
            this.servoDir = Directory.CreateDirectory(Path.Combine(this.root, "Servo")).FullName;
        }

        public void Dispose() => Directory.Delete(this.root, true);

        /// <summary>
        /// Writes MotorXml unless other content is given, so a file passed no content, whatever its
        /// name, gets valid motor XML.
        /// </summary>
        private void Write(string directory, string name, string content = MotorXml) => File.WriteAllText(Path.Combine(directory, name), content);

        [Fact]
        public void MotorCatalogPairsTheMotorAndServoFilesOfAFolderIntoVariants()
        {
            // The motor and servo files share everything after the M_ or S_ prefix.
            Write(this.motorDir, "M_MG_160_KSP600-32-HT_400V_V2.xml");
            Write(this.servoDir, "S_MG_160_KSP600-32-HT_400V_V2.xml", "<Servo/>");

            using (var catalog = new MotorsDirectoryCatalog(this.motorDir, this.servoDir))
            {
                // MG_160 matches both the MotorData ID in the XML and the file name.
                Assert.Equal("MG_160", catalog.GetAllMotors().Single().MotorId);
                // A variant is addressed by the motor ID plus both file names.
                var variant = catalog.GetMotorVariant("MG_160", "M_MG_160_KSP600-32-HT_400V_V2.xml", "S_MG_160_KSP600-32-HT_400V_V2.xml");
                // KSP600-32 gives converter Ksp600 and current 32; 400V gives the voltage, HT the
                // special variant and V2 the version.
                Assert.Equal(ServoType.Ksp600, variant.ServoType);
                Assert.Equal((32, 400, "HT", 2), (variant.Current, variant.Voltage, variant.SpecialVariant, variant.Version));
                Assert.Equal(new Fraction { Numerator = 3, Denominator = 1 }, variant.RatioMotorEncoder);
                // From points at 0, 4500 and 4000, the expected 4000 is the last listed point, not
                // the highest speed.
                Assert.Equal(4000, variant.MaxSpeed);
                // MotorData and ServoData hold the files' text byte for byte.
                Assert.Equal(MotorXml, variant.MotorData.ToStringUtf8());
                Assert.Equal("<Servo/>", variant.ServoData.ToStringUtf8());
            }
        }

        [Fact]
        public void MotorCatalogPairsMotorAndServoFilesWhoseIdsDifferOnlyInCase()
        {
            // The servo file's ID is lower case.
            Write(this.motorDir, "M_MG_160_KSP40_400V_V1.xml");
            Write(this.servoDir, "S_mg_160_KSP40_400V_V1.xml", "<Servo/>");

            using (var catalog = new MotorsDirectoryCatalog(this.motorDir, this.servoDir))
            {
                var variant = catalog.GetMotorVariant("MG_160", "M_MG_160_KSP40_400V_V1.xml", "S_mg_160_KSP40_400V_V1.xml");
                // The variant keeps the motor file's casing, MG_160.
                Assert.Equal(("MG_160", "<Servo/>"), (variant.MotorId, variant.ServoData.ToStringUtf8()));
            }
        }

        [Fact]
        public void GroupingKeepsFilesWithoutCounterpartOrReadableNameApart()
        {
            // V1 has a servo counterpart and V3 has none. readme.txt has no readable name although
            // its content is valid motor XML. The XY servo file has no motor.
            Write(this.motorDir, "M_MG_160_KSP40_400V_V1.xml");
            Write(this.motorDir, "M_MG_160_KSP40_400V_V3.xml");
            Write(this.motorDir, "readme.txt");
            Write(this.servoDir, "S_MG_160_KSP40_400V_V1.xml");
            Write(this.servoDir, "S_XY_KSP20_400V_V1.xml");

            var result = MotorServoFileGrouping.Group(this.motorDir, this.servoDir);

            // Only MG_160 forms a group: its V1 pair goes into Files and the unmatched V3 into the
            // group's UnpairedMotorFiles. The other two files are listed as invalid on the result,
            // one per folder.
            var group = Assert.Single(result.Groups);
            Assert.Equal("M_MG_160_KSP40_400V_V1.xml", Assert.Single(group.Files).Motor.Name);
            Assert.Equal("M_MG_160_KSP40_400V_V3.xml", Assert.Single(group.UnpairedMotorFiles).Name);
            Assert.Equal("readme.txt", Assert.Single(result.InvalidMotorFiles).Name);
            Assert.Equal("S_XY_KSP20_400V_V1.xml", Assert.Single(result.InvalidServoFiles).Name);
        }

        /// <summary>
        /// Row traces. A_B keeps its inner underscore in the ID, and PDS takes its current, 40,
        /// from the next segment. KSPsr20 gives KspSr with current 20, and the segments HP and LT
        /// after the voltage join to "HP LT". KSP320-8 gives Ksp320 with current 8 after the dash.
        /// An unreadable name gives a null ID and variant, Undefined and -1. Yet M_X_KSPxx still
        /// yields version 2, so the version is read on its own.
        /// </summary>
        [Theory]
        [InlineData("M_A_B_PDS_40_480V_V1.xml", "A_B", ServoType.Pds, 40, 480, "", 1)]
        [InlineData("S_X_KSPsr20_400V_HP_LT_V4.xml", "X", ServoType.KspSr, 20, 400, "HP LT", 4)]
        [InlineData("S_X_KSP320-8_230V_V1.xml", "X", ServoType.Ksp320, 8, 230, "", 1)]
        [InlineData("Servo_KPP300_9.xml", null, ServoType.Undefined, -1, -1, null, -1)]
        [InlineData("M_X_KSPxx_400V_V2.xml", null, ServoType.Undefined, -1, -1, null, 2)]
        public void FileNameGivesIdConverterCurrentVoltageVariantAndVersion(string name, string id, ServoType type, int current, int voltage, string variant, int version)
        {
            // ServoFile parses M_ names too. The content factory returns null, and the asserted
            // values come from the name alone.
            var file = new ServoFile(name, () => null);

            Assert.Equal((id, type, current, voltage, variant, version), (file.Id, file.ServoType, file.Current, file.Voltage, file.SpecialVariant, file.Version));
        }

        [Fact]
        public void MotorFileWithoutSpeedTorquePointsFailsTheCatalog()
        {
            // Empty SpeedTorqueData: the pair is still made, and the error shows only when the
            // motor is read.
            Write(this.motorDir, "M_MG_160_KSP40_400V_V1.xml", "<Motor><SpeedTorqueData/></Motor>");
            Write(this.servoDir, "S_MG_160_KSP40_400V_V1.xml", "<Servo/>");

            using (var catalog = new MotorsDirectoryCatalog(this.motorDir, this.servoDir))
            {
                // The failure arrives wrapped in an AggregateException, so the message is checked
                // on its inner exception.
                var error = Assert.Throws<AggregateException>(() => catalog.GetMotor("MG_160"));
                Assert.Contains("no speed/torque points", error.InnerException.Message);
            }
        }

        [Fact]
        public void SupplyCatalogEmbedsTheServoFileALegacySupplyFileNames()
        {
            // Supply files sit in a folder per software version; GetSupplyVariant's "8.6" finds
            // this KSS8.6_PF folder.
            var kss = Directory.CreateDirectory(Path.Combine(this.root, "Supply", "KSS8.6_PF")).FullName;
            // The supply file names its servo file by an absolute path. The servo file is written
            // beside the supply file instead and must be found there by its name, S_KPP600_V1.xml.
            Write(kss, "KPP600_400V.xml", "<Supply><Config ServoFile=\"C:/ServoFile/S_KPP600_V1.xml\"/><Version><Info Version=\"1.0\"/></Version></Supply>");
            Write(kss, "S_KPP600_V1.xml", "<Servo/>");

            var catalog = new SupplyDirectoryCatalog(Path.Combine(this.root, "Supply"), new FilesCatalogBuilder());

            var variant = catalog.GetSupplyVariant("KPP600_400V", "8.6");
            Assert.Equal(("S_KPP600_V1.xml", "<Servo/>"), (variant.ServoDataName, variant.ServoData.ToStringUtf8()));
            // 400 comes from the _400V in the supply name.
            Assert.Equal(400, variant.Voltage);
        }

        [Fact]
        public void MotorCatalogSavedIntoAnArchiveKeepsItsMetaData()
        {
            using (var stream = new MemoryStream())
            {
                // leaveOpen true keeps the MemoryStream usable after the archive is disposed. The
                // write archive must be disposed before reading, because a zip archive in create
                // mode finishes its content on dispose.
                using (var builder = new MotorsCatalogBuilder { CatalogVersion = "2.0" })
                using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
                {
                    builder.MetaData["Owner"] = "Plant 1";
                    builder.Save(archive);
                }

                // Rewinds so the read archive sees the stream from its start.
                stream.Position = 0;
                using (var archive = new ZipArchive(stream, ZipArchiveMode.Read))
                {
                    // The version 2.0 and the Owner entry come back from the archive.
                    var information = new MotorsCatalog(archive).CatalogInformation;
                    Assert.Equal("2.0", information.Version);
                    Assert.Equal("Plant 1", information.MetaData["Owner"]);
                }
            }
        }

        [Fact]
        public void FilesCatalogSavedIntoAnArchiveKeepsItsMetaData()
        {
            using (var stream = new MemoryStream())
            {
                using (var builder = new FilesCatalogBuilder { CatalogVersion = "3.0" })
                using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
                {
                    builder.MetaData["Owner"] = "Plant 1";
                    // One file, so the read-back listing holds exactly one name.
                    builder.Add("a.txt", new byte[] { 1, 2, 3 });
                    builder.Save(archive);
                }

                stream.Position = 0;
                using (var archive = new ZipArchive(stream, ZipArchiveMode.Read))
                using (var catalog = new FilesCatalog(archive))
                {
                    Assert.Equal("3.0", catalog.CatalogInformation.Version);
                    Assert.Equal("Plant 1", catalog.CatalogInformation.MetaData["Owner"]);
                    Assert.Equal(new[] { "a.txt" }, catalog.GetAllFiles().Select(f => f.Name));
                }
            }
        }

        [Fact]
        public void SupplyNameWithoutPowerPartGivesNoBallastPower()
        {
            // KPP600.xml has no segment after the type, and -1 is the result when the name gives
            // no power.
            Assert.Equal(-1, SupplyFileNameParser.GetBallastResistorPackPower("KPP600.xml"));
        }
    }
}
