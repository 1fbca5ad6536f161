using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.Dtms.Profinet;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeNodes;
using BelneVel.FieldbusMerge.Model.Profinet.MergeNodes;
using BelneVel.Merge;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using Xunit;

namespace Dtms.Tests
{
    public class FieldbusMergeTests
    {
        /// <summary>
        /// Two bus configurations of a project: the target has a PROFINET controller with an empty network, the source
        /// the same controller with a GSDML device on it. The merge tree finds the PROFINET network different and the
        /// device only in the source (Add); merging that difference puts a copy of the device on the target's network.
        /// </summary>
        [Fact]
        public void TheProfinetDeviceOnlyInTheSourceIsMergedIntoTheTargetNetwork()
        {
            Merge(false, (target, targetNetwork, device) =>
            {
                IDtmProxy merged = Assert.IsAssignableFrom<IDtmProxy>(Assert.Single(targetNetwork.Children));
                Assert.Equal(device.ClassId, merged.ClassId);
                Assert.NotSame(device, merged);
                Assert.True(target.EnsureIsInitialized(merged));
                Assert.Equal("DAP1", Assert.IsType<GenericProfinetDeviceDtm>(merged.EncapsulatedObject).DeviceAccessPointItem.ID);
            });
        }

        /// <summary>
        /// A device only in the target's network is to be removed (Remove); merging takes it off the network.
        /// </summary>
        [Fact]
        public void TheProfinetDeviceOnlyInTheTargetIsRemovedByTheMerge()
        {
            Merge(true, (target, targetNetwork, device) => Assert.Empty(targetNetwork.Children));
        }

        private static void Merge(bool deviceInTarget, Action<ISyritiaFdtContainer, IFdtChannelProxy, IDtmProxy> check)
        {
            string gsdmlFolder = Path.Combine(FdtPaths.DeviceDescriptionPath, "GSDML");
            string gsdml = Path.Combine(gsdmlFolder, ProfinetDtmTests.GsdmlName);
            string targetFolder = Path.Combine(Path.GetTempPath(), "MergeTarget" + Guid.NewGuid().ToString("N"));
            string sourceFolder = Path.Combine(Path.GetTempPath(), "MergeSource" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(targetFolder);
            Directory.CreateDirectory(sourceFolder);
            Directory.CreateDirectory(gsdmlFolder);
            File.WriteAllText(gsdml, ProfinetDtmTests.Gsdml());
            try
            {
                using (var targetFramework = ProfinetDtmTests.StartFramework(targetFolder))
                using (var sourceFramework = ProfinetDtmTests.StartFramework(sourceFolder))
                {
                    ISyritiaFdtContainer target = NewProjectWithController(targetFramework, out IFdtChannelProxy targetNetwork);
                    ISyritiaFdtContainer source = NewProjectWithController(sourceFramework, out IFdtChannelProxy sourceNetwork);
                    ISyritiaFdtContainer withDevice = deviceInTarget ? target : source;
                    var device = (IDtmProxy)ProfinetDtmTests.CatalogEntry(withDevice, typeof(GenericProfinetDeviceDtm)).Clone();
                    Assert.True(withDevice.AddChild(deviceInTarget ? targetNetwork : sourceNetwork, device));
                    Assert.True(withDevice.EnsureIsInitialized(device));

                    var root = new RootFieldbusMergeNode(TreeOf(target), TreeOf(source));
                    root.InitializeChildrenList();

                    var network = Assert.IsType<ProfinetMergeNode>(Assert.Single(root.Children));
                    Assert.True(network.AreConfigurationsDifferent);
                    var deviceNode = Assert.Single(network.Children.OfType<ProfinetDtmMergeNode>());
                    Assert.Equal(deviceInTarget ? MergeAction.Remove : MergeAction.Add, deviceNode.GetMergeAction());

                    foreach (IDtmMergeActionTask task in network.GetMergeActionTask())
                    {
                        Assert.True(task.CanExecuteMerge());
                        task.ExecuteMerge()?.Invoke();
                    }

                    check(target, targetNetwork, device);
                }
            }
            finally
            {
                File.Delete(gsdml);
                Directory.Delete(targetFolder, true);
                Directory.Delete(sourceFolder, true);
            }
        }

        private static ISyritiaFdtContainer NewProjectWithController(SyritiaComponentFramework framework, out IFdtChannelProxy network)
        {
            var mediator = framework.GetService<IFdtMediator2>();
            var container = framework.GetService<ISyritiaFdtContainer>();
            mediator.SilentUpdateCatalog(true);
            mediator.NewProject();
            var controller = (IDtmProxy)ProfinetDtmTests.CatalogEntry(container, typeof(ProfinetCommunicationDtm)).Clone();
            Assert.True(container.AddChild(container.Project, controller));
            Assert.True(container.EnsureIsInitialized(controller));
            network = Assert.IsAssignableFrom<IFdtChannelProxy>(Assert.Single(controller.Children));
            return container;
        }

        /// <summary>
        /// The DTM tree of the container's project as the merge reads it (project, bus masters, devices).
        /// </summary>
        private static IDtmTreeNodeProxy TreeOf(ISyritiaFdtContainer container)
        {
            var root = new DtmTreeNode { DtmProxy = (IDtmProxy)container.Project };
            root.DtmProxyParametersAsString = root.DtmProxy.GetParametersAsString();
            Fill(root.Nodes, container.Project.Children.Cast<IDtmProxy>());
            return new DtmTreeNodeProxy(dtm => null, root);
        }

        private static void Fill(ICollection<IDtmTreeNode> nodes, IEnumerable<IDtmProxy> dtms)
        {
            foreach (IDtmProxy dtm in dtms)
            {
                var node = new DtmTreeNode { DtmProxy = dtm, DtmProxyParametersAsString = dtm.GetParametersAsString(), DtmSystemTag = dtm.SystemTag };
                nodes.Add(node);
                Fill(node.Nodes, dtm.DtmChildren);
            }
        }
    }
}
