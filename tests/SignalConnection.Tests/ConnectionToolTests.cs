/*
 * Tests the connection tool with components created by type name from the shipped application
 * configuration, with Moq mocks for the framework, the configuration service, the controller and
 * the device provider. Setup reads provider names and component types out of that configuration
 * text and sites each component on a mock that hands out only the listed services. It also wires
 * the framework mock so the tool finds the controller I/O adapter and the device mock by system
 * name. Krc and List turn signal names into the connectable signals the tests pass in.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;
using Moq;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.SignalConnection;
using Syritia.SignalConnectionImpl;
using Syritia.UIFramework;
using Xunit;
using IConnection = Syritia.SignalConnection.IConnection;

namespace SignalConnection.Tests
{
    /// <summary>
    /// The connection service of the I/O mapping (266, component "Syritia.SignalConnection.ConnectionTool" of 095's
    /// configuration) over the controller's I/Os (the KRC I/O adapter of 095's configuration, with a project open) and
    /// the signals of an EtherCAT device.
    /// </summary>
    public class ConnectionToolTests
    {
        /// <summary>
        /// This is the system name of the device provider: the device mock reports it, its signals
        /// name it as their provider, and the framework mock hands the mock out under it.
        /// </summary>
        private const string FdtAdapter = "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter";
        /// <summary>
        /// The file is read once, when the type is first used, from a path four levels above the
        /// test output folder. If it cannot be read, every use of the class fails with a
        /// TypeInitializationException.
        /// </summary>
        private static readonly string Shipped = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../095_WorkVisual/WorkVisual.exe.config"));

        /// <summary>
        /// A stored connection whose device signal is gone (the device was removed) is marked erroneous when the
        /// project's connections are loaded; the other stays valid.
        /// </summary>
        [Fact]
        public void AConnectionToAMissingSignalIsMarkedWhenLoaded()
        {
            var tool = new Setup().Tool;
            // This is the stored form of the connections. Each side names the signal and its
            // provider's system name, and the controller side gives the signal name once more.
            var list = new ConnectionList(tool)
            {
                SerializableConnections = new List<Connection>
                {
                    new Connection { From = new ConnectedSignal(Krc(tool, "$IN[1]").SystemName, "KrcIoAdapter", "$IN[1]"), To = new ConnectedSignal("EK1100/Term 2 (EL1008)/Input 1", FdtAdapter, null) },
                    new Connection { From = new ConnectedSignal(Krc(tool, "$IN[2]").SystemName, "KrcIoAdapter", "$IN[2]"), To = new ConnectedSignal("EK1100/Term 9/Input 1", FdtAdapter, null) },
                },
            };

            // The first device name matches a signal of the device mock. The Term 9 name matches
            // none, so the mock's GetIOSignal returns null for it, and the test expects that
            // connection, and only it, to carry Error.
            tool.LoadConnections(list);

            Assert.Equal(new[] { false, true }, tool.Connections.AllConnections.Select(c => c.Error));
        }

        /// <summary>
        /// A request of two pairs, checked by the KRC I/O adapter: the first pairs a controller input with a lamp of a
        /// panel adapter outside the tool's own (whose rules the adapter cannot check, so that pair passes); the second
        /// pairs two other controller inputs, which the adapter refuses on its own. The whole request is refused.
        /// </summary>
        [Fact]
        public void ARefusedPairIsNotAcceptedAfterAPairOfAnotherAdapter()
        {
            var tool = new Setup(inputs: 3).Tool;
            var krc = (IConnectionAssistant)tool.GetSignalProvider("KrcIoAdapter");
            // The lamp belongs to a provider the adapter does not own. Only its name, provider
            // system name, direction and Bool type are set; every other member keeps Moq's
            // default.
            var lamp = new ConnectableSignal(Mock.Of<IIOSignal>(s => s.Name == "Lamp" && s.FullName == "Panel/Lamp"
                && s.SignalProviderSystemName == "PanelAdapter" && s.IOType == IOType.Out && s.DataType == IecType.Bool));
            // The second pair is first refused on its own, so the combined request below is known
            // to hold one pair that fails by itself.
            Assert.False(krc.CanConnect(List(Krc(tool, "$IN[2]")), List(Krc(tool, "$IN[3]")), new StringCollection()));

            // The lists pair by position: $IN[1] with the lamp and $IN[2] with $IN[3], so the
            // refused pair comes second.
            Assert.False(krc.CanConnect(List(Krc(tool, "$IN[1]"), Krc(tool, "$IN[2]")), List(lamp, Krc(tool, "$IN[3]")), new StringCollection()));
        }

        private static System.Collections.ObjectModel.ReadOnlyCollection<ConnectableSignal> List(params ConnectableSignal[] signals)
        {
            return new System.Collections.ObjectModel.ReadOnlyCollection<ConnectableSignal>(signals);
        }

        /// <summary>
        /// Appends the items to the caller's list, which changes that list, then writes it as XML.
        /// Serializing with the list's runtime type keeps a type derived from List&lt;T&gt; in the
        /// file.
        /// </summary>
        internal static void Save<T>(string path, List<T> list, IEnumerable<T> items)
        {
            list.AddRange(items);
            using (var stream = File.Create(path))
            {
                new XmlSerializer(list.GetType()).Serialize(stream, list);
            }
        }

        internal static T Load<T>(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        /// <summary>
        /// Finds the signal by its short name among the signals of the adapter's first tree item,
        /// then asks the tool for the connectable signal by full name and provider. Single throws
        /// when the name matches no signal or several.
        /// </summary>
        private static ConnectableSignal Krc(ConnectionTool tool, string name)
        {
            ISignalProvider krc = tool.GetSignalProvider("KrcIoAdapter");
            IIOSignal signal = krc.GetIOSignals(krc.TreeItems.First()).Single(s => s.Name == name);
            return tool.GetConnectableSignal(signal.FullName, "KrcIoAdapter");
        }

        private static ConnectableSignal Device(ConnectionTool tool, string name)
        {
            return tool.GetConnectableSignal(name, FdtAdapter);
        }

        /// <summary>
        /// The components as 095's configuration creates them: the tool, its signal providers named in the section
        /// "Syritia.SignalConnection.SignalProviders" (the KRC I/O adapter with a controller of two digital inputs, and
        /// the device's signals), and the signal connection service the adapter asks for connected signals. The XML
        /// generation tests build their project on it.
        /// </summary>
        internal sealed class Setup
        {
            /// <param name="inputs">the controller's digital inputs and the device's bit inputs (Input 1 ...)</param>
            /// <param name="analogOutputs">the controller's analog outputs</param>
            public Setup(int inputs = 2, int analogOutputs = 0)
            {
                var framework = new Mock<ISyritiaComponentFramework>();
                var configuration = new Mock<ISyritiaConfigurationService>();
                // Takes the text between the opening and closing tag of the provider section and
                // turns every ComponentName attribute in it into one provider entry, in file
                // order. Singleline lets the pattern span lines, and the lazy match stops at the
                // first closing tag.
                var providers = Regex.Matches(Regex.Match(Shipped, "<Syritia.SignalConnection.SignalProviders[^>]*>(.*?)</Syritia.SignalConnection.SignalProviders>", RegexOptions.Singleline).Groups[1].Value, "ComponentName=\"([^\"]*)\"")
                    .Cast<System.Text.RegularExpressions.Match>().Select(m => new SignalProviderConfiguration { ComponentName = m.Groups[1].Value }).ToArray();
                configuration.Setup(c => c.ReadConfiguration(ConnectionTool.SignalProvidersSection)).Returns(providers);

                this.Tool = (ConnectionTool)Create("Syritia.SignalConnection.ConnectionTool", new Dictionary<Type, object>
                {
                    { typeof(ISyritiaComponentFramework), framework.Object },
                    { typeof(ISyritiaConfigurationService), configuration.Object },
                });

                // 069's service wraps the tool as the program's start joins them (its OriginalService, set at start).
                var service = (ISignalConnection)Create("SignalConnectionService", new Dictionary<Type, object>());
                // The property is set by reflection on the runtime type; if it is absent,
                // GetProperty returns null and this line throws.
                service.GetType().GetProperty("OriginalService").SetValue(service, this.Tool);
                this.Services = KrcServices(framework, configuration.Object, service, inputs, analogOutputs);
                var krc = (ISignalProvider)Create("KrcIoAdapter", this.Services);
                ((SyritiaComponent)krc).Initialize();
                // The adapter is created and initialized, the startup event is raised, and only
                // then is a project opened. Moq's Raise reaches only the handlers already attached
                // to the framework mock, so it comes after the adapter has had its chance to
                // attach one.
                framework.Raise(f => f.StartupCompleted += null, EventArgs.Empty);
                krc.ProjectOpen(new Uri("file:///tmp/cell.wvs"));

                this.Device = new Mock<ISignalProvider>();
                // The mock must also implement IComponent, because GetComponent below casts each
                // registered object to it. Moq allows As only before the mock's Object is first
                // used.
                this.Device.As<IComponent>();
                this.Device.Setup(d => d.SystemName).Returns(FdtAdapter);
                // With two inputs the device offers four signals: the Byte signal Inputs, the Bool
                // signals Input 1 and Input 2, and one Bool output.
                var deviceSignals = this.DeviceSignals = new[] { DeviceSignal("EK1100/Term 2 (EL1008)/Inputs", IOType.In, IecType.Byte) }
                    .Concat(Enumerable.Range(1, inputs).Select(i => DeviceSignal("EK1100/Term 2 (EL1008)/Input " + i, IOType.In, IecType.Bool)))
                    .Concat(new[] { DeviceSignal("EK1100/Term 3 (EL2008)/Output 1", IOType.Out, IecType.Bool) }).ToArray();
                // The lookup is an exact full-name match that returns null when no signal matches,
                // which is how a connection to a removed device signal looks to the tool.
                this.Device.Setup(d => d.GetIOSignal(It.IsAny<string>())).Returns<string>(n => deviceSignals.FirstOrDefault(s => s.FullName == n));
                this.Device.Setup(d => d.GetDisplayPath(It.IsAny<IIOSignal>())).Returns<IIOSignal>(s => s.FullName);

                // These components are registered only after the adapter has opened its project,
                // so any lookup made during that startup gets the loose mock's false or null.
                var components = new Dictionary<string, object> { { "KrcIoAdapter", krc }, { FdtAdapter, this.Device.Object } };
                framework.Setup(f => f.IsComponentAvailable(It.IsAny<string>())).Returns<string>(components.ContainsKey);
                framework.Setup(f => f.GetComponent(It.IsAny<string>())).Returns<string>(n => components.TryGetValue(n, out var c) ? (IComponent)c : null);
            }

            public ConnectionTool Tool { get; }

            public Mock<ISignalProvider> Device { get; }

            public IIOSignal[] DeviceSignals { get; }

            /// <summary>
            /// The services of the program's start the components are sited with (framework, UI with the active
            /// controller, resources, the signal connection service ...).
            /// </summary>
            public Dictionary<Type, object> Services { get; }

            private static IIOSignal DeviceSignal(string name, IOType direction, IecType type)
            {
                return Mock.Of<IFdtSignal>(s => s.Name == name && s.FullName == name && s.SignalProviderSystemName == FdtAdapter
                    && s.IOType == direction && s.DataType == type);
            }

            /// <summary>
            /// Builds the services the adapter is sited with: a controller mock with a digital
            /// inputs list and, when analogOutputs is above zero, an analog outputs list. It adds a
            /// resource service that echoes its keys and two UI contexts, one of which holds the
            /// controller.
            /// </summary>
            private static Dictionary<Type, object> KrcServices(Mock<ISyritiaComponentFramework> framework, ISyritiaConfigurationService configuration, ISignalConnection service, int inputs, int analogOutputs)
            {
                var controller = new Mock<IDeviceController>();
                var resources = new Mock<IDomainObjectList<IResourceListDescription>>();
                // This catch-all says no list exists. The setups for the digital and analog lists
                // come later, and Moq uses the last matching setup, so only those names answer
                // true.
                resources.Setup(r => r.Contains(It.IsAny<string>())).Returns(false);
                var items = Enumerable.Range(1, inputs).Select(i => Mock.Of<IResourceListElement>(e => e.TargetIndex == i && e.Name == "$IN[" + i + "]")).ToList();
                var itemList = new Mock<IDomainObjectList<IResourceListElement>>();
                // Returns takes a factory here, so each enumeration gets a fresh enumerator; a
                // single shared enumerator would be used up after the first pass.
                itemList.As<IEnumerable<IResourceListElement>>().Setup(l => l.GetEnumerator()).Returns(() => items.GetEnumerator());
                var list = Mock.Of<IResourceListDescription>(l => l.Name == "In#Digital]" && l.DisplayName == "Digital inputs" && l.TargetNamePattern == "$IN[%n%]" && l.Items == itemList.Object);
                resources.Setup(r => r.Contains(PredefinedResourceList.DigitalInputs.ToString())).Returns(true);
                resources.Setup(r => r[PredefinedResourceList.DigitalInputs.ToString()]).Returns(list);
                if (analogOutputs > 0)
                {
                    var analogItems = Enumerable.Range(1, analogOutputs).Select(i => Mock.Of<IResourceListElement>(e => e.TargetIndex == i && e.Name == "$ANOUT[" + i + "]")).ToList();
                    var analogList = new Mock<IDomainObjectList<IResourceListElement>>();
                    analogList.As<IEnumerable<IResourceListElement>>().Setup(l => l.GetEnumerator()).Returns(() => analogItems.GetEnumerator());
                    resources.Setup(r => r.Contains(PredefinedResourceList.AnalogOutputs.ToString())).Returns(true);
                    resources.Setup(r => r[PredefinedResourceList.AnalogOutputs.ToString()]).Returns(Mock.Of<IResourceListDescription>(l => l.Name == "Out#Analog]"
                        && l.DisplayName == "Analog outputs" && l.TargetNamePattern == "$ANOUT[%n%]" && l.Items == analogList.Object));
                }

                controller.Setup(c => c.Resources).Returns(resources.Object);
                controller.Setup(c => c.ControllerType).Returns("KRC4");
                controller.Setup(c => c.FirmwareVersion).Returns("8.6.0");
                controller.Setup(c => c.SignalGroups).Returns(new Mock<IDomainObjectList<ISignalsGroup>>().Object);

                var resourceService = new Mock<ICommonResourceService2>();
                resourceService.Setup(r => r.GetString(It.IsAny<string>())).Returns<string>(k => k);
                // The controller lives in the project's object store, which offers the program's services.
                var store = new Mock<IObjectManager>();
                // The object manager mock also implements IObjectStore, whose GetService hands out
                // the resource service, and the controller's Root leads to this store.
                store.As<IObjectStore>().Setup(s => s.GetService<ICommonResourceService2>()).Returns(resourceService.Object);
                controller.As<IComposite>().Setup(c => c.Root).Returns(Mock.Of<IRoot>(r => r.ObjectManager == store.Object));

                var ui = new Mock<IUIFramework2>();
                var active = new Mock<IContext>();
                active.Setup(c => c.Value).Returns(controller.Object);
                var shared = new Mock<IContext>();
                // SetupProperty makes Value keep whatever is assigned, starting as null, so the
                // adapter can store a controller in this context and read it back. The active
                // context, by contrast, always returns the controller mock.
                shared.SetupProperty(c => c.Value);
                ui.Setup(u => u.GetContext("BelneVel.ActiveDeviceController")).Returns(active.Object);
                ui.Setup(u => u.GetContext("BelneVel.DeviceControllerContext")).Returns(shared.Object);
                return new Dictionary<Type, object>
                {
                    { typeof(ISyritiaComponentFramework), framework.Object },
                    { typeof(IUIFramework2), ui.Object },
                    { typeof(ICommonResourceService2), resourceService.Object },
                    { typeof(IAtomsServices), new Mock<IAtomsServices>().Object },
                    { typeof(ISignalConnection), service },
                    { typeof(ISyritiaConfigurationService), configuration },
                };
            }

            /// <summary>
            /// Reads the Type attribute of the Component element with exactly this Name. The
            /// pattern needs Type to follow Name directly.
            /// </summary>
            internal static IComponent Create(string componentName, IDictionary<Type, object> services)
            {
                string typeName = Regex.Match(Shipped, "<Component Name=\"" + Regex.Escape(componentName) + "\" Type=\"([^\"]*)\"").Groups[1].Value;
                // With throwOnError set, Type.GetType fails the test at once on a name it cannot
                // resolve, instead of passing null to CreateInstance.
                var component = (IComponent)Activator.CreateInstance(Type.GetType(typeName, true));
                var site = new Mock<ISite>();
                site.Setup(s => s.GetService(It.IsAny<Type>())).Returns<Type>(t => services.TryGetValue(t, out var service) ? service : null);
                component.Site = site.Object;
                return component;
            }
        }
    }
}
