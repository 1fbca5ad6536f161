/*
 * Tests three machine-data file formats: an INI brake-test file, a CMS parameter XML file and a
 * supply configuration XML element. Each test writes its input into a temporary folder. The field
 * initializer creates that folder, and Dispose deletes it recursively. xUnit builds a new instance
 * for every test, so each test gets its own folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Landalia.MachineConfig;
using Landalia.MachineConfig.Catalogs.Machines;
using Landalia.MachineConfig.Files;
using Landalia.MachineConfig.Files.CFCore;
using Landalia.MachineConfig.Io;
using Landalia.MachineConfig.Model;
using Xunit;

namespace MachineConfig.Tests
{
    public class MachineDataFilesTests : IDisposable
    {
        /// <summary>
        /// The GUID in the folder name keeps instances that run at the same time from sharing or
        /// deleting each other's files.
        /// </summary>
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "mc-mada-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose() => Directory.Delete(this.dir, true);

        /// <summary>
        /// The file is written before the proxy is returned, so a reader built from the proxy
        /// always finds the content.
        /// </summary>
        private FileInfoProxy Write(string name, string content)
        {
            File.WriteAllText(Path.Combine(this.dir, name), content);
            return new FileInfoProxy(Path.Combine(this.dir, name));
        }

        [Fact]
        public void BrakeTestIniIsReadAndWrittenBackWithItsComments()
        {
            // The input mixes a comment line, an upper-case section name, lower-case keys with
            // spaces around '=', and two boolean spellings ("TRUE" and "0").
            var text = "; brake test\r\n[BRAKE_TEST]\r\nSAFETY_FACTOR=1.5\r\n  axis_vel[1] = 30.0\r\nACTIVATED[1]=TRUE\r\nACTIVATED[2]=0\r\n; end\r\n";
            var ini = new MdrBrakeTestIni(Write("mdrBrakeTest.ini", text));

            // "TRUE" reads as true and "0" as false. GetAxisVel(1) finds the indented, lower-case
            // key "axis_vel[1]".
            Assert.Equal((1.5, 30.0, true, false), (ini.SafetyFactory.Value, ini.GetAxisVel(1).Value, ini.GetActivated(1).Value, ini.GetActivated(2).Value));
            // A key that is absent gives null rather than throwing.
            Assert.Null(ini.GetTravAngle(1));

            // The section is looked up as "brake_test" while the file says [BRAKE_TEST], so
            // section names match regardless of case.
            ini.Document["brake_test"]["TRAV_ANGLE[1]"] = "12.5";
            ini.Document.Save(Path.Combine(this.dir, "saved.ini"));

            var saved = new MdrBrakeTestIni(new FileInfoProxy(Path.Combine(this.dir, "saved.ini")));
            Assert.Equal(12.5, saved.GetTravAngle(1));
            var lines = File.ReadAllLines(Path.Combine(this.dir, "saved.ini"));
            // Saving keeps every comment and the original spacing and case. The new key goes at
            // the end of its section, before the trailing "; end" comment.
            Assert.Equal(new[] { "; brake test", "[BRAKE_TEST]", "SAFETY_FACTOR=1.5", "  axis_vel[1] = 30.0", "ACTIVATED[1]=TRUE", "ACTIVATED[2]=0", "TRAV_ANGLE[1]=12.5", "; end" }, lines);
        }

        [Fact]
        public void CmsParametersGiveValuesFramesAndFailOnMissingOnes()
        {
            var file = new MadaCmsParametersXmlFile(Write("Parameters.xml",
                "<Parameters AxisCount=\"6\"><Parameter Name=\"$WEIGHT\" Value=\"12.5\"/><Parameter Name=\"$POS\" Value=\"1 2 3\"/>"
                + "<Parameter Name=\"$ROT\" Value=\"90 0 0\"/><Parameter Name=\"$FILE\" File=\"x.xml\"/></Parameters>"));
            var parameters = new MadaCmsParamters(file);

            Assert.Equal(6, parameters.AxisCount);
            // "$FILE" carries a File attribute instead of Value, and it is left out of the
            // identifiers.
            Assert.Equal(new[] { "$WEIGHT", "$POS", "$ROT" }, parameters.ParameterIdentifiers);
            // The lookup is written as "$weight" against "$WEIGHT" and still matches.
            Assert.Equal(12.5, parameters.GetValue<double>("$weight"));
            // The key "$POS;$ROT" joins two parameters into one Frame: "1 2 3" fills X, Y and Z,
            // and "90 0 0" fills A.
            Assert.Equal(new Frame { X = 1, Y = 2, Z = 3, A = 90 }, parameters.GetValue<Frame>("$POS;$ROT"));
            // Asking for a value from a parameter that has no Value attribute throws
            // InvalidMachineConfigException.
            Assert.Throws<InvalidMachineConfigException>(() => parameters.GetValue<double>("$FILE"));
        }

        [Fact]
        public void SupplyConfigurationWrittenUnreadKeepsItsSupplies()
        {
            var configuration = new CFCoreSupplyConfigurationElement(XElement.Parse(
                "<SupplyConfiguration><Supply Name=\"A\"><WaggonDriverInterfaces/></Supply><Supply Name=\"B\"><WaggonDriverInterfaces/></Supply></SupplyConfiguration>"));

            // Nothing is read from the element before it is written back, and the written XML must
            // still hold both supplies.
            var written = configuration.ToXElement();

            // The supplies come out in their original order, A then B.
            Assert.Equal(new[] { "A", "B" }, written.Elements("Supply").Select(s => (string)s.Attribute("Name")));
        }
    }
}
