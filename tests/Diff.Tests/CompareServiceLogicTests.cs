/*
 * Compares two tuples with CompareServiceLogic and no typed comparers. Equal types yield one
 * Changed property, while differing item types mark the whole result Changed with Item1 reported
 * as Deleted.
 */
using System;
using System.Linq;
using BelneVel.CoreUtil.Logging;
using BelneVel.Diff.Components;
using BelneVel.Diff.DataContracts;
using Xunit;

namespace Diff.Tests
{
    public class CompareServiceLogicTests
    {
        [Fact]
        public void CompareWithoutProgressReporterComparesTheProperties()
        {
            var options = new CompareOptions(null, AccessRightsHandling.Ignore, null);
            var logic = new CompareServiceLogic(OutputWindow.GetInstance(), options, null, new TypedComparerDescription[0], 1);

            // Item1 holds 1 on one side and 2 on the other, so the single sub-result for Item1 is
            // Changed.
            var result = logic.Compare(Tuple.Create(1), Tuple.Create(2));

            var item = result.SubResults.Single();
            Assert.Equal("Item1", item.DisplayName);
            Assert.Equal(ChangeType.Changed, item.ChangeType);
        }

        [Fact]
        public void ObjectsOfSiblingTypesCompareAsChanged()
        {
            var options = new CompareOptions(null, AccessRightsHandling.Ignore, null);
            var logic = new CompareServiceLogic(OutputWindow.GetInstance(), options, null, new TypedComparerDescription[0], 1);

            // Tuple<int> and Tuple<string> share the property name but differ in type, and the
            // test expects Item1 as Deleted rather than Changed.
            var result = logic.Compare(Tuple.Create(1), Tuple.Create("1"));

            Assert.Equal(ChangeType.Changed, result.ChangeType);
            var item = result.SubResults.Single();
            Assert.Equal("Item1", item.DisplayName);
            Assert.Equal(ChangeType.Deleted, item.ChangeType);
        }
    }
}
