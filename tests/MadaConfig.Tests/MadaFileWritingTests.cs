using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using BelneVel.MadaConfiguration.Parsing;
using BelneVel.MadaConfiguration.Parsing.SimuAxis;
using Xunit;

namespace MadaConfig.Tests
{
    public class MadaFileWritingTests
    {
        /// <summary>
        /// Save a loaded Ctrl.xml: the document that 143's <c>NGCtrlFile</c> (made by the object store loader with
        /// path, stream and loader) writes holds the version, machine, controller and parameters that it was read with.
        /// </summary>
        [Fact]
        public void LoadedCtrlFileWritesItsSections()
        {
            const string Xml = "<CtrlParam><Version Label=\"V1\" /><Machine Name=\"M\" /><Controller Type=\"C\" />"
                               + "<GlobalParameter Name=\"G\" /><Parameter Name=\"P\"><Set Value=\"1\" /></Parameter></CtrlParam>";
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(Xml)))
            {
                var file = new NGCtrlFile("Ctrl.xml", stream, null);

                var root = file.CreateDocument().Root;

                Assert.Equal("CtrlParam", root.Name.LocalName);
                Assert.Equal(new[] { "Version", "Machine", "Controller", "GlobalParameter", "Parameter" }, root.Elements().Select(x => x.Name.LocalName));
                Assert.Equal("V1", (string)root.Element("Version").Attribute("Label"));
                Assert.Single(root.Element("Parameter").Elements("Set"));
            }
        }

        /// <summary>
        /// Write the axes of a loaded KRCAxes file: each axis keeps the one StandAlone child it was read with.
        /// </summary>
        [Fact]
        public void LoadedAxesAreWrittenWithOneStandAloneEach()
        {
            var axes = new KrcAxesAxesElement(XElement.Parse(
                "<Axes><Axis ID=\"1\"><StandAlone Name=\"A1\" /></Axis><Axis ID=\"2\"><StandAlone Name=\"A2\" /></Axis></Axes>"));

            var written = axes.ToXElement();

            Assert.Equal(new[] { "A1", "A2" }, written.Elements("Axis").SelectMany(x => x.Elements("StandAlone")).Select(x => (string)x.Attribute("Name")));
        }

        /// <summary>
        /// Save a loaded KRCAxes file: the document holds the version, axes, sensors, measure channels and brake test
        /// that it was read with.
        /// </summary>
        [Fact]
        public void LoadedKrcAxesFileWritesItsSections()
        {
            const string Xml = "<KRCAxes><Version Label=\"V1\" /><Axes><Axis ID=\"1\"><StandAlone Name=\"A1\" /></Axis></Axes>"
                               + "<Sensors /><MeasureChannels /><Braketest /></KRCAxes>";
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(Xml)))
            {
                var file = new KrcAxesFile("KRCAxes.xml", stream, null);

                var root = file.CreateDocument().Root;

                Assert.Equal(new[] { "Version", "Axes", "Sensors", "MeasureChannels", "Braketest" }, root.Elements().Select(x => x.Name.LocalName));
                Assert.Equal("V1", (string)root.Element("Version").Attribute("Label"));
                Assert.Equal("A1", (string)root.Element("Axes").Element("Axis").Element("StandAlone").Attribute("Name"));
            }
        }

        /// <summary>
        /// Write a loaded CFCore supply configuration whose supplies were never read: every supply is still written.
        /// </summary>
        [Fact]
        public void LoadedSupplyConfigurationKeepsItsSupplies()
        {
            var configuration = new CFCoreSupplyConfigurationElement(XElement.Parse(
                "<SupplyConfiguration><Supply><WaggonDriverInterfaces /></Supply><Supply><WaggonDriverInterfaces /></Supply></SupplyConfiguration>"));

            Assert.Equal(2, configuration.ToXElement().Elements("Supply").Count());
        }

        /// <summary>
        /// Save a loaded simulated axis file whose sections were never read: the document still holds the version,
        /// machine and axis data that it was read with.
        /// </summary>
        [Fact]
        public void LoadedSimuAxisFileWritesItsSections()
        {
            const string Xml = "<SimuAxis><Version Label=\"V1\" /><Machine Name=\"M\" /><AxisData /></SimuAxis>";
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(Xml)))
            {
                var file = new SimuAxisFile("SimuAxis.xml", stream, null);

                var root = file.CreateDocument().Root;

                Assert.Equal(new[] { "Version", "Machine", "AxisData" }, root.Elements().Select(x => x.Name.LocalName));
                Assert.Equal("V1", (string)root.Element("Version").Attribute("Label"));
                Assert.Equal("M", (string)root.Element("Machine").Attribute("Name"));
            }
        }

        /// <summary>
        /// Load a machine.dat in code page 1252 from a stream: its umlauts are read, not replaced.
        /// </summary>
        [Fact]
        public void LoadedDatFileKeepsItsCodePage1252Characters()
        {
            using (var stream = new MemoryStream(Encoding.GetEncoding(1252).GetBytes("; K\u00fchlung \u00b0C")))
            {
                var file = new UntouchedMadaFile("$machine.dat", stream, null);

                Assert.Equal("; K\u00fchlung \u00b0C", file.StringContent);
            }
        }
    }
}
