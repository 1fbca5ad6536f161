using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BelneVel.Atoms.Device;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.Profinet;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeNodes;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeNodes;
using BelneVel.FieldbusMerge.Model.EtherNetIP;
using BelneVel.FieldbusMerge.Model.Profinet.MergeNodes;
using BelneVel.FieldbusMerge;
using BelneVel.FieldbusMerge.ModelConnections;
using BelneVel.FieldbusMerge.ModelConnections.Common;
using BelneVel.FieldbusMerge.ModelConnections.Common.MergeNode;
using BelneVel.FieldbusMerge.ModelConnections.Profinet.MergeNode;
using BelneVel.FieldbusMerge.Utils;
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

        /// <summary>
        /// The merged target project is saved as the merge saves it (the container's DTMs save their data, the storage
        /// handler the FDT mediator offers writes the project file); read back through the handler into a new container,
        /// the merged device is on the network with its device access point.
        /// </summary>
        [Fact]
        public void TheMergedProjectIsSavedThroughTheStorageHandler()
        {
            Merge(false, (target, targetNetwork, device) =>
            {
                var storageHandler = Assert.IsAssignableFrom<IStorageHandler>(target.Site.GetService(typeof(IStorageHandler)));
                string file = Path.Combine(Path.GetTempPath(), "Merged" + Guid.NewGuid().ToString("N") + ".fdt");
                try
                {
                    target.SaveProject();
                    storageHandler.SaveProject(target.Project, file);

                    var mediator = (IFdtMediator2)target.Site.GetService(typeof(IFdtMediator2));
                    using (var reopened = (SyritiaFdtContainer)mediator.CreateFdtContainer(UserLevel.Engineer, target.Site))
                    {
                        reopened.LoadProject(storageHandler.LoadProject(file) as IProject);
                        var controller = Assert.IsAssignableFrom<IDtmProxy>(Assert.Single(reopened.Project.Children));
                        var network = Assert.IsAssignableFrom<IFdtChannelProxy>(Assert.Single(controller.Children));
                        var merged = Assert.IsAssignableFrom<IDtmProxy>(Assert.Single(network.Children));
                        Assert.True(reopened.EnsureIsInitialized(merged));
                        Assert.Equal("DAP1", Assert.IsType<GenericProfinetDeviceDtm>(merged.EncapsulatedObject).DeviceAccessPointItem.ID);
                    }
                }
                finally
                {
                    File.Delete(file);
                }
            });
        }

        /// <summary>
        /// The I/O connections of both projects' PROFINET controller (the project's VC connection list): the source has a
        /// controller input connected to a controller I/O that the target lacks. The connections merge tree finds the
        /// controller's connections different, and its merge task takes the source's connections onto the target's
        /// controller, which the target's connection list then writes.
        /// </summary>
        [Fact]
        public void AnIoConnectionOnlyInTheSourceIsMergedIntoTheTarget()
        {
            string targetFolder = Path.Combine(Path.GetTempPath(), "ConnTarget" + Guid.NewGuid().ToString("N"));
            string sourceFolder = Path.Combine(Path.GetTempPath(), "ConnSource" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(targetFolder);
            Directory.CreateDirectory(sourceFolder);
            try
            {
                using (var targetFramework = ProfinetDtmTests.StartFramework(targetFolder))
                using (var sourceFramework = ProfinetDtmTests.StartFramework(sourceFolder))
                {
                    ISyritiaFdtContainer target = NewProjectWithController(targetFramework, out _);
                    ISyritiaFdtContainer source = NewProjectWithController(sourceFramework, out _);
                    string targetTag = ((IDtmProxy)target.Project.Children[0]).SystemTag;
                    string sourceTag = ((IDtmProxy)source.Project.Children[0]).SystemTag;
                    File.WriteAllText(Path.Combine(targetFolder, "vc.cnl"), Connections(targetTag, 1));
                    File.WriteAllText(Path.Combine(sourceFolder, "vc.cnl"), Connections(sourceTag, 1, 2));
                    var targetConnections = new ProjectConnectionsInformation(targetFolder);

                    RootFieldbusMergeConnectionsNode root = null;
                    root = new RootFieldbusMergeConnectionsNode(new SignalResourceProvider(targetFramework.GetService<ICommonResourceService2>(), null, null), (node, tag, inTarget, fromTarget) => Partner(node, tag, inTarget, fromTarget),
                        new DtmConnectionsTreeNodeProxy<ISignal>(targetConnections, dtm => null, TreeRoot(target)),
                        new DtmConnectionsTreeNodeProxy<ISignal>(new ProjectConnectionsInformation(sourceFolder), dtm => null, TreeRoot(source)));
                    root.InitializeChildrenList();

                    IFieldbusMergeNode controllerNode = Find(root.Children, node => node is ProfinetMergeKrcConnectionsNode<ISignal>);
                    Assert.NotNull(controllerNode);
                    Assert.True(controllerNode.AreConfigurationsDifferent);
                    foreach (IDtmMergeActionTask task in controllerNode.GetMergeActionTask())
                    {
                        task.ExecuteMerge()?.Invoke();
                    }

                    targetConnections.WriteAll();
                    var written = new ProjectConnectionsInformation(targetFolder).FilterConnections(c => true).ToList();
                    Assert.Equal(2, written.Count);
                    Assert.Contains(written, c => c.Signal1.SystemName == targetTag + "/Input2" && c.Signal2.SystemName == "KrcIoAdapter/$IN[2]");
                }
            }
            finally
            {
                Directory.Delete(targetFolder, true);
                Directory.Delete(sourceFolder, true);
            }
        }

        /// <summary>
        /// A connection whose second signal is an input of a PROFINET controller is re-linked onto another controller as
        /// one whose first signal is: the device is switched first, so the signal names the other controller and its
        /// display path takes that controller's name ("PROFINET 2", which holds the first one's name) once.
        /// </summary>
        [Fact]
        public void ASecondSignalIsReParentedOntoTheNewControllerAsAFirstSignalIs()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ReParent" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                using (var framework = ProfinetDtmTests.StartFramework(folder))
                {
                    ISyritiaFdtContainer container = NewProjectWithController(framework, out _);
                    var oldController = (IDtmProxy)container.Project.Children[0];
                    var newController = (IDtmProxy)ProfinetDtmTests.CatalogEntry(container, typeof(ProfinetCommunicationDtm)).Clone();
                    Assert.True(container.AddChild(container.Project, newController));
                    oldController.Name = "PROFINET";
                    newController.Name = "PROFINET 2";
                    var connection = new Connection(XElement.Parse("<Connection>"
                        + "<Signal1 SignalProviderSystemName=\"KrcIoAdapter\" SignalSystemName=\"KrcIoAdapter/$IN[1]\" DisplayName=\"$IN[1]\" />"
                        + "<Signal2 SignalProviderSystemName=\"Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter\" SignalSystemName=\"" + oldController.SystemTag
                        + "/Input1\" DisplayName=\"Input1\" DisplayPath=\"PROFINET/Input1\" /></Connection>"));

                    ISignal moved = connection.ReParent(oldController, newController,
                        (tag, inTarget, fromTarget) => tag == oldController.SystemTag ? (fromTarget ? newController : oldController) : null).Signal2;

                    Assert.Equal(newController.SystemTag + "/Input1", moved.SystemName);
                    Assert.Equal("PROFINET 2/Input1", moved.DisplayPath);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// A tag collection made for a selection holds no tags before the first one is added.
        /// </summary>
        [Fact]
        public void ASelectionWithoutTagsContainsNone()
        {
            Assert.False(new ChildrenTagCollection(ChildrenTagCollectionSelection.Selection).Contains("Device1"));
        }

        /// <summary>
        /// A terminal only in the source (the target side is a placeholder) is merged with the add action, and its
        /// difference says that it is added.
        /// </summary>
        [Fact]
        public void ATerminalOnlyInTheSourceIsReportedAsAdded()
        {
            string folder = Path.Combine(Path.GetTempPath(), "TerminalSource" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                using (var framework = ProfinetDtmTests.StartFramework(folder))
                {
                    IDtmTreeNodeProxy source = Assert.Single(TreeOf(NewProjectWithController(framework, out _)).Nodes);
                    var node = new EtherCatTerminalMergeNode(null, new VirtualDtmTreeNodeProxy(source.Parent, source), source);

                    Assert.Equal(MergeAction.Add, node.GetMergeAction());
                    Assert.Equal(DifferenceInformationType.Added, Assert.Single(node.GetDifferenceInformation(type => true)).DiffType);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// A compared setting that is empty in the target and set in the source is a difference, shown with both values.
        /// </summary>
        [Fact]
        public void ASettingEmptyOnOneSideIsReportedAsDifferent()
        {
            var diff = Assert.Single(DifferenceHelpers.GetPublicPropertiesDifferences(new GatewaySetting(), new GatewaySetting { DeviceName = "Gateway1" }, new TextDiffFactory(), name => false));
            Assert.Equal("DeviceName:|Gateway1", diff);
        }

        /// <summary>
        /// The difference of the local safety slave's input/output size is shown under its own name, not under the output size's.
        /// </summary>
        [Fact]
        public void TheSafetySlaveInputOutputSizeHasItsOwnNameInTheDifferences()
        {
            Assert.Equal("Input/output size", EtherNetIpResources.GetEnetIpResourceText(EtherNetIpLocalSlaveDeviceInfoConsts.PARAMETER_LOCALSAFETYSLAVE_INPUT_OUTPUT_SIZE));
        }

        /// <summary>
        /// The language texts of the target's resources are taken from the source by resource name; a resource only in
        /// the target keeps its texts, and the other resources are still merged.
        /// </summary>
        [Fact]
        public void AResourceOnlyInTheTargetDoesNotStopTheResourceMerge()
        {
            var transferred = new List<IResourceListElement>();
            var merger = new SignalResourcesMerger<ISignal>(signal => null, signal => null, (target, source) => { transferred.Add(target); return true; }, () => true, () => true, null);
            var sourceIn1 = new ResourceListElement();
            var targetIn1 = new ResourceListElement();
            var targetIn2 = new ResourceListElement();

            Assert.True(merger.MergeResources(
                new Dictionary<string, IResourceListElement> { { "$IN[1]", sourceIn1 } },
                new Dictionary<string, IResourceListElement> { { "$IN[2]", targetIn2 }, { "$IN[1]", targetIn1 } }));
            Assert.Same(targetIn1, Assert.Single(transferred));
        }

        private class GatewaySetting
        {
            public string DeviceName { get; set; }
        }

        /// <summary>
        /// Writes a difference as "name:old|new".
        /// </summary>
        private class TextDiffFactory : IDiffFactory<string>
        {
            public string CreateDiff(LocalizedNameAttribute name, object value1, object value2)
            {
                return name.GetString(key => key) + ":" + value1 + "|" + value2;
            }

            public string CreateDiff(LocalizedNameAttribute name, IEnumerable<string> diffs)
            {
                return name.GetString(key => key) + ":" + string.Join(",", diffs);
            }

            public string CreateDiff(LocalizedNameAttribute name, object value, DifferenceInformationType diffType)
            {
                return name.GetString(key => key) + ":" + value + " " + diffType;
            }
        }

        /// <summary>
        /// A connection list (as the VC project keeps it) connecting the controller's inputs <paramref name="numbers"/> with
        /// the controller I/Os of the same numbers.
        /// </summary>
        private static string Connections(string controllerTag, params int[] numbers)
        {
            return "<ArrayOfConnection>" + string.Concat(numbers.Select(n => "<Connection>"
                + "<Signal1 SignalProviderSystemName=\"Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter\" SignalSystemName=\"" + controllerTag + "/Input" + n + "\" DisplayName=\"Input" + n + "\" />"
                + "<Signal2 SignalProviderSystemName=\"KrcIoAdapter\" SignalSystemName=\"KrcIoAdapter/$IN[" + n + "]\" DisplayName=\"$IN[" + n + "]\" />"
                + "</Connection>")) + "</ArrayOfConnection>";
        }

        /// <summary>
        /// The device of the other side of the merge node found by system tag (as the connections merger pairs them).
        /// </summary>
        private static IDtmProxy Partner(RootFieldbusMergeConnectionsNode root, string systemTag, bool inTarget, bool fromTarget)
        {
            IFieldbusMergeNode found = Find(root.Children, node => string.Equals((inTarget ? node.Target : node.Source)?.SystemTag, systemTag));
            return found == null ? null : fromTarget ? found.Target.DtmProxy : found.Source.DtmProxy;
        }

        private static IFieldbusMergeNode Find(IEnumerable<IFieldbusMergeNode> nodes, Func<IFieldbusMergeNode, bool> match)
        {
            foreach (IFieldbusMergeNode node in nodes)
            {
                IFieldbusMergeNode found = match(node) ? node : Find(node.Children, match);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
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
            return new DtmTreeNodeProxy(dtm => null, TreeRoot(container));
        }

        private static DtmTreeNode TreeRoot(ISyritiaFdtContainer container)
        {
            var root = new DtmTreeNode { DtmProxy = (IDtmProxy)container.Project };
            root.DtmProxyParametersAsString = root.DtmProxy.GetParametersAsString();
            Fill(root.Nodes, container.Project.Children.Cast<IDtmProxy>());
            return root;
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
