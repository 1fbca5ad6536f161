/*
 * Exercises the generated FDT XML classes through their readers and writers. A frame topology
 * feeds a parent-list answer into the parent lookup. Schema roots and types are written to text
 * and parsed back. Value equality and hash codes are checked on parameter types. Each test builds
 * its own input, so none depends on another; the only state outside a test is a temporary file,
 * which a finally block removes.
 */
using System.IO;
using System.Xml;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using Jigfdt.Fdt100;
using Xunit;

namespace Dtms.Tests
{
    public class FdtXmlTests
    {
        private const string Ns = "x-schema:DTMSystemTagListSchema.xml";

        /// <summary>
        /// Frame topology whose only answer is the parent list: every other query returns null or
        /// false, so the lookup under test can take its result only from GetParentNodes.
        /// </summary>
        private sealed class Topology : IFdtTopology
        {
            /// <summary>
            /// Returned for any system tag; the test replaces it between assertions to switch from
            /// a list of parents to a primary parent.
            /// </summary>
            public string Parents;

            public string GetChildNodes(string systemTag, string channelPath) => null;

            public IDtm GetDtmForSystemTag(string systemTag) => null;

            public string GetParentNodes(string systemTag) => this.Parents;

            public string CreateChild(string dtmInfo, string parentPath) => null;

            public string GetDtmInfoList() => null;

            public bool DeleteChild(string systemTag, string channelPath) => false;
        }

        [Fact]
        public void ParentLookupReadsTheFrameAnswerAndTakesTheLastParentOrThePrimaryOne()
        {
            var topology = new Topology
            {
                Parents = "<FDT xmlns='" + Ns + "'><DtmParentList><DtmSystemTagList>"
                          + "<DtmSystemTag systemTag='A'/><DtmSystemTag systemTag='B'/>"
                          + "</DtmSystemTagList></DtmParentList></FDT>"
            };
            // GetSystemTagOfParentForDtm is not a member of Topology, so it is an extension on the
            // frame interface. With parents A and B listed, it answers the last one, B, whatever
            // tag is asked about.
            Assert.Equal("B", topology.GetSystemTagOfParentForDtm("X"));

            // With no list but a primary parent element, the same call answers that parent's tag,
            // P.
            topology.Parents = "<FDT xmlns='" + Ns + "'><DtmParentList><DtmPrimaryParentSystemTag systemTag='P'/></DtmParentList></FDT>";
            Assert.Equal("P", topology.GetSystemTagOfParentForDtm("X"));
        }

