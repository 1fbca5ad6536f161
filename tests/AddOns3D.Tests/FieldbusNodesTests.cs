using System;
using System.Collections.ObjectModel;
using System.Linq;
using BelneVel.Atoms.Device;
using Caliburn.Micro;
using LanviTix.CellDiagram.Interfaces.Nodes;
using LanviTix.FieldBus.CellDiagramIntegration;
using Moq;
using Syritia.Components;
using Syritia.Fdt.Container;
using TelveVo.Create3D;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// 040's part of the cell diagram: below each controller of a cell with two controllers the
    /// fieldbus provider puts a fieldbus root; below the EtherCAT master of the FDT topology come its
    /// devices, one node per DTM, shown under the fieldbus category.
    /// </summary>
    public class FieldbusNodesTests
    {
        [Fact]
        public void EachControllerGetsAFieldbusRootAndTheEtherCatMasterListsItsDevice()
        {
            var device = Dtm("EK1100", "EK1100 DTM", Array.Empty<IDtmProxy>());
            var master = Dtm("EtherCAT", "EtherCAT Master DTM", new[] { device });

            var container = new Mock<ISyritiaFdtContainer>();
            var framework = new Mock<ISyritiaComponentFramework>();
            framework.Setup(f => f.GetService(typeof(ISyritiaFdtContainer))).Returns(container.Object);
            var application = new Mock<IApplication>();

            var getInstance = IoC.GetInstance;
            IoC.GetInstance = (type, key) =>
                type == typeof(IApplication) ? application.Object :
                type == typeof(ISyritiaComponentFramework) ? (object)framework.Object : null;
            try
            {
                var provider = new FieldbusNodeProvider();

                var controller1 = ControllerNode("KRC1");
                var controller2 = ControllerNode("KRC2");
                var root1 = (IFieldbusRootNode)provider.GetChildNodes(controller1.Object).Single();
                var root2 = (IFieldbusRootNode)provider.GetChildNodes(controller2.Object).Single();
                Assert.Same(controller1.Object.DeviceController, root1.DeviceController);
                Assert.Same(controller2.Object.DeviceController, root2.DeviceController);
                Assert.Equal("Fieldbus", root1.Name);

                var masterNode = new FieldbusNode(master, framework.Object);
                var deviceNode = (IFieldbusNode)provider.GetChildNodes(masterNode).Single();
                Assert.Same(device, deviceNode.DtmProxy);
                Assert.Equal("EK1100", deviceNode.Name);
                Assert.Equal("Fieldbus", deviceNode.Category);

                // Two nodes of the same DTM (same FDT tag) are one node of the diagram; the master is another.
                Assert.True(new FieldbusNode(device, framework.Object).Equals(deviceNode));
                Assert.False(masterNode.Equals(deviceNode));

                // A node the provider does not know gets no children.
                Assert.Empty(provider.GetChildNodes(new Mock<INode>().Object));
            }
            finally
            {
                IoC.GetInstance = getInstance;
            }
        }

        private static Mock<IControllerNode> ControllerNode(string name)
        {
            var deviceController = new Mock<IDeviceController>();
            var node = new Mock<IControllerNode>();
            node.SetupGet(n => n.Name).Returns(name);
            node.SetupGet(n => n.DeviceController).Returns(deviceController.Object);
            return node;
        }

        private static IDtmProxy Dtm(string name, string fdtTag, IDtmProxy[] children)
        {
            var dtm = new Mock<IDtmProxy>();
            dtm.SetupGet(d => d.Name).Returns(name);
            dtm.SetupGet(d => d.FdtTag).Returns(fdtTag);
            dtm.SetupGet(d => d.DtmChildren).Returns(new ReadOnlyCollection<IDtmProxy>(children));
            return dtm.Object;
        }
    }
}
