using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Product;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Discovery;
using BelneVel.Online;
using BelneVel.TreeViews.StructureProviders;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.ObjectStoreUI.Views;
using Syritia.StandardUI;
using Syritia.UIFramework;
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
        /// stand-in watching no device), and follows a controller added later (a controller with an icon of its own is
        /// shown with it, the others with their type's default image); the product view lists the cell's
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
                var krc1 = Controller(store, "KRC1");
                var krc2 = Controller(store, "KRC2");
                cell.DeviceControllers.Add(krc1);
                cell.DeviceControllers.Add(krc2);

                using (var provider = new HardwareViewProvider { Site = new FrameworkSite(framework) })
                {
                    var root = provider.GetNodeObject(store.Solution.WorkingProject);
                    var nodes = provider.GetChildren(root);
                    Assert.Equal(new object[] { krc1, krc2 }, nodes.Take(2).Select(provider.GetObject));
                    Assert.Equal("Unassigned Active Devices", provider.GetDisplayName(nodes.Last()));

                    var krc3 = Controller(store, "KRC3");
                    cell.DeviceControllers.Add(krc3);
                    nodes = provider.GetChildren(root);
                    Assert.Equal(new object[] { krc1, krc2, krc3 }, nodes.Take(3).Select(provider.GetObject));
                    Assert.Equal("KRC3 (KR C4 compact - 8.6.5)", provider.GetDisplayName(nodes[2]));

                    // A controller with the icon its catalog gave it is shown with that icon; the others share the
                    // default image of their type.
                    krc2.Image = new ImageItem(System.Drawing.SystemIcons.Application, "KRC4.ico");
                    Assert.Equal(provider.GetImageIndex(nodes[0]), provider.GetImageIndex(nodes[2]));
                    Assert.NotEqual(provider.GetImageIndex(nodes[0]), provider.GetImageIndex(nodes[1]));
                }

                // The product and files views, made from their type names as SolutionView makes its configured providers.
                var weld = store.CreateDomainObject<IProduct>("Weld");
                cell.Products.Add(weld);
                using (var products = View("ProductViewProvider", framework))
                {
                    var nodes = products.GetChildren(products.GetNodeObject(store.Solution.WorkingProject));
                    Assert.Contains(weld, nodes.Take(cell.Products.Count).Select(products.GetObject));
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

        /// <summary>
        /// The SolutionView control bar (059's WinForms view with 102's providers; the shipped configuration does not
        /// list it yet, see README, so the test adds it to the shell's configuration as the UI framework reads control
        /// bars) shows the hardware tree of a project opened with a controller: the cell, under it the controller
        /// node, then the node of unassigned active devices, each with an image (an object without an image of its
        /// own shows the default one).
        /// </summary>
        [Fact]
        public void SolutionViewShowsTheHardwareTreeOfAnOpenedProject()
        {
            string config = ShellConfig.With(this.folder, "UIFramework", "ObjectStore", "EditCommands");
            File.WriteAllText(config, File.ReadAllText(config).Replace("</configSections>", SolutionViewSections + "</configSections>").Replace("<startup>", SolutionViewBar + "<startup>"));
            StandardUIFramework.GetMainForm();
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config")))
            {
                var watcher = new CallRecorder<IDeviceWatcher>(new Dictionary<string, object> { ["GetAllDevices"] = new ReadOnlyCollection<FullDeviceInfo>(new List<FullDeviceInfo>()) });
                var online = new CallRecorder<IOnlineDevices>(new Dictionary<string, object> { ["get_AllDeviceWatcher"] = watcher.Instance });
                framework.Add(new AtomsServicesComponent(null, online.Instance), "AtomsServices");
                Assembly.Load("BelneVel.AtomsImpl");
                framework.Init();
                var view = (SolutionView)framework.GetService<IUIFramework2>().ControlBarFrameDictionary["SolutionView"].Control;
                CreateHandles(view); // as on the shown main form: the files view refreshes an added controller's node through the view
                var store = framework.GetService<IObjectStore>();
                string file = Path.Combine(this.folder, "Cell.wvs");
                store.Solution.New(file);
                var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
                cell.DeviceControllers.Add(Controller(store, "KRC1"));
                store.Solution.Save();
                store.Solution.Close();

                Application.DoEvents();
                store.Solution.Open(file);
                var tree = ((Control)view.StructureViewControl).Controls.OfType<TreeView>().Single();
                Assert.Equal(typeof(HardwareViewProvider), view.StructureViewControl.StructureProvider.GetType());
                var root = tree.Nodes.Cast<TreeNode>().Single();
                Assert.Same(store.DomainObjectManager.GetDomainObject<ICell>(), view.StructureViewControl.StructureProvider.GetObject(root.Tag));
                Assert.Equal(new[] { "KRC1 (KR C4 compact - 8.6.5)", "Unassigned Active Devices" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.All(root.Nodes.Cast<TreeNode>().Concat(new[] { root }), n => Assert.True(tree.ImageList.Images.ContainsKey(n.ImageKey)));
                store.Solution.Close();
                Assert.Empty(tree.Nodes);
            }
        }

        /// <summary>
        /// Renaming a folder in the files view moves only its own files to the new name: the files of a sibling folder
        /// whose name begins with the old name keep their archive paths and manifests.
        /// </summary>
        [Fact]
        public void RenamingAFolderLeavesTheFilesOfASiblingWithTheSamePrefix()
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
                var krc1 = Controller(store, "KRC1");
                cell.DeviceControllers.Add(krc1);
                var own = this.AddFile(store, krc1, @"R1\A\Own.src");
                var sibling = this.AddFile(store, krc1, @"R1\AB\Sibling.src");
                string siblingPath = sibling.ArchiveFolderPath;

                using (var files = View("DocumentViewProvider", framework))
                {
                    var folderA = Find(files, files.GetNodeObject(store.Solution.WorkingProject), "A");
                    Assert.NotNull(folderA);
                    files.SetDisplayName(folderA, "C");
                }

                Assert.Contains(@"\C\", own.ArchiveFolderPath);
                Assert.Equal(siblingPath, sibling.ArchiveFolderPath);
                Assert.Equal(@"KRC:\R1\AB\Sibling.src", sibling.Manifest.ActionParameter);
                store.Solution.Close();
            }
        }

        /// <summary>
        /// The files view's jump resolver answers a link that is no archive file, such as a web address, with false, so
        /// the framework can ask the next resolver.
        /// </summary>
        [Fact]
        public void FileJumpResolverDeclinesAWebAddress()
        {
            var resolver = (IJumpResolver)Activator.CreateInstance(Type.GetType("BelneVel.TreeViews.StructureProviders.FileJumpResolver, BelneVel.TreeViews", true), true);
            Assert.False(resolver.CanJump(new Uri("http://example.com/help.htm")));
        }

        private const string SolutionViewSections =
            "<section name=\"Syritia.UIFramework.ControlBars\" type=\"Syritia.Internal.ConfigurationSectionHandler, Syritia.Components\" />"
            + "<section name=\"Syritia.ObjectStoreUI.SolutionViews\" type=\"Syritia.Internal.ConfigurationSectionHandler, Syritia.Components\" />";

        private const string SolutionViewBar =
            "<Syritia.UIFramework.ControlBars type=\"Syritia.UIFramework.ControlBarConfiguration, Syritia.UIFramework\">"
            + "<ControlBar SystemName=\"SolutionView\" Type=\"Syritia.ObjectStoreUI.Views.SolutionView, Syritia.ObjectStoreUI\" Caption=\"SolutionView.Caption\" /></Syritia.UIFramework.ControlBars>"
            + "<Syritia.ObjectStoreUI.SolutionViews type=\"Syritia.ObjectStoreUI.Views.SolutionViewConfiguration, Syritia.ObjectStoreUI\">"
            + "<SolutionView Provider=\"BelneVel.TreeViews.StructureProviders.HardwareViewProvider, BelneVel.TreeViews\" DisplayName=\"HardwareView\" />"
            + "<SolutionView Provider=\"BelneVel.TreeViews.StructureProviders.ProductViewProvider, BelneVel.TreeViews\" DisplayName=\"ProductView\" />"
            + "<SolutionView Provider=\"BelneVel.TreeViews.StructureProviders.GeometricViewProvider, BelneVel.TreeViews\" DisplayName=\"GeometricView\" />"
            + "<SolutionView Provider=\"BelneVel.TreeViews.StructureProviders.DocumentViewProvider, BelneVel.TreeViews\" DisplayName=\"FilesView\" />"
            + "</Syritia.ObjectStoreUI.SolutionViews>";

        private static void CreateHandles(Control control)
        {
            Assert.NotEqual(IntPtr.Zero, control.Handle);
            foreach (Control child in control.Controls)
            {
                CreateHandles(child);
            }
        }

        /// <summary>A controller as the catalog gives it: with its type and firmware version.</summary>
        private static IDeviceController Controller(IObjectStore store, string name)
        {
            var controller = store.CreateDomainObject<IDeviceController>(name);
            controller.ControllerType = "KR C4 SR";
            controller.FirmwareVersion = "8.6.5";
            return controller;
        }

        /// <summary>A file added to the controller as the add command adds it, at the given path below its KRC folder.</summary>
        private IExternalFile AddFile(IObjectStore store, IDeviceController controller, string path)
        {
            string source = Path.Combine(this.folder, Path.GetFileName(path));
            File.WriteAllText(source, "DEF Main()\nEND");
            var command = CommandProvider.GetInstance(store).GetCommand<IAddExternalFileCommand>();
            command.Execute(controller, new ExternalFileManifest("File", "Copy", @"KRC:\" + path, null, null, null), source, @"KRC\" + path);
            return command.CreatedFile;
        }

        /// <summary>The first node below the given one, depth first, shown with the given name; each node is shown as the tree shows it.</summary>
        private static NodeObject Find(LandaliaTreeBaseViewProvider provider, NodeObject node, string name)
        {
            foreach (NodeObject child in provider.GetChildren(node))
            {
                provider.NodeAdded(child, null, null);
                NodeObject found = provider.GetDisplayName(child) == name ? child : Find(provider, child, name);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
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
                this.services = framework;
            }

            public IComponent Component => null;

            public IContainer Container => null;

            public bool DesignMode => false;

            public string Name { get; set; } = "SolutionView";

            public object GetService(Type serviceType) => this.services.GetService(serviceType);
        }
    }
}
