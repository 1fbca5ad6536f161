/*
 * Tests how editable I/O indexes are grouped by device and resource list. Index is a minimal
 * editable index: ReplaceKrcIndex adds the offset to its index, and it counts one signal. The test
 * groups four indexes and checks the range of the Dev1 group and the indexes' links back to it. It
 * then moves the group's start, checks the new end, the validation callback and the I/O area
 * check, and applies the move to the members.
 */
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.PartialProjectHandler.IoOffset;
using BelneVel.PartialProjectHandler.IoOffset.KrcGroup;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;
using Xunit;

namespace PartialProjectHandler.Tests
{
    public class KrcGroupHandlerTests
    {
        private sealed class Index : IEditableIndex
        {
            public Index(string device, string list, int krcIndex)
            {
                // The UI name and the device name are always the same in this double.
                DeviceNameForUi = FdtDeviceName = device;
                ResourceListName = list;
                KrcIndex = krcIndex;
            }

            public ISignal ConnectedSignal => null;
            public int KrcIndex { get; set; }
            public string KrcSignal { get; set; }
            public string FdtDeviceName { get; }
            public string ResourceListName { get; }
            public string SignalProviderSystemName => null;
            public string DeviceNameForUi { get; }
            public void ReplaceKrcIndex(int offset) => KrcIndex += offset;
            public int CountSignalsOffset() => 1;
            public IKrcGroup KrcGroup { get; set; }
        }

        [Fact]
        public void SignalsAreGroupedPerDeviceAndListAndMovedTogether()
        {
            var a1 = new Index("Dev1", "DigitalInput", 5);
            var a2 = new Index("Dev1", "DigitalInput", 3);
            var b = new Index("Dev2", "DigitalInput", 10);
            // "NoSuchList" is not a predefined resource list, so this index gets no group and its
            // KrcGroup stays null.
            var unknown = new Index("Dev1", "NoSuchList", 1);
            int validations = 0;

            // The callback only counts how often the grouping asks for validation.
            var groups = KrcGroupHandler.GroupKrcSignalsToGroups(new IEditableIndex[] { a1, a2, b, unknown }, () => validations++).ToList();

            Assert.Equal(2, groups.Count);
            IKrcGroup dev1 = groups.Single(g => g.DeviceNameForUi == "Dev1");
            Assert.Equal(PredefinedResourceList.DigitalInput, dev1.ResourceListName);
            // The group's range runs from the smallest member index to the largest: indexes 5 and
            // 3 give 3 to 5.
            Assert.Equal(3, dev1.KrcStartIndex);
            Assert.Equal(5, dev1.KrcEndIndex);
            Assert.Same(dev1, a1.KrcGroup);
            Assert.Null(unknown.KrcGroup);

            dev1.KrcStartIndexNew = 7;
            // Setting the new start to 7 keeps the width of 2, so the new end is 9; this one
            // change triggers exactly one validation.
            Assert.Equal(9, dev1.KrcEndIndexNew);
            Assert.Equal(1, validations);
            // The area check passes for a size of 9 and fails for 8, one below the new end.
            Assert.True(dev1.IsKrcGroupsInIoArea(9));
            Assert.False(dev1.IsKrcGroupsInIoArea(8));

            dev1.ReplaceKrcIndex();
            // The members shift by 7 - 3 = 4: a2 goes from 3 to 7 and a1 from 5 to 9.
            Assert.Equal(new[] { 7, 9 }, new[] { a2.KrcIndex, a1.KrcIndex });
        }
    }
}
