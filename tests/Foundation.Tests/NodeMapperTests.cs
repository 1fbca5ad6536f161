/*
 * Checks the node mapper: asynchronous mapping links each entry to the next one in the list as its
 * only sibling and hands the same list to the callback. A second call while the first runs gets
 * Busy, and a null callback is rejected.
 */
using System.Collections.Generic;
using System.Threading;
using Xunit;
using ZenmeRia;

namespace Foundation.Tests
{
    public class NodeMapperTests
    {
        [Fact]
        public void MapNodesAsync_ChainsEachDeviceToTheNext_AndIsBusyMeanwhile()
        {
            List<MIREVELNodeMapEntry> map = new List<MIREVELNodeMapEntry>
            {
                new MIREVELNodeMapEntry(new MIREVELDevice { Name = "A" }, null),
                new MIREVELNodeMapEntry(new MIREVELDevice { Name = "B" }, null),
                new MIREVELNodeMapEntry(new MIREVELDevice { Name = "C" }, null),
            };
            MIREVELNodeMapper mapper = new MIREVELNodeMapper();
            ManualResetEvent done = new ManualResetEvent(false);
            List<MIREVELNodeMapEntry> result = null;

            // OK means mapping was started; the callback stores the result and releases the wait.
            Assert.Equal(MIREVELScanCode.OK, mapper.MapNodesAsync(map, m => { result = m; done.Set(); }));
            // The second call comes before the wait, so the first mapping is expected to be
            // running still.
            Assert.Equal(MIREVELScanCode.Busy, mapper.MapNodesAsync(map, m => { }));
            // The 10-second bound keeps a callback that never comes from hanging the test.
            Assert.True(done.WaitOne(10000));

            Assert.Same(map, result);
            // Chain A→B→C: the last entry has no sibling.
            Assert.Same(map[1], Assert.Single(map[0].Siblings));
            Assert.Same(map[2], Assert.Single(map[1].Siblings));
            Assert.Empty(map[2].Siblings);
        }

        [Fact]
        public void MapNodesAsync_RejectsAMissingCallback()
        {
            MIREVELNodeMapper mapper = new MIREVELNodeMapper();

            // A missing callback is reported by a code, not an exception.
            Assert.Equal(MIREVELScanCode.InvalidParameter, mapper.MapNodesAsync(new List<MIREVELNodeMapEntry>(), null));
        }
    }
}
