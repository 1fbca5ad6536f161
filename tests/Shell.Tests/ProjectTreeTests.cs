using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Product;
using BelneVel.AtomsServices;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Discovery;
using BelneVel.Online;
using BelneVel.TreeViews.StructureProviders;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.StandardUI;
using Xunit;

namespace Shell.Tests
{
    /// <summary>
    /// 102's hardware view (HardwareViewProvider), sited as the object store UI's SolutionView sites its structure
    /// providers (with the framework's services). The shell's configuration has no SolutionView control bar nor
    /// `Syritia.ObjectStoreUI.SolutionViews` section naming 102's providers yet, so the provider is made by the test.
    /// </summary>
    public class ProjectTreeTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ProjectTree" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// The project's root node lists the cell's controllers in cell order, then the node of active devices not
        /// assigned to one (none online: the online devices of KrcOnline, whose component holds a WPF field, are a
        /// stand-in watching no device), and follows a controller added later; the product view lists the cell's
        /// products, then its cell paths and subroutines nodes, the files view the controllers after the global files.
        /// </summary>
        [Fact]
        public void HardwareViewListsTheControllersOfTheCell()
        {
            string config = ShellConfig.With(this.folder, "UIFramework", "ObjectStore", "EditCommands");
            StandardUIFramework.GetMainForm();
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config")))
            {
                var watcher = new CallRecorder<IDeviceWatcher>(new Dictionary<string, object> { ["GetAllDevices"] = new ReadOnlyCollection<FullDeviceInfo>(new List<FullDeviceInfo>()) });
                var online = new CallRecorder<IOnlineDevices>(new Dictionary<string, object> { ["get_AllDeviceWatcher"] = watcher.Instance });
                framework.Add(new AtomsServicesComponent(null, online.Instance), "AtomsServices");
                Assembly.Load("BelneVel.AtomsImpl");
                framework.Init();
                var store = framework.GetService<IObjectStore>();
                store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
                var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
                var krc1 = store.CreateDomainObject<IDeviceController>("KRC1");
                var krc2 = store.CreateDomainObject<IDeviceController>("KRC2");
                cell.DeviceControllers.Add(krc1);
                cell.DeviceControllers.Add(krc2);

                using (var provider = new HardwareViewProvider { Site = new FrameworkSite(framework) })
                {
                    var root = provider.GetNodeObject(store.Solution.WorkingProject);
                    var nodes = provider.GetChildren(root);
                    Assert.Equal(new object[] { krc1, krc2 }, nodes.Take(2).Select(provider.GetObject));
                    Assert.Equal("Unassigned Active Devices", provider.GetDisplayName(nodes.Last()));

                    var krc3 = store.CreateDomainObject<IDeviceController>("KRC3");
                    krc3.ControllerType = "KR C4 SR";
                    krc3.FirmwareVersion = "8.6.5";
                    cell.DeviceControllers.Add(krc3);
                    nodes = provider.GetChildren(root);
                    Assert.Equal(new object[] { krc1, krc2, krc3 }, nodes.Take(3).Select(provider.GetObject));
                    Assert.Equal("KRC3 (KR C4 compact - 8.6.5)", provider.GetDisplayName(nodes[2]));
                }

                // The product and files views, made from their type names as SolutionView makes its configured providers.
                var weld = store.CreateDomainObject<IProduct>("Weld");
                cell.Products.Add(weld);
                using (var products = View("ProductViewProvider", framework))
                {
                    var nodes = products.GetChildren(products.GetNodeObject(store.Solution.WorkingProject));
                    Assert.Contains((object)weld, nodes.Take(cell.Products.Count).Select(products.GetObject));
                    Assert.Equal(new[] { "Paths", "Subroutines" }, nodes.Skip(cell.Products.Count).Select(products.GetDisplayName));
                }

                using (var files = View("DocumentViewProvider", framework))
                {
                    var nodes = files.GetChildren(files.GetNodeObject(store.Solution.WorkingProject));
                    Assert.Equal(new object[] { krc1, krc2 }, nodes.Skip(1).Take(2).Select(files.GetObject));
                }

                store.Solution.Close();
            }
        }

        private static LandaliaTreeBaseViewProvider View(string name, SyritiaComponentFramework framework)
        {
            var provider = (LandaliaTreeBaseViewProvider)Activator.CreateInstance(Type.GetType("BelneVel.TreeViews.StructureProviders." + name + ", BelneVel.TreeViews", true));
            provider.Site = new FrameworkSite(framework);
            return provider;
        }

        /// <summary>The site a control bar's control gets: the framework's services.</summary>
        private sealed class FrameworkSite : ISite
        {
            private readonly IServiceProvider services;

            public FrameworkSite(SyritiaComponentFramework framework)
            {
                this.services = (IServiceProvider)framework;
            }

            public IComponent Component => null;

            public IContainer Container => null;

            public bool DesignMode => false;

            public string Name { get; set; } = "SolutionView";

            public object GetService(Type serviceType) => this.services.GetService(serviceType);
        }
    }
}