        [Fact]
        public void ParseAndLoadFromFileReadTheSameRootAndWriteItBack()
        {
            var xml = "<FDT xmlns='" + Ns + "'><DtmChildList><DtmSystemTagList><DtmSystemTag systemTag='C1'/></DtmSystemTagList></DtmChildList></FDT>";
            // A random name in the temp folder keeps runs from sharing a file; the finally block
            // deletes it even when an assertion fails.
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.WriteAllText(file, xml);
            try
            {
                var loaded = BelneVel.Dtms.Common.Xml.DTMSystemTagListSchema.DTMSystemTagListRoot.Load(file);
                // The loaded root is written back to text and parsed again, so the assertion
                // passes only if both Load and the writer keep the child list and its tag.
                var reparsed = BelneVel.Dtms.Common.Xml.DTMSystemTagListSchema.DTMSystemTagListRoot.Parse(loaded.ToString());
                Assert.Equal("C1", reparsed.DtmChildList.DtmSystemTagList.DtmSystemTag[0].systemTag);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AnElementKeptWholeIsWrittenBackAndTheNextSiblingIsStillRead()
        {
            var xml = "<Alarm xmlns='x-schema:FDTDataTypesSchema.xml' alarmType='highAlarm'>"
                      + "<AlarmEnumerationEntries><Entry value='1'/></AlarmEnumerationEntries>"
                      + "<ChannelReferences/></Alarm>";
            var alarm = new Alarm();
            using (var reader = XmlReader.Create(new StringReader(xml)))
            {
                // Moves the reader past the document start onto the Alarm element, where ReadXml
                // begins.
                reader.MoveToContent();
                alarm.ReadXml(reader);
            }

            // ChannelReferences follows the element kept whole, so its being set shows the reader
            // carried on past AlarmEnumerationEntries.
            Assert.NotNull(alarm.ChannelReferences);
            var written = SerializerHelper.ToString(alarm);
            // The expected text uses the writer's form, with double quotes and a space before the
            // slash, not the single-quoted input, so the kept entries must go out through the XML
            // writer.
            Assert.Contains("<Entry value=\"1\" />", written);
            Assert.Contains("AlarmEnumerationEntries", written);
        }

        [Fact]
        public void AProgramInterfaceDocumentIsWritten()
        {
            var written = SerializerHelper.ToString(new BelneVel.Dtms.Common.Tci.Pid.PidRoot());

            Assert.Contains("<ProgramInterface", written);
        }

        [Fact]
        public void ASubmoduleKeepsItsParameterListThroughWriteAndRead()
        {
            var submodule = new BelneVel.Dtms.Common.Tci.Tpf.Submodule
            {
                Name = "S",
                ParameterList = new[] { new BelneVel.Dtms.Common.Tci.Tpf.Parameter { Name = "P", Value = "1" } }
            };

            var read = SerializerHelper.Parse<BelneVel.Dtms.Common.Tci.Tpf.Submodule>(SerializerHelper.ToString(submodule));

            Assert.Equal("1", Assert.Single(read.ParameterList).Value);
        }

        [Fact]
        public void AUserDefinedBusWritesItsCipNode()
        {
            var bus = new BelneVel.Dtms.Common.Xml.DTMParameterSchema.UserDefinedBus
            {
                cip_Node = new BelneVel.Dtms.Common.Xml.FDTCIPDTMParameterSchema.CIPNode { fdt_nodeId = "N1" }
            };

            Assert.Contains("CIPNode", SerializerHelper.ToString<BelneVel.Dtms.Common.Xml.DTMParameterSchema.UserDefinedBus>(bus));
        }

        [Fact]
        public void AnEniMailboxBuiltInCodeIsWritten()
        {
            var written = SerializerHelper.ToString<BelneVel.Dtms.Common.Xml.Eni.Mailbox>(new BelneVel.Dtms.Common.Xml.Eni.Mailbox());

            Assert.Contains("<Mailbox", written);
        }

        [Fact]
        public void NewMasterSlaveBusesCompareEqual()
        {
            // On classes, == compares references unless the type overloads it, so this holds only
            // through a value comparison of two empty buses.
            Assert.True(new BelneVel.Dtms.Common.Xml.DTMParameterSchema.MasterSlaveBus() == new BelneVel.Dtms.Common.Xml.DTMParameterSchema.MasterSlaveBus());
        }

        [Fact]
        public void ModulesDifferingInTheirModuleIdAreNotEqual()
        {
            var a = new BelneVel.Dtms.Common.Xml.DTMParameterSchema.Module { moduleId = 1, fdt_nodeId = "A" };
            var b = new BelneVel.Dtms.Common.Xml.DTMParameterSchema.Module { moduleId = 2, fdt_nodeId = "B" };

            // The modules differ in both moduleId and fdt_nodeId, yet once moduleId is 1 on both
            // they compare equal, so fdt_nodeId (A against B) takes no part in equality.
            Assert.NotEqual(a, b);
            b.moduleId = 1;
            Assert.Equal(a, b);
        }

        [Fact]
        public void EtherCatMailboxesCompareTheirFoE()
        {
            var a = new BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.Mailbox { FoE = new BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.FoE() };
            var b = new BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.Mailbox();

            // A null FoE against a set one makes the mailboxes differ; two separate empty FoE
            // objects then compare equal by value.
            Assert.NotEqual(a, b);
            b.FoE = new BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.FoE();
            Assert.Equal(a, b);
        }

        [Fact]
        public void EqualAoEInitCommandsHaveEqualHashCodes()
        {
            var a = new BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.AoEInitCmd { fdt_binData = new byte[] { 1, 2 } };
            var b = new BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema.AoEInitCmd { fdt_binData = new byte[] { 1, 2 } };

            // The byte arrays are separate instances with the same contents, so equality and the
            // hash code must both go by the bytes.
            Assert.Equal(a, b);
            Assert.Equal(a.GetHashCode(), b.GetHashCode());
        }

        [Fact]
        public void AUtcLoginTimeKeepsItsMomentThroughReadAndWrite()
        {
            var xml = "<FDTUserInformation xmlns='x-schema:FDTUserInformationSchema.xml' projectName='P' userName='U' userLevel='operator'"
                      + " loginTime='2020-01-01T10:00:00Z'/>";

            var info = SerializerHelper.Parse<BelneVel.Dtms.Common.Xml.FDTUserInformationSchema.FDTUserInformation>(xml);

            // The written attribute must keep the hour and the Z suffix, so the time is neither
            // shifted nor turned into local time between read and write.
            Assert.Contains("loginTime=\"2020-01-01T10:00:00Z\"", SerializerHelper.ToString<BelneVel.Dtms.Common.Xml.FDTUserInformationSchema.FDTUserInformation>(info));
        }

        [Fact]
        public void AnIOChannelKeepsTheDateAndTimeTypeThroughWriteAndRead()
        {
            // XmlSerializer writes an optional value-type member only when its Specified flag is
            // true; without it, DataType would be left out and read back as the enum default.
            var channel = new BelneVel.Dtms.Common.Xml.Kdml.IOChannel
            {
                DataType = BelneVel.Dtms.Common.Xml.Kdml.IecDataType.DATEANDTIME,
                DataTypeSpecified = true
            };

            var read = SerializerHelper.Parse<BelneVel.Dtms.Common.Xml.Kdml.IOChannel>(SerializerHelper.ToString<BelneVel.Dtms.Common.Xml.Kdml.IOChannel>(channel));

            Assert.Equal(BelneVel.Dtms.Common.Xml.Kdml.IecDataType.DATEANDTIME, read.DataType);
        }

        [Fact]
        public void AnFdcmlDatatypeReadsAnUnsigned64Value()
        {
            // The child element's name, unsigned64, decides which type Value is read as.
            var datatype = SerializerHelper.Parse<BelneVel.Dtms.Common.Xml.Fdcml.DataType>("<datatype><unsigned64 WinVT='x'/></datatype>");

            Assert.IsType<BelneVel.Dtms.Common.Xml.Fdcml.Unsigned64>(datatype.Value);
        }

        [Fact]
        public void AnFdcmlArrayReadsTheFourByteTimeOfDayType()
        {
            // The attribute text timeOfDay4 maps onto the enum member TimeOfDay4.
            var array = SerializerHelper.Parse<BelneVel.Dtms.Common.Xml.Fdcml.Array>("<array embeddedDatatype='timeOfDay4'/>");

            Assert.Equal(BelneVel.Dtms.Common.Xml.Fdcml.EmbeddedDatatype.TimeOfDay4, array.EmbeddedDatatype);
        }
    }
}
