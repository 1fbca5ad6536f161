/*
 * Provides application services to the Syritia framework through GetService and registers a fixed
 * list of global commands. Most services are built on first access by null-coalescing properties
 * and then cached in instance fields, while the extension manager and the About-box view model
 * live in static fields shared by all instances. Initialize runs the base setup first, fills the
 * product name into the UI framework application name, gives an existing extension manager this
 * component's site, and hooks framework termination to save the startup path. The command
 * callbacks read the workspace manager and the reset flag held on this instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.AFApplicationCore.Dialogs;
using BelneVel.AFApplicationCore.ExtensionHandling;
using BelneVel.AFApplicationCore.MessageLogs;
using BelneVel.AFApplicationCore.Commands;
using BelneVel.AFApplicationCore.FileService;
using BelneVel.AFApplicationCore.OptionHandling;
using BelneVel.AFApplicationCore.Properties;
using BelneVel.AFApplicationCore.Reporting;
using BelneVel.AFApplicationCore.Selection;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Logging;

using EnvApplication = System.Windows.Forms.Application;

namespace BelneVel.AFApplicationCore
{
	/// <summary>
	/// The <see cref="AFCoreComponent"/> class provides the core services and registers commands. 
	/// </summary>
	public class AFCoreComponent : SyritiaComponent, IServiceProvider
	{
		private static readonly MessageLogger Logger = new MessageLogger("General", "BelneVel.AFApplicationCore.Properties.Resources");

		/// <summary>
		/// Static, so a manager created through any instance is seen by all; GetService creates it
		/// on demand, and Initialize only sets its Site if it already exists.
		/// </summary>
		private static ExtensionManagerImpl extensionManagerImpl;

		private static AboutBoxViewModel viewModelAboutBox;

		private IEnumerable<Command> commands;

		private IFileService fileServiceImplementation;

		private IOutputWindow logger;

		private IMessageLogs2 messageLogs2Implementation;

		/// <summary>
		/// Message logs service taken from the output window component; MessageLogs2Implementation
		/// wraps it.
		/// </summary>
		private IMessageLogs2 originalLogs2Implementation;

		private IReportingActionManager reportingActionManager;

		/// <summary>
		/// Set by the first ResetConfiguration call and never cleared here, so the registry write
		/// happens once per instance and the command shows as checked afterwards.
		/// </summary>
		private bool resetConfiguration;

		private SelectionManager selectionManager;

		private IUIFramework2 uiFramework2;

		private IWorkspaceManagement workspaceManager;

		/// <summary>
		/// The return value is a service at run-time. Some of the services are: FileService,SelectionService, LogService, ExtensionManager, ReportingActionManager
		/// </summary>
		/// <param name="serviceType">Type of the service looked for.</param>
		/// <returns>requested service object reference</returns>
		public object GetService(Type serviceType)
		{
			// Types are matched by exact equality in this order, and the first match wins;
			// anything else falls through to the base provider.
			if (typeof(IFileService) == serviceType)
			{
				return FileServiceImplementation;
			}
			if (typeof(ISelection) == serviceType)
			{
				return Selection;
			}
			if (typeof(IMessageLogs2) == serviceType)
			{
				return MessageLogs2Implementation;
			}
			if (typeof(IExtensionManager) == serviceType)
			{
				// The static manager is built lazily with a new TheApplication; if
				// ComponentFramework is not a SyritiaComponentFramework, the as cast passes null.
				if (ExtensionManager == null)
				{
					extensionManagerImpl = new ExtensionManagerImpl(ComponentFramework as SyritiaComponentFramework, new TheApplication());
				}
				return ExtensionManager;
			}
			if (typeof(IReportingActionManager) == serviceType)
			{
				return ReportingActionManager;
			}
			if (serviceType == typeof(IOptionProfileSelector))
			{
				return OptionProfileSelector.GetInstance();
			}
			if (serviceType == typeof(ITheApplication))
			{
				// Each request gets a new TheApplication instead of a cached one.
				return new TheApplication();
			}
			return base.GetService(serviceType);
		}

		/// <summary>
		///   Gets or sets the view model for About-Box
		/// </summary>
		public static AboutBoxViewModel ViewModelAboutBox
		{
			get
			{
				return viewModelAboutBox ?? (viewModelAboutBox = new AboutBoxViewModel());
			}
			set
			{
				viewModelAboutBox = value;
			}
		}

		/// <summary>
		///   Gets the commands which this component support.
		/// </summary>
		public override IEnumerable Commands
		{
			get
			{
				// The command list is built once, on first read, and reused afterwards.
				return commands ?? (commands = GetCommands());
			}
		}

		/// <summary>
		///   Gets the file service provider implementation.
		/// </summary>
		/// <value>
		///   The file service provider.
		/// </value>
		public IFileService FileServiceImplementation
		{
			get
			{
				return fileServiceImplementation ?? (fileServiceImplementation = new FileServiceImpl(ComponentFramework));
			}
		}

		/// <summary>
		///   Gets the singleton reporting action manager instance.
		/// </summary>
		/// <value>
		///   The reporting action manager.
		/// </value>
		public IReportingActionManager ReportingActionManager
		{
			get
			{
				if (reportingActionManager != null)
				{
					return reportingActionManager;
				}
			    // Provider types come from the "BelneVel.AFApplicationCore.Reporting" section; if
			    // that section is missing or is not a provider configuration array, the empty
			    // array means the loop adds nothing and the manager has no providers.
			    var configRead = ConfigurationService.ReadConfiguration("BelneVel.AFApplicationCore.Reporting") as ReportingActionProviderConfiguration[]
			                     ?? new ReportingActionProviderConfiguration[0];
				// TraceLogger is registered before anything is created, so it is available to the
				// ReportingActionManager and InterfaceLoader this container builds.
				var container = new Container(ComponentFramework);
			    container.Register(TraceLogger);
				reportingActionManager = container.Create<ReportingActionManager>();
			    var config = configRead.Select(c => c.Type);
                // Every provider the loader returns for the configured type names is added to the
                // cached manager.
                foreach (var provider in container.Create<InterfaceLoader>().LoadTypes<IReportingActionProvider>(config))
				{
					reportingActionManager.AddProvider(provider);
				}

				return reportingActionManager;
			}
		}

		/// <summary>
		///   Gets the selection service.
		/// </summary>
		public ISelection Selection
		{
			get
			{
				if (selectionManager == null)
				{
					selectionManager = new SelectionManager();
					// The mediator is created only together with the selection manager, so
					// SelectionMediator stays null until Selection has been read once.
					SelectionMediator = new SelectionMediator(UIFramework2, selectionManager);
				}
				return selectionManager;
			}
		}

		/// <summary>
		///   Gets the logger of this application.
		/// </summary>
		/// <value>
		///   The logger.
		/// </value>
		public IOutputWindow TraceLogger
		{
			get
			{
				return logger ?? (logger = OutputWindow.GetInstance("BelneVel.AFApplicationCore"));
			}
		}

		/// <summary>
		///   Gets the UIFrameWork IO service.
		/// </summary>
		public IUIFramework2 UIFramework2
		{
			get
			{
				return uiFramework2 ?? (uiFramework2 = ComponentFramework.GetService<IUIFramework2>());
			}
		}

		/// <summary>
		///   Gets the workspace management service.
		/// </summary>
		public IWorkspaceManagement WorkspaceManager
		{
			get
			{
				return workspaceManager ?? (workspaceManager = ComponentFramework.GetService<IWorkspaceManagement>());
			}
		}

		internal static ExtensionManagerImpl ExtensionManager
		{
			get
			{
				return extensionManagerImpl;
			}
			set
			{
				extensionManagerImpl = value;
			}
		}

		internal SelectionMediator SelectionMediator { get; private set; }

		/// <summary>
		///   Gets the message viewer.
		/// </summary>
		/// <value> The message viewer. </value>
		protected IMessageLogs2 MessageLogs2Implementation
		{
			get
			{
				// Building the wrapper reads OriginalMessageLogsImpl, so the output window
				// component is looked up on first use.
				return messageLogs2Implementation ?? (messageLogs2Implementation = new MessageLogs2Impl(CommonResourceService, OriginalMessageLogsImpl));
			}
		}

		/// <summary>
		///   Gets the original message logs service Implementation.
		/// </summary>
		protected IMessageLogs2 OriginalMessageLogsImpl
		{
			get
			{
				// Only a non-null result is cached; if the component yields nothing, the lookup
				// runs again on the next access.
				return originalLogs2Implementation ?? (originalLogs2Implementation = this.GetServiceFromComponent<IMessageLogs2>("Syritia.Views.OutputWindowComponent"));
			}
		}

		/// <summary>
		///   This method perform needed initialization.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			try
			{
			    // If the section is absent, a default configuration is used; any exception, such
			    // as a null ApplicationName, is logged and initialization continues.
			    var uiFrameworkConfiguration = ConfigurationService.ReadConfiguration("Syritia.UIFramework") as UIFrameworkConfiguration ?? new UIFrameworkConfiguration();
				uiFrameworkConfiguration.ApplicationName = uiFrameworkConfiguration.ApplicationName.Replace("%ProductName%", EnvApplication.ProductName);
			}
			catch (Exception ex)
			{
				DebugLogger.WriteError(ex);
			}

			if (ExtensionManager != null)
			{
				ExtensionManager.Site = Site;
			}

			// On termination the startup path is written back; configuration errors are swallowed
			// so that shutdown goes on, while other exceptions propagate.
			ComponentFramework.Terminating += (sender, args) =>
			{
				try
				{
					var startupConfiguration = ConfigurationService.ReadConfiguration(StartupConfiguration.ConfigurationSectionName) as StartupConfiguration ?? new StartupConfiguration();
					startupConfiguration.LastStartupPath = TheApplication.ApplicationStartupPath;
					ConfigurationService.WriteConfiguration(StartupConfiguration.ConfigurationSectionName, startupConfiguration);
				}
				catch (ConfigurationErrorsException)
				{
				}
			};
		}

		private IEnumerable<Command> GetCommands()
		{
			// Both workspace reset commands share one state callback, so reset-all is also
			// disabled when no workspace is active; Help.About is always enabled.
			return new List<Command>
			{
				new GlobalSyritiaCommand("Help.About",ShowAbout, () => CommandStates.Enabled),
				new GlobalSyritiaCommand("ApplicationCore.ResetActiveWorkspace", ResetActiveWorkspace, ResetActiveWorkspaceCommandState),
				new GlobalSyritiaCommand("ApplicationCore.ResetAllWorkspaces", ResetAllWorkspaces, ResetActiveWorkspaceCommandState),
				new GlobalSyritiaCommand("ApplicationCore.ResetConfiguration", ResetConfiguration, ResetConfigurationCommandState),
				new CloseCurrentEditorCommand(UIFramework2)
			};
		}

		/// <summary>
		/// Returns the component itself when it implements T; otherwise it asks the component as a
		/// service provider, and returns null if the component is not one.
		/// </summary>
		private T GetServiceFromComponent<T>(string componentName) where T : class
		{
		    var component = ComponentFramework.GetComponent(componentName);
			if (typeof(T).IsAssignableFrom(component.GetType()))
			{
				return component as T;
			}

			var serviceProvider = component as IServiceProvider;
			if (serviceProvider == null)
			{
				return null;
			}

			return serviceProvider.GetService<T>();
		}

		private void ResetActiveWorkspace()
		{
			if (WorkspaceManager != null && WorkspaceManager.ActiveWorkspace != null)
			{
				WorkspaceManager.ResetWorkspace(WorkspaceManager.ActiveWorkspace);
			}
		}

		/// <summary>
		/// Disabled when there is no workspace manager or no active workspace.
		/// </summary>
		private CommandStates ResetActiveWorkspaceCommandState()
		{
			if ((WorkspaceManager == null) || (WorkspaceManager.ActiveWorkspace == null))
			{
				return CommandStates.Disabled;
			}

			return CommandStates.Enabled;
		}

		private void ResetAllWorkspaces()
		{
			if (WorkspaceManager != null)
			{
				WorkspaceManager.ResetAllWorkspaces();
			}
		}

		private void ResetConfiguration()
		{
			try
			{
				// The flag is set before the registry write, so even if the write throws, later
				// calls do nothing and the command state reads as checked.
				if (!resetConfiguration)
				{
					resetConfiguration = true;
					if (EnvApplication.UserAppDataRegistry != null)
					{
						// Stores ResetConfiguration = 1 under the per-user application registry
						// key; this is skipped when that key is unavailable.
						EnvApplication.UserAppDataRegistry.SetValue("ResetConfiguration", 1);
					}
					Logger.AddInfo("ConfigurationWillBeReset");
				}
			}
			catch (Exception ex)
			{
				DebugLogger.WriteError(ex);
			}
		}

		private CommandStates ResetConfigurationCommandState()
		{
			// Flags are combined: after a reset the state is Enabled | Checked, while 0 leaves
			// plain Enabled.
			return CommandStates.Enabled | (resetConfiguration ? CommandStates.Checked : 0);
		}

		private void ShowAbout()
		{
			// Uses the shared static view model, which is created on first use if nothing has
			// assigned one.
			TheApplication.ShowWpfDialog(new AboutBox(ViewModelAboutBox));
		}
	}
}
