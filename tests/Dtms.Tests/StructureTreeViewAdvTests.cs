using System.ComponentModel;
using Moq;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.ObjectStoreViews;
using Xunit;

namespace Dtms.Tests
{
    /// <summary>
    /// 109's structure tree view (its inner SyritiaTreeViewAdv) on a structure provider.
    /// </summary>
    public class StructureTreeViewAdvTests
    {
        /// <summary>
        /// Disposing the tree tells the provider that each shown object is removed, so no change handlers stay attached.
        /// </summary>
        [Fact]
        public void DisposingTheTreeRemovesItsNodesFromTheProvider()
        {
            object root = new object();
            var provider = new Mock<IStructureProvider>();
            provider.Setup(p => p.GetNodeObject(root)).Returns(root);
            var view = new StructureTreeViewAdv { StructureProvider = provider.Object };
            view.RootObject = root;
            provider.Verify(p => p.NodeAdded(root, It.IsAny<PropertyChangedEventHandler>(), It.IsAny<ListChangedEventHandler>()), Times.Once());

            view.Dispose();

            provider.Verify(p => p.NodeRemoved(root, It.IsAny<PropertyChangedEventHandler>(), It.IsAny<ListChangedEventHandler>()), Times.Once());
        }
    }
}
