/*
 * Checks the safety PLC node provider of the cell diagram. For a controller node it builds the
 * controller's path from its parent through the object store's domain-object manager. It then asks
 * the PLC provider for a PLC at that path and, if one exists, returns one node wrapping it. Each
 * PlcAdded event raises StructureChanged once, and Dispose ends that.
 */
using System.Linq;
using BelneVel.Atoms.Device;
using LanviTix.CellDiagram.Interfaces.Nodes;
using LanviTix.SafetyPlc;
using Moq;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using TelveVo.Create3D;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// 189's part of the cell diagram: the safety PLC of a controller shows as a node below that
    /// controller, found by the controller's object store path; other controllers and other nodes get none.
    /// </summary>
    public class SafetyPlcNodeTests
    {
        [Fact]
        public void TheSafetyPlcNodeComesBelowItsOwnControllerOnly()
        {
            // Both controllers share this parent, so only the path the manager returns tells them
            // apart.
            var cell = new Mock<IDomainObject>().Object;
            var krc1 = Controller(cell);
            var krc2 = Controller(cell);
            var manager = new Mock<IDomainObjectManager>();
            manager.Setup(m => m.GetPath(cell, krc1)).Returns("Cell/KRC1");
            manager.Setup(m => m.GetPath(cell, krc2)).Returns("Cell/KRC2");
            var store = new Mock<IObjectStore>();
            store.SetupGet(s => s.DomainObjectManager).Returns(manager.Object);
            var framework = new Mock<ISyritiaComponentFramework>();
            // The provider reaches the domain-object manager only through the object store
            // service.
            framework.Setup(f => f.GetService(typeof(IObjectStore))).Returns(store.Object);

            var component = new Mock<ISimComponent>().Object;
            var plc = new Mock<ISafetyPlc>();
            plc.SetupGet(p => p.SimComponent).Returns(component);
            var plcProvider = new Mock<ISafetyPlcProvider>();
            // Only the KRC1 path is set up, so the PLC lookup for KRC2 gets Moq's default null.
            plcProvider.Setup(p => p.GetPlc("Cell/KRC1")).Returns(plc.Object);

            var provider = new SafetyPlcNodeProvider(plcProvider.Object, framework.Object);
            int structureChanges = 0;
            provider.StructureChanged += (s, e) => structureChanges++;

            // Single requires exactly one child node for KRC1. Its VisualObject is the PLC's
            // SimComponent.
            var node = (SafetyPclNode)provider.GetChildNodes(ControllerNode(krc1)).Single();
            Assert.Same(plc.Object, node.SafetyPlc);
            Assert.Same(component, node.VisualObject);
            Assert.Empty(provider.GetChildNodes(ControllerNode(krc2)));
            // A node that is not a controller node also yields no children.
            Assert.Empty(provider.GetChildNodes(new Mock<INode>().Object));

            // A PLC added anywhere makes the diagram ask again; after disposal it no longer does.
            plcProvider.Raise(p => p.PlcAdded += null, System.EventArgs.Empty);
            provider.Dispose();
            plcProvider.Raise(p => p.PlcAdded += null, System.EventArgs.Empty);
            // Two raises give one change, because the second comes after Dispose has unsubscribed
            // the provider.
            Assert.Equal(1, structureChanges);
        }

        /// <summary>
        /// Only Parent is set up, which is what the path lookup needs.
        /// </summary>
        private static IDeviceController Controller(IDomainObject parent)
        {
            var controller = new Mock<IDeviceController>();
            controller.SetupGet(c => c.Parent).Returns(parent);
            return controller.Object;
        }

        private static IControllerNode ControllerNode(IDeviceController controller)
        {
            var node = new Mock<IControllerNode>();
            // The provider gets the controller from the node through OriginalObject.
            node.SetupGet(n => n.OriginalObject).Returns(controller);
            return node.Object;
        }
    }
}
