/*
 * These tests check how controller signal indices are grouped per device and resource list, moved
 * as one block, and checked for overlap. The first test feeds hand-made Index objects to the
 * grouping. The second builds a group signal and connections from XML and wraps them in the real
 * view models. It then asks a moved group which target signals it would cover.
 */
using System.Linq;
using System.Xml.Linq;
using BelneVel.Atoms.Device;
using BelneVel.PartialProjectHandler.IoOffset;
using BelneVel.PartialProjectHandler.IoOffset.ConflictItem;
using BelneVel.PartialProjectHandler.IoOffset.KrcGroup;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;
using Xunit;

namespace PartialProjectHandler.Tests
{
    public class KrcGroupHandlerTests
    {
        /// <summary>
        /// A minimal editable index. ReplaceKrcIndex adds the given offset to KrcIndex, and each
        /// index counts as one signal.
        /// </summary>
        private sealed class Index : IEditableIndex
        {
            public Index(string device, string list, int krcIndex)
            {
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
            // "NoSuchList" names no predefined resource list, so this index joins no group.
            var unknown = new Index("Dev1", "NoSuchList", 1);
            int validations = 0;

            // The callback counts validations. Setting a new start later triggers exactly one.
            var groups = KrcGroupHandler.GroupKrcSignalsToGroups(new IEditableIndex[] { a1, a2, b, unknown }, () => validations++).ToList();

            // Dev1's two inputs make one group and Dev2's input another. The unknown list adds
            // none.
            Assert.Equal(2, groups.Count);
            IKrcGroup dev1 = groups.Single(g => g.DeviceNameForUi == "Dev1");
            Assert.Equal(PredefinedResourceList.DigitalInput, dev1.ResourceListName);
            // A group spans from the lowest to the highest member index, here 3 to 5.
            Assert.Equal(3, dev1.KrcStartIndex);
            Assert.Equal(5, dev1.KrcEndIndex);
            Assert.Same(dev1, a1.KrcGroup);
            Assert.Null(unknown.KrcGroup);

            dev1.KrcStartIndexNew = 7;
            // A new start shifts the whole span: 7 + (5 − 3) = 9.
            Assert.Equal(9, dev1.KrcEndIndexNew);
            Assert.Equal(1, validations);
            // With the new end at 9, the value 9 is accepted and 8, one below that end, is not.
            Assert.True(dev1.IsKrcGroupsInIoArea(9));
            Assert.False(dev1.IsKrcGroupsInIoArea(8));

            // Every member moves by the same offset, 7 − 3 = 4, so 3 becomes 7 and 5 becomes 9.
            dev1.ReplaceKrcIndex();
            Assert.Equal(new[] { 7, 9 }, new[] { a2.KrcIndex, a1.KrcIndex });
        }

        /// <summary>
        /// A source group of three inputs (1 to 3) moved to start at 10 covers 10 to 12; both target inputs it then
        /// covers, 10 and 12, are conflicts (each loses its connection when the move is taken).
        /// </summary>
        [Fact]
        public void AMovedGroupReportsEveryTargetSignalItCovers()
        {
            // The enum's name forms the member system names, such as
            // "KrcIoAdapter/Items#AnalogInputs1" for member 1.
            string list = PredefinedResourceList.AnalogInputs.ToString();
            var group = new Group(XElement.Parse("<GroupSignal><SignalProviderSystemName>KrcIoAdapter</SignalProviderSystemName>"
                + "<SystemName>#G#0001</SystemName><DisplayName>Group1</DisplayName><GroupMemberSystemNames>"
                + string.Concat(new[] { 1, 2, 3 }.Select(n => "<string>KrcIoAdapter/Items#" + list + n + "</string>"))
                + "</GroupMemberSystemNames></GroupSignal>"));
            var source = new EditableIndexKrcGroupVm(group, Connection("#G#0001", "Dev1").Signal2);
            IKrcGroup moved = Assert.Single(KrcGroupHandler.GroupKrcSignalsToGroups(new IEditableIndex[] { source }, null));
            // Three members starting at 10 cover 10 to 12.
            moved.KrcStartIndexNew = 10;
            // Targets 10 and 12 both fall inside 10 to 12. A target at 11 is left out, so the
            // result can only match if the handler compares against indices rather than relying on
            // the list being contiguous.
            var targets = new[] { 10, 12 }.Select(n =>
            {
                Connection connection = Connection("KrcIoAdapter/Items#" + list + n, "Dev2");
                return (IEditableIndex)new EditableIndexKrcSignalVm(connection.Signal1, connection.Signal2);
            }).ToList();

            // The expected list holds the very target objects, in their original order.
            Assert.Equal(targets, new ConflictWithoutOverloadingHandler(moved, targets).DetectConflicts());
        }

        /// <summary>A connection of the controller signal <paramref name="krcSignal"/> with an input of the device.</summary>
        private static Connection Connection(string krcSignal, string device)
        {
            // Signal1 is the controller side of the connection. Signal2 is the device input, named
            // after the device with "/Input1".
            return new Connection(XElement.Parse("<Connection>"
                + "<Signal1 SignalProviderSystemName=\"KrcIoAdapter\" SignalSystemName=\"" + krcSignal + "\" DisplayName=\"" + krcSignal + "\" />"
                + "<Signal2 SignalProviderSystemName=\"Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter\" SignalSystemName=\"" + device + "/Input1\" DisplayName=\"Input1\" DisplayPath=\"" + device + "/Input1\" />"
                + "</Connection>"));
        }
    }
}
