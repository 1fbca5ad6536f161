using System;
using System.IO;
using System.Linq;
using BelneVel.Dtms.Profinet.Xml.Gsdml;
using Xunit;

namespace Dtms.Tests
{
    /// <summary>
    /// GSDML lists that the reader passes over (kept out of the model) do not take the element that follows them
    /// with them; the test file has no whitespace between its elements.
    /// </summary>
    public class ProfinetGsdmlListsTests
    {
        private static ISO15745Profile Load(string gsdml)
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file, gsdml);
            try
            {
                return ISO15745Profile.LoadFromFile(file);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// The modules an access point lists after its SlotList are read.
        /// </summary>
        [Fact]
        public void TheUseableModulesAfterASlotListAreRead()
        {
            var profile = Load(ProfinetDtmTests.Gsdml().Replace("<UseableModules>", "<SlotList><SlotItem SlotNumber=\"1\" TextId=\"T_In\"/></SlotList><UseableModules>"));
            var accessPoint = profile.ProfileBody.ApplicationProcess.DeviceAccessPointList[0];
            Assert.Equal(new[] { "M_In", "M_Out" }, accessPoint.UseableModules.Select(m => m.ModuleItemTarget));
        }

        /// <summary>
        /// The external texts that follow a LogBookEntryList are read.
        /// </summary>
        [Fact]
        public void TheExternalTextsAfterALogBookEntryListAreRead()
        {
            var profile = Load(ProfinetDtmTests.Gsdml().Replace("<ExternalTextList>",
                "<LogBookEntryList><LogBookEntryItem Status=\"1\"><ErrorCode2Value><Name TextId=\"T_Info\"/></ErrorCode2Value></LogBookEntryItem></LogBookEntryList><ExternalTextList>"));
            Assert.Equal(6, profile.ProfileBody.ApplicationProcess.ExternalTexts.PrimaryLanguage.Texts.Length);
        }

        /// <summary>
        /// A parameter record with a MenuList is followed by the next record of the same list.
        /// </summary>
        [Fact]
        public void TheRecordAfterARecordWithAMenuListIsRead()
        {
            var profile = Load(ProfinetDtmTests.Gsdml().Replace("FixedInSubslots=\"1\"><IOData/>",
                "FixedInSubslots=\"1\"><IOData/><RecordDataList>"
                + "<ParameterRecordDataItem Index=\"1\" Length=\"1\"><Name TextId=\"T_In\"/><MenuList><MenuItem ID=\"Menu1\"><Name TextId=\"T_In\"/></MenuItem></MenuList></ParameterRecordDataItem>"
                + "<ParameterRecordDataItem Index=\"2\" Length=\"1\"><Name TextId=\"T_Out\"/></ParameterRecordDataItem></RecordDataList>"));
            var accessPoint = profile.ProfileBody.ApplicationProcess.DeviceAccessPointList[0];
            Assert.Equal(new ushort[] { 1, 2 }, accessPoint.VirtualSubmoduleList[0].RecordDataList.ParameterRecordItems.Select(r => r.Index));
        }

        /// <summary>
        /// A module reference with UsedInSlots but no AllowedInSlots is completed to the used slot only, not also
        /// to slot 0 of the access point.
        /// </summary>
        [Fact]
        public void AModuleWithoutAllowedSlotsIsAllowedInItsUsedSlotOnly()
        {
            var profile = Load(ProfinetDtmTests.Gsdml().Replace("ModuleItemTarget=\"M_In\" AllowedInSlots=\"1..2\"", "ModuleItemTarget=\"M_In\""));
            var accessPoint = profile.ProfileBody.ApplicationProcess.DeviceAccessPointList[0];
            accessPoint.CreateImplicitData(profile.ProfileBody.ApplicationProcess.ModuleList);
            Assert.Equal(new ushort[] { 1 }, accessPoint.UseableModules[0].AllowedInSlots.Values);
        }
    }
}
