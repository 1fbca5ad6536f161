/*
 * Exercises the single-instance data access of StaticProfibusDeviceDtm after the frame's setup
 * steps. Items are listed, written and read as DtmVariables documents of the FDT data types
 * schema. Frame serves as both container and event sink and records only error messages. The
 * second test uses those messages to check that a text which is no XML is reported and rejected.
 */
using System.Collections.Generic;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.DTMInformationSchema;
using BelneVel.Dtms.Common.Xml.DTMInitSchema;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.ProfibusCP5614;
using Jigfdt.Fdt100;
using Xunit;

namespace Dtms.Tests
{
    public class DtmSingleItemAccessTests
    {
        /// <summary>
        /// The opening tag of a DtmVariables document; callers append the variable elements and the
        /// closing tag.
        /// </summary>
        private const string Items = "<DtmVariables xmlns='x-schema:FDTDataTypesSchema.xml' name='DtmVariables'>";

        private sealed class Frame : IFdtContainer, IDtmEvents
        {
            /// <summary>
            /// Filled by OnErrorMessage. Every other callback is ignored, and the lock and save
            /// requests always succeed.
            /// </summary>
            public readonly List<string> Errors = new List<string>();

            public IDtm GetDtmForSystemTag(string systemTag) => null;
            public string GetChildNodes(string systemTag, string channelPath) => null;
            public string GetParentNodes(string systemTag) => null;
            public string CreateChild(string dtmInfo, string parentPath) => null;
            public string GetDtmInfoList() => null;

            public bool DeleteChild(string systemTag, string channelPath) => false;
            public string GetXmlSchemaPath() => null;
            public bool LockDataSet(string systemTag) => true;
            public bool UnlockDataSet(string systemTag) => true;
            public bool SaveRequest(string systemTag) => true;
            public void OnApplicationClosed(string invokeId) { }
            public void OnErrorMessage(string systemTag, string errorMessage) => this.Errors.Add(errorMessage);
            public void OnFunctionChanged(string systemTag) { }
            public void OnInvokedFunctionFinished(string invokeId, bool success) { }
            public void OnOnlineStateChanged(string systemTag, bool onlineState) { }
            public void OnParameterChanged(string systemTag) { }
            public void OnPreparedToRelease(string systemTag) { }
            public void OnPreparedToReleaseCommunication(string systemTag) { }
            public void OnScanResponse(string invokeId, string response) { }
            public void OnStateChanged(string systemTag, string dtmState) { }
        }

        /// <summary>
        /// The frame's steps: the DTM gets its environment, then is initialised with a device type
        /// from its own information document.
        /// </summary>
        private static StaticProfibusDeviceDtm CreateDtm(Frame frame)
        {
            var dtm = new StaticProfibusDeviceDtm();
            // Environment runs first, giving the DTM its system tag and the frame, and only then
            // comes InitNew.
            Assert.True(((IDtm)dtm).Environment("Slave1", frame));
            var information = DTMInformationRoot.Parse(((IDtmInformation)dtm).GetInformation());
            // The first device type of the DTM's own information is the one initialised, so the
            // test needs no type name of its own.
            var init = new DTMInitRoot { fdt_DtmDeviceType = information.DtmInfo.DtmDeviceTypes[0].fdt_DtmDeviceType[0] };
            Assert.True(((IDtm)dtm).InitNew(init.ToString()));
            return dtm;
        }

        [Fact]
        public void ItemsAreTheDtmVariablesReadAndWrittenThroughTheParameterDocument()
        {
            var dtm = CreateDtm(new Frame());
            var access = (IDtmSingleInstanceDataAccess)dtm;

            Assert.Contains("name=\"SlaveNumber\"", access.GetItemList());
            Assert.Contains("name=\"SlaveName\"", ((IDtmDocumentation)dtm).GetDocumentation(null));

            var item = new DtmVariable
            {
                name = "SlaveNumber",
                Value = new Value { Variant = new Variant { dataType = dataType.unsigned, NumberData = new NumberData { number = 7 } } }
            };
            // Writing SlaveNumber as an unsigned 7 updates the DTM's property, and the answer
            // document names the written variable.
            string written = access.Write(SerializerHelper.ToString(new DtmVariables { name = "DtmVariables", DtmVariable = new[] { item } }));
            Assert.Equal(7u, dtm.SlaveNumber);
            Assert.Contains("name=\"SlaveNumber\"", written);

            // The request asks for IsActive and for an item the DTM does not have. The answer
            // holds only IsActive, leaving out both the unknown item and items not asked for, such
            // as SlaveNumber.
            string read = access.Read(Items + "<DtmVariable name='IsActive'/><DtmVariable name='NoSuchItem'/></DtmVariables>");
            Assert.Contains("name=\"IsActive\"", read);
            Assert.DoesNotContain("SlaveNumber", read);
            Assert.DoesNotContain("NoSuchItem", read);
        }

        [Fact]
        public void AnItemListThatIsNoDocumentIsReportedToTheFrameAndAnswersNull()
        {
            var frame = new Frame();
            var dtm = CreateDtm(frame);

            // A plain key=value text is no document, so Write returns null, the frame gets one
            // error message and SlaveNumber keeps 0.
            Assert.Null(((IDtmSingleInstanceDataAccess)dtm).Write("SlaveNumber=7"));
            Assert.Single(frame.Errors);
            Assert.Equal(0u, dtm.SlaveNumber);
        }
    }
}
