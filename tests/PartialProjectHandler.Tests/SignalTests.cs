/*
 * Tests Signal.GetResourceListAndIndex. It splits the part after "Items#" into a list name and a
 * trailing number, maps the two constant signal names in either case to the list "Signal" with
 * indexes 1025 and 1026, and rejects a name with no Items part by returning false, null and -1.
 */
using System.Xml.Linq;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;
using Xunit;

namespace PartialProjectHandler.Tests
{
    public class SignalTests
    {
        [Fact]
        public void ResourceListAndIndexComeFromTheItemsPart()
        {
            // "Outputs5" splits into the letters "Outputs" and the number 5.
            Assert.True(Signal.GetResourceListAndIndex("KrcIo/Items#Outputs5", out string list, out int index));
            Assert.Equal("Outputs", list);
            Assert.Equal(5, index);
        }

        [Fact]
        public void ConstantSignalsMapToPredefinedIndexes()
        {
            Assert.True(Signal.GetResourceListAndIndex("KrcIo/Items#always_high", out string list, out int index));
            Assert.Equal("Signal", list);
            Assert.Equal(1025, index);
            Assert.True(Signal.GetResourceListAndIndex("KrcIo/Items#ALWAYS_LOW", out _, out index));
            Assert.Equal(1026, index);
        }

        [Fact]
        public void NameWithoutItemsPartIsRejected()
        {
            Assert.False(Signal.GetResourceListAndIndex("KrcIo/Outputs5", out string list, out int index));
            Assert.Null(list);
            Assert.Equal(-1, index);
        }
    }
}
