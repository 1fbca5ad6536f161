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

        private sealed class Topology : IFdtTopology
        {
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
            Assert.Equal("B", topology.GetSystemTagOfParentForDtm("X"));

            topology.Parents = "<FDT xmlns='" + Ns + "'><DtmParentList><DtmPrimaryParentSystemTag systemTag='P'/></DtmParentList></FDT>";
            Assert.Equal("P", topology.GetSystemTagOfParentForDtm("X"));
        }

        [Fact]
        public void ParseAndLoadFromFileReadTheSameRootAndWriteItBack()
        {
            var xml = "<FDT xmlns='" + Ns + "'><DtmChildList><DtmSystemTagList><DtmSystemTag systemTag='C1'/></DtmSystemTagList></DtmChildList></FDT>";
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.WriteAllText(file, xml);
            try
            {
                var loaded = BelneVel.Dtms.Common.Xml.DTMSystemTagListSchema.DTMSystemTagListRoot.Load(file);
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
                reader.MoveToContent();
                alarm.ReadXml(reader);
            }

            Assert.NotNull(alarm.ChannelReferences);
            var written = SerializerHelper.ToString(alarm);
            Assert.Contains("<Entry value=\"1\" />", written);
            Assert.Contains("AlarmEnumerationEntries", written);
        }
    }
}
