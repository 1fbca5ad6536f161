/*
 * Checks the controller side that the KRC I/O adapter builds for the mapping window, using a
 * mocked controller whose resource lists are registered by name. The test sites the adapter, whose
 * type comes from the shipped configuration, in a dictionary of mocked services. It then runs the
 * adapter's initialization, its startup event and a project open, in that order, and asserts on
 * the tree nodes and signals the adapter lists. AddResourceList builds one resource list from a
 * name pattern and element indices, and CreateAdapterFromConfiguration creates the component and
 * sites it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.SignalConnection.Common;
using Syritia.Components;
using Syritia.ObjectStore.DomainObjects;
using Syritia.UIFramework;
using BelneVel.SignalConnection.Common.KrcSpecific;
using Moq;
using Syritia.SignalConnection;
using Xunit;

// The test classes share static stores (command provider, component framework): they run one after the other.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SignalConnection.Tests
{
    /// <summary>
    /// Mapping controller I/Os onto device signals: the controller side the KRC I/O adapter (030, in 095's
    /// configuration) gives the mapping window (the rules it applies when the window connects signals:
    /// VisualConfigMediatorTests).
    /// </summary>
    public class KrcIoMappingTests
    {
        /// <summary>
        /// When a project opens, the controller side of the mapping window shows the controller's I/O resource lists:
        /// a node per list the controller has (here digital inputs and analog outputs), one signal per element, named
        /// by the list's pattern; lists the controller lacks give no node.
        /// </summary>
        [Fact]
        public void TheControllerSideShowsTheControllersIoResourceLists()
        {
            var controller = new Mock<IDeviceController>();
            var resources = new Mock<IDomainObjectList<IResourceListDescription>>();
            // Any list name that is not registered later reports as absent, so only the two lists
            // added below can give nodes; in Moq a later setup for a specific argument takes
            // precedence over this catch-all.
            resources.Setup(r => r.Contains(It.IsAny<string>())).Returns(false);
            // Digital inputs get elements 1 and 2, so the pattern yields $IN[1] and $IN[2]; analog
            // outputs get the single element 1, which yields $ANOUT[1].
            AddResourceList(resources, PredefinedResourceList.DigitalInputs, "In#Digital]", "Digital inputs", "$IN[%n%]", 1, 2);
            AddResourceList(resources, PredefinedResourceList.AnalogOutputs, "Out#Analog]", "Analog outputs", "$ANOUT[%n%]", 1);
            controller.Setup(c => c.Resources).Returns(resources.Object);
            var groups = new Mock<IDomainObjectList<ISignalsGroup>>();
            controller.Setup(c => c.SignalGroups).Returns(groups.Object);

            var framework = new Mock<ISyritiaComponentFramework>();
            var ui = new Mock<IUIFramework2>();
            var active = new Mock<IContext>();
            active.Setup(c => c.Value).Returns(controller.Object);
            // SetupProperty makes Value a stored property, so the shared controller context keeps
            // whatever value is assigned to it.
            var shared = new Mock<IContext>();
            shared.SetupProperty(c => c.Value);
            ui.Setup(u => u.GetContext("BelneVel.ActiveDeviceController")).Returns(active.Object);
            ui.Setup(u => u.GetContext("BelneVel.DeviceControllerContext")).Returns(shared.Object);
            var resourceService = new Mock<ICommonResourceService2>();
            // Each resource lookup returns its key, so the display names in the assertions match
            // the strings passed in.
            resourceService.Setup(r => r.GetString(It.IsAny<string>())).Returns<string>(k => k);
            var services = new Dictionary<Type, object>
            {
                { typeof(ISyritiaComponentFramework), framework.Object },
                { typeof(IUIFramework2), ui.Object },
                { typeof(ICommonResourceService2), resourceService.Object },
                { typeof(IAtomsServices), new Mock<IAtomsServices>().Object },
                { typeof(ISignalConnection), new Mock<ISignalConnection>().Object },
            };
            // Initialize, the StartupCompleted event and ProjectOpen are all called before the
            // tree is read.
            var adapter = (ISignalProvider)CreateAdapterFromConfiguration(services);
            ((SyritiaComponent)adapter).Initialize();
            framework.Raise(f => f.StartupCompleted += null, EventArgs.Empty);

            adapter.ProjectOpen(new Uri("file:///tmp/cell.wvs"));

            var nodes = adapter.TreeItems.ToList();
            // The expected node order is digital inputs first, then analog outputs.
            Assert.Equal(new[] { "Digital inputs", "Analog outputs" }, nodes.Select(n => n.DisplayName));
            Assert.Equal(new[] { "$IN[1]", "$IN[2]" }, adapter.GetIOSignals(nodes[0]).Select(s => s.Name));
            Assert.All(adapter.GetIOSignals(nodes[0]), s => Assert.Equal(IOType.In, s.IOType));
            var analog = adapter.GetIOSignals(nodes[1]).Single();
            Assert.Equal(IOType.Out, analog.IOType);
            Assert.IsAssignableFrom<IAnalogKrcSignal>(analog);
        }

        private static void AddResourceList(Mock<IDomainObjectList<IResourceListDescription>> resources, PredefinedResourceList predefined, string systemName, string displayName, string pattern, params int[] indices)
        {
            // Each element's name is the pattern with %n% replaced by its index; for example,
            // "$IN[%n%]" with index 2 gives "$IN[2]".
            var items = indices.Select(i => Mock.Of<IResourceListElement>(e => e.TargetIndex == i && e.Name == pattern.Replace("%n%", i.ToString()))).ToList();
            var itemList = new Mock<IDomainObjectList<IResourceListElement>>();
            // The lambda makes a new enumerator on every call, so the element list can be
            // enumerated more than once.
            itemList.As<IEnumerable<IResourceListElement>>().Setup(l => l.GetEnumerator()).Returns(() => items.GetEnumerator());
            var list = Mock.Of<IResourceListDescription>(l => l.Name == systemName && l.DisplayName == displayName && l.TargetNamePattern == pattern && l.Items == itemList.Object);
            // The controller names its lists the way 069's GetResourceList looks them up.
            resources.Setup(r => r.Contains(predefined.ToString())).Returns(true);
            // The indexer key is the enum member's name, the same string that the Contains setup
            // above reports as present.
            resources.Setup(r => r[predefined.ToString()]).Returns(list);
        }

        private static IConnectionAssistant CreateAdapterFromConfiguration(IDictionary<Type, object> services)
        {
            // The relative path climbs four directories from the test output folder to the shipped
            // configuration file.
            string shipped = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../095_WorkVisual/WorkVisual.exe.config"));
            // The component type comes from the Type attribute of the KrcIoAdapter entry; if no
            // entry matches, the captured value is empty and Type.GetType with throwOnError set
            // fails with an exception.
            string typeName = Regex.Match(shipped, "<Component Name=\"KrcIoAdapter\" Type=\"([^\"]*)\"").Groups[1].Value;
            var adapter = (IComponent)Activator.CreateInstance(Type.GetType(typeName, true));
            var site = new Mock<ISite>();
            // Services that are missing from the dictionary resolve to null.
            site.Setup(s => s.GetService(It.IsAny<Type>())).Returns<Type>(t => services.TryGetValue(t, out var service) ? service : null);
            adapter.Site = site.Object;
            return (IConnectionAssistant)adapter;
        }
    }
}
