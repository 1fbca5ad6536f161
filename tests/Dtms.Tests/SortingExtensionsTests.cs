using System.Collections.ObjectModel;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure;
using Xunit;

namespace Dtms.Tests
{
    /// <summary>
    /// The topology editor sorts its port collections in place (104 <see cref="SortingExtensions"/>).
    /// </summary>
    public class SortingExtensionsTests
    {
        /// <summary>
        /// A value that occurs twice must not be taken back from a position that is already settled.
        /// </summary>
        [Fact]
        public void ACollectionWithADuplicateValueIsSorted()
        {
            var collection = new ObservableCollection<int> { 1, 3, 2, 1 };

            collection.Sort();

            Assert.Equal(new[] { 1, 1, 2, 3 }, collection);
        }
    }
}
