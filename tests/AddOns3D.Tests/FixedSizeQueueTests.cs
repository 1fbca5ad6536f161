using System.Collections.Generic;
using System.Collections.Specialized;
using LanviTix.Utils.Collections;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// The fixed-size queue of the LanviTix utilities (056) reports the oldest item it drops when full as removed,
    /// so a list that follows its change events holds what the queue holds.
    /// </summary>
    public class FixedSizeQueueTests
    {
        [Fact]
        public void AddingToAFullQueueReportsTheDroppedItemAsRemoved()
        {
            var queue = new FixedSizeQueue<string>(2);
            var mirror = new List<string>();
            queue.CollectionChanged += (s, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    foreach (string item in e.NewItems)
                    {
                        mirror.Add(item);
                    }
                }
                else if (e.Action == NotifyCollectionChangedAction.Remove)
                {
                    foreach (string item in e.OldItems)
                    {
                        mirror.Remove(item);
                    }
                }
            };

            queue.Add("a");
            queue.Add("b");
            queue.Add("c");

            Assert.Equal(new[] { "b", "c" }, mirror);
            Assert.Equal(mirror, queue);
        }
    }
}
