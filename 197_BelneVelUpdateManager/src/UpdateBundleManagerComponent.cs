/*
 * Hosts the bundle manager inside the component framework, supplying its commands and serving as
 * the source of package providers. Initialize wires nothing itself; it only subscribes to the
 * framework's startup-completing event, and that handler builds the dependency container and
 * registers all services. Commands and package providers are both created from that container, so
 * they are only usable after the event has fired. The component registers itself as the package
 * provider container, letting resolved services call back into GetPackageProviders on this same
 * instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Logging;
using BelneVel.Update.PackageUtils;
using BelneVel.Update.UiBase;
using BelneVel.UpdateManager.BundleManagement;
using BelneVel.UpdateManager.BundleManagement.Model;
using BelneVel.UpdateManager.Commands.BundleManager;
using BelneVel.UpdateManager.Contracts;
using BelneVel.UpdateManager.Persistence;
using BelneVel.UpdateManager.Utils;
using IPackageProvider = BelneVel.UpdateManager.Contracts.IPackageProvider;

namespace BelneVel.UpdateManager
{
	[UsedImplicitly]
	public class UpdateBundleManagerComponent : SyritiaComponent, IPackageProviderContainer
	{
		private IEnumerable commands;
		private Container container;
		private IOutputWindow traceLogger;

		public IEnumerable<IPackageProvider> GetPackageProviders()
		{
            // A configuration section that is missing or is not an array of provider entries
            // yields an empty array, so no providers are loaded rather than an error being raised.
            PackageProviderConfiguration[] pc = ConfigurationService.ReadConfiguration(PackageProviderConfiguration.ConfigurationSection) as PackageProviderConfiguration[] ?? new PackageProviderConfiguration[0];
            var interfaceLoader = new InterfaceLoader(container, ComponentFramework, TraceLogger);
			// Null entries are skipped and only each entry's type is passed on; the loader
			// resolves those types with the same container, framework and output window.
			return interfaceLoader.LoadTypes<IPackageProvider>(pc.Where(c => c != null).Select(c => c.Type));
		}

		public override IEnumerable Commands
		{
			// Built once on first access and cached; the list holds the open, create and load
			// bundle commands, each resolved from the container with its dependencies.
			get { return commands ?? (commands = InitializeCommands()); }
		}

		private IOutputWindow TraceLogger
		{
			get
			{
				// The output window is fetched lazily by its name and reused on every later
				// access.
				return traceLogger ?? (traceLogger = OutputWindow.GetInstance("BelneVel.UpdateManager"));
			}
		}

		public override void Initialize()
		{
			base.Initialize();
			// Container setup is deferred to this event, so until it fires the container field is
			// null.
			ComponentFramework.StartupCompleting += OnComponentFrameworkStartupCompleted;
		}

		private IEnumerable InitializeCommands()
		{
			return new List<Command>
			{
				container.Create<OpenBundleDialogCommand>(),
				container.Create<CreateBundleCommand>(),
				container.Create<LoadBundleCommand>()
			};
		}

		private void OnComponentFrameworkStartupCompleted(object sender, EventArgs e)
		{
			container = new Container(ComponentFramework);
			// Resolving IExtendedContainer hands out this same container, letting services create
			// further objects from it.
			container.Register<IExtendedContainer>(x => container).WithLifetime(Lifetime.Singleton);
			// Dispatcher.CurrentDispatcher is read when the factory runs, so the proxy wraps the
			// dispatcher of the thread on which it runs; the singleton lifetime then keeps that
			// single proxy.
			container.Register<IDispatcher>(c=> new DispatcherProxy(Dispatcher.CurrentDispatcher)).WithLifetime(Lifetime.Singleton);

			//----------------------------------------------------------------------------
			// private

			container.Register<ITheApplication, TheApplication>().WithLifetime(Lifetime.Singleton);
			// Registrations without WithLifetime use the container's default lifetime, unlike the
			// ones marked singleton.
			container.Register<IBundleDirectory, BundleDirectory>();
			container.Register<IRolloutDirectory, RolloutDirectory>();
			container.Register<ITargetsDirectory, TargetsDirectory>();
			container.Register<IUpdateManagerPersistence, FlatFolderPersistence>();
			// The component itself answers IPackageProviderContainer, so services asking for it
			// reach GetPackageProviders on this instance.
			container.Register<IPackageProviderContainer>(c=>this).WithLifetime(Lifetime.Singleton);
			//----------------------------------------------------------------------------
			// BundleManagement
			container.Register<IOptionsOpener, OptionsOpener>();
			container.Register<IPackageInfoFactory, PackageInfoFactory>();
			container.Register<IPackageFactory, PackageFactory>();
			container.Register<IBundlePersistence, BundlePersistence>();
			container.Register<IBundleConverter, BundleConverter>();
			container.Register<ILandaliaMessageBoxLauncher, LandaliaMessageBoxLauncher>();
			container.Register<IBundleManagerSettings, BundleManagerSettings>();
			// Name generators, editor frames and the opened-bundle provider are singletons, so
			// every consumer shares one instance of each.
			container.Register<INameGeneratorContainer, NameGeneratorContainer>().WithLifetime(Lifetime.Singleton);
			container.Register<IEditorFrameContainer, EditorFrameContainer>().WithLifetime(Lifetime.Singleton);
			container.Register<IBundleSettings, BundleSettings>();
			// PackageDirectory is built by a factory lambda rather than mapped by type.
			container.Register<IPackageDirectory>(x => new PackageDirectory());
			//----------------------------------------------------------------------------
			// BundleNameValidator
			container.Register<IBundleNameValidator, BundleNameValidator>();

			//----------------------------------------------------------------------------
			// IPathSelectorDialog
			container.Register<IPath, PathHandler>();
			container.Register<IFileNameValidator, FileNameValidator>();

			//----------------------------------------------------------------------------
			// BundleCreator
			container.Register<IZipFile, ZipProxy>();
			// File system and zip access go through proxy interfaces registered here rather than
			// through static calls.
			container.Register<IDirectory, DirectoryProxy>();
			container.Register<IFile, FileProxy>();
			container.Register<IOpenedBundleProvider, OpenedBundleProvider>().WithLifetime(Lifetime.Singleton);

            //----------------------------------------------------------------------------
            // ProgressDialog
            container.Register<IProgressDialogFactory, ProgressDialogFactory>();

            //----------------------------------------------------------------------------
            // BundleSaveLogic
            container.Register<BundleManagement.Persistence.IBundleSaveLogicFactory, BundleManagement.Persistence.BundleSaveLogicFactory>();
        }
	}
}
