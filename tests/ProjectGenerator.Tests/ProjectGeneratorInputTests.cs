using System;
using System.IO;
using System.Linq;
using BelneVel.ProjectGenerator;
using BelneVel.ProjectGenerator.Parser;
using Xunit;

namespace ProjectGenerator.Tests
{
    /// <summary>
    /// The generator's order file and robot parts list parsers, and its log path without a settings file.
    /// </summary>
    public class ProjectGeneratorInputTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "ProjectGeneratorInputTests." + Guid.NewGuid().ToString("N"));

        public ProjectGeneratorInputTests()
        {
            Directory.CreateDirectory(this.folder);
        }

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// A line whose description is empty (ending in its tab) does not take the next line with it: both entries
        /// are read.
        /// </summary>
        [Fact]
        public void OrderFileLineWithoutDescriptionKeepsTheNextEntry()
        {
            string file = this.Write("000000000000000042.csv",
                "ZZBEST_SERNR_SCH\t000042\t\nMATNR_SCHRANK\t12345678\tKRC5 controller\t\nZZROBSER\t000777\t\n");

            var order = new AtdParser(null).Parse<AtdParameter>(file);

            Assert.Equal(new[] { "000042", "12345678", "KRC5 controller", "000777" },
                new[] { order.SerialNumberCabinet, order.MaterialNumberController, order.MaterialDescriptionController, order.SerialNumberRobot });
        }

        /// <summary>
        /// The robot parts follow the End_of_header line of a robot BSI file; each of them is read.
        /// </summary>
        [Fact]
        public void RobotPartsListReadsThePartsAfterTheHeader()
        {
            string file = this.Write("0087654321_KROB_BSI.csv",
                "Konfigurierbares Material;KR_TEST;\nEnd_of_header\nKR_0001;1234567;Robot KR TEST;\nKR_0002;7654321;Cable set 7 m;001\n");

            var robot = new BsiKRobParser(null).Parse<BsiKRobParameter>(file);

            Assert.Equal(new[] { "KR_0001 1234567 Robot KR TEST", "KR_0002 7654321 Cable set 7 m" },
                robot.RobotPartsList.Select(p => p.Id + " " + p.ArticleNumber + " " + p.Description));
        }

        /// <summary>
        /// The robot mechanics line of a KRC5 BSI header gives the variant's number and its name.
        /// </summary>
        [Fact]
        public void Krc5BsiHeaderReadsTheRobotMechanicsVariantNumberAndName()
        {
            string file = this.Write("0012345678_CO_C5_CO_BSI.csv",
                "Konfigurierbares Material;CO_C5_CO;\nMechanik;Robotermechanik;001;0087654321;KR TEST;\nEnd_of_header\n");

            var header = new BsiC5Parser().Parse<BsiParameter>(file).Header;

            Assert.Equal(new[] { "0087654321", "KR TEST" }, new[] { header.RobotMechanicalVariantNumber, header.RobotMechanicalVariantName });
        }

        /// <summary>
        /// Without a settings file and a log path argument, the log goes beside the project.
        /// </summary>
        [Fact]
        public void LogPathWithoutSettingsFollowsTheProjectName()
        {
            var environment = new GeneratorEnvironment().SetParameter(null, new ProjectGeneratorArguments { ProjectName = this.In("Cell1.wvs") });

            Assert.Equal(this.In("Cell1.log"), environment.LogPath);
        }

        private string In(string name)
        {
            return Path.Combine(this.folder, name);
        }

        private string Write(string name, string text)
        {
            string file = this.In(name);
            File.WriteAllText(file, text);
            return file;
        }
    }
}
