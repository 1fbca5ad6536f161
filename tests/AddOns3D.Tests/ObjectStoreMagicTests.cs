using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using BelneVel.Atoms;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServicesInterfaces;
using LanviTix.AtomsUtils;
using LanviTix.ObjectStoreMagic;
using LanviTix.ObjectStoreMagic.Contracts;
using LanviTix.ObjectStoreMagic.DragDropHighlighting;
using Moq;
using Syritia.Components;
using Syritia.ObjectStore;
using TelveVo.Create3D;
using Xunit;
using Store = Syritia.Internal.ObjectStore.Model.ObjectStore;

namespace AddOns3D.Tests
{
    /// <summary>
    /// 105's project integration (ObjectStoreMagicExtension, which the host composes as IProjectIntegration): the layout
    /// the host loads gets its project, opened in the layout's pack folder. Adding the layout's components to the
    /// project's cell stops under Mono (see README, 105).
    /// </summary>
    public class ObjectStoreMagicTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "ObjectStoreMagicTests" + Guid.NewGuid().ToString("N"));


        public ObjectStoreMagicTests()
        {
            Directory.CreateDirectory(this.folder);

            // The store finds the atoms' implementations among the loaded assemblies, as in the program.
            System.Reflection.Assembly.Load("BelneVel.AtomsImpl");
        }

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void ALoadedLayoutGetsItsProjectOpenedInTheLayoutsPackFolder()
        {
            var store = new Store();
            store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
            var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
            var atomsServices = new Mock<IAtomsServices>();
            atomsServices.SetupGet(a => a.TheCell).Returns(cell);
            atomsServices.SetupGet(a => a.ObjectStore).Returns(store);
            var framework = new Mock<ISyritiaComponentFramework>();
            framework.Setup(f => f.GetService(It.IsAny<Type>())).Returns((Type type) => Fake(type));

            var packFolder = new Mock<IPackFolder>();
            packFolder.SetupGet(p => p.PackFolderLocalPath).Returns(this.folder);
            var layoutPackFolder = new Mock<ILayoutPackFolder>();
            layoutPackFolder.SetupProperty(l => l.IsPersistent);
            layoutPackFolder.SetupGet(l => l.PackFolder).Returns(packFolder.Object);
            var world = new Mock<IWorld>();
            world.SetupGet(w => w.Components).Returns(new ISimComponent[0]);
            world.As<ISimWorld>().Setup(w => w.CreateLayoutItem<ILayoutPackFolder>("DA9FFF02F2FC")).Returns(layoutPackFolder.Object);
            var application = new Mock<IApplication>();
            application.SetupGet(a => a.World).Returns(world.Object);
            application.SetupGet(a => a.Simulation).Returns(new Mock<ISimulation>().Object);
            var projectHandler = new Mock<IProjectHandler>();

            var integration = CreateAsTheHostDoes(application.Object, framework.Object, projectHandler.Object, store, atomsServices.Object, CommandProvider.GetInstance(store));
            Assert.False(integration.IsProjectOpen);

            application.Raise(a => a.LayoutLoading += null, new LayoutLoadingEventArgs());
            application.Raise(a => a.LayoutLoaded += null, new LayoutLoadedEventArgs());

            // The layout (not saved yet, so "unnamed") keeps its project in a persistent pack folder, mapped to a temp folder.
            Assert.True(integration.IsProjectOpen);
            projectHandler.Verify(p => p.EnsureOpenProject(Path.Combine(this.folder, "Project"), "unnamed"), Times.Once);
            Assert.True(layoutPackFolder.Object.IsPersistent);
            packFolder.Verify(p => p.MapFolder(Path.Combine(ApplicationPaths.TempPath, "DA9FFF02F2FC")));

            // A second layout load does not open the project again; closing the layout closes it, and the next load reopens it.
            application.Raise(a => a.LayoutLoading += null, new LayoutLoadingEventArgs());
            application.Raise(a => a.LayoutLoaded += null, new LayoutLoadedEventArgs());
            projectHandler.Verify(p => p.EnsureOpenProject(It.IsAny<string>(), It.IsAny<string>()), Times.Once);
            application.Raise(a => a.LayoutClosed += null, new LayoutClosedEventArgs());
            Assert.False(integration.IsProjectOpen);
            projectHandler.Verify(p => p.CloseProject());
        }

        /// <summary>
        /// The host creates the extension through its importing constructor. That constructor also sets the catalog folder
        /// from TheApplication.ApplicationStartupPath, and TheApplication (014) cannot be loaded by Mono (it implements a
        /// WPF dialog method), so under Mono the constructor stops there. The test wires the same fields and subscriptions
        /// the constructor wires, leaving out only that catalog folder.
        /// </summary>
        private static ObjectStoreMagicExtension CreateAsTheHostDoes(IApplication application, ISyritiaComponentFramework framework, IProjectHandler projectHandler,
            IObjectStore store, IAtomsServices atomsServices, ICommandProvider commandProvider)
        {
            var type = typeof(ObjectStoreMagicExtension);
            var integration = (ObjectStoreMagicExtension)FormatterServices.GetUninitializedObject(type);
            void Set(string field, object value) => type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(integration, value);
            Set("application", application);
            Set("messageService", new Mock<IMessageService>().Object);
            Set("projectHandler", projectHandler);
            Set("eCatHandler", new Mock<IECatHandler>().Object);
            Set("dragDropHighlighting", new Mock<IDragDropHighlighting>().Object);
            Set("atomsServices", atomsServices);
            Set("objectStore", store);
            Set("atomsResolver", new Mock<IAtomsResolver>().Object);
            Set("commandProvider", commandProvider);
            Set("transformationService", framework.GetService<BelneVel.TransformationService.ITransformationService>());
            Set("needOpenProject", true);
            var mediatorsField = type.GetField("mediators", BindingFlags.Instance | BindingFlags.NonPublic);
            Set("mediators", Activator.CreateInstance(typeof(System.Collections.Concurrent.ConcurrentDictionary<,>).MakeGenericType(mediatorsField.FieldType.GetGenericArguments())));
            var pendingField = type.GetField("toBeProcessedControllers", BindingFlags.Instance | BindingFlags.NonPublic);
            Set("toBeProcessedControllers", Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(pendingField.FieldType.GetGenericArguments())));
            var utils = type.Assembly.GetType("LanviTix.ObjectStoreMagic.Utils");
            utils.GetProperty("DomainObjectManager", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, store.DomainObjectManager);
            utils.GetProperty("AtomsServices", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, atomsServices);
            utils.GetProperty("Application", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, application);
            type.GetMethod("SubscribeSimEvents", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(integration, null);
            return integration;
        }

        private static object Fake(Type type)
        {
            return type.IsInterface ? ((Mock)Activator.CreateInstance(typeof(Mock<>).MakeGenericType(type))).Object : null;
        }
    }
}
