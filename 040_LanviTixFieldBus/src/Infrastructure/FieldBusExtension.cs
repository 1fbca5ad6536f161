/*
 * Plugin entry point that wires the I/O mapping panel into the host at startup. Initialize
 * resolves services from the IoC container and registers a command that shows the panel. It then
 * loads the field-bus assemblies found beside the interfaces assembly, and finally builds,
 * initializes and docks the mapping view model. The command later looks the panel up among the
 * dock panels, so the panel must be added before the command runs. The closing EvaluateCanExecute
 * refreshes the command once the panel exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Reflection;
using Caliburn.Micro;
using log4net;
using LanviTix.CellDiagram.Extension;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Properties;
using LanviTix.FieldBus.UI.IoMapping.Interface;
using LanviTix.FieldBus.UI.IoMapping.ViewModel;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using IMainConnectionManager = LanviTix.FieldBus.Interfaces.IMainConnectionManager;
using ILog = log4net.ILog;
using LogManager = log4net.LogManager;

namespace LanviTix.FieldBus.Infrastructure
{
	/// <summary>
	/// fieldbus extension
	/// </summary>
	[Export(typeof(IPlugin))]
	public class FieldBusExtension : IPlugin
	{
		/// <summary>
		/// Shared logger handed to the assembly loader in LoadAssemblies.
		/// </summary>
		private static readonly ILog Log4NetLogger = LogManager.GetLogger(typeof(FieldBusExtension));

		/// <summary>
		/// initializes this extension
		/// </summary>
		public void Initialize()
		{
			ICommandRegistry commandRegistry = IoC.Get<ICommandRegistry>(null);
			IMessageService messageService = IoC.Get<IMessageService>(null);
			IDockAwareWindowManager windowManager = IoC.Get<IDockAwareWindowManager>(null);
			IApplication application = IoC.Get<IApplication>(null);

			// The id string identifies the command in the registry. The
			// Show_IOInterconnectionEditor resource is passed as its translated text id.
			OpenIoMappingPluginCommand openIoMappingPluginCommand = new OpenIoMappingPluginCommand(messageService,
				application, windowManager,
				"Show.IOInterconnectionEditor.Id",
				Resource.Show_IOInterconnectionEditor,
				Icons.IconNames.SingleConnection);

			commandRegistry.RegisterActionItem(openIoMappingPluginCommand);

			LoadAssemblies();

			IDockAwareWindowManager manager = IoC.Get<IDockAwareWindowManager>(null);

			IEventAggregator eventAggregator = IoC.Get<IEventAggregator>();
			IConnectionManagerProvider connectionManagerProvider = IoC.Get<IConnectionManagerProvider>();
			ISelectionManager value = IoC.Get<ISelectionManager>(null);
			IMainConnectionManager mainConnectionManager = IoC.Get<IMainConnectionManager>(null);
			IPlugAndPlayHelper plugAndPlayHelper = IoC.Get<IPlugAndPlayHelper>(null);
			ISignalMapViewModel signalMapViewModel = IoC.Get<ISignalMapViewModel>(null);
			Syritia.Components.ISyritiaComponentFramework edeComponentFramework = IoC.Get<Syritia.Components.ISyritiaComponentFramework>(null);
			// Built directly rather than through the container, and initialized before it is added
			// to the dock panels.
			IoMappingViewModel ioMappingViewModel = new IoMappingViewModel(messageService, eventAggregator, connectionManagerProvider,
				value, application, mainConnectionManager, plugAndPlayHelper,
				signalMapViewModel, edeComponentFramework);
			ioMappingViewModel.Initialize();

			// The command finds the panel among these dock panels by the id IoMappingViewModel, so
			// it can only be found once it has been added here.
			manager.DockPanels.Add(ioMappingViewModel);
			openIoMappingPluginCommand.EvaluateCanExecute();
		}

		/// <summary>
		/// handles extension exit.
		/// </summary>
		public void Exit()
		{
		}

		/// <summary>
		/// Gets the property container
		/// </summary>
		/// <returns></returns>
		public static IPropertyContainer GetPropertyContainer()
		{
			return IoC.Get<IPropertyContainer>(null);
		}

		/// <summary>
		/// Yields one path per matching DLL, made relative to basedir where possible. A null, empty
		/// or missing directory yields nothing, and only the top directory is searched, not
		/// subfolders.
		/// </summary>
		private IEnumerable<string> GetAssemblies(string basedir, string directory)
		{
			if (!string.IsNullOrEmpty(directory))
			{
				DirectoryInfo directoryInfo = new DirectoryInfo(directory);
				if (directoryInfo.Exists)
				{
					foreach (FileInfo fi in directoryInfo.GetFiles("LanviTix.FieldBus.*.dll"))
					{
						yield return GetRelativeFileName(basedir, fi.FullName);
					}
				}
			}
		}

		/// <summary>
		/// Folder of the assembly that defines IConnectionsManager; the plugin's sibling assemblies
		/// are searched here.
		/// </summary>
		private string GetDirectory()
		{
			return Path.GetDirectoryName(Assembly.GetAssembly(typeof(IConnectionsManager)).Location);
		}

		/// <summary>
		/// Strips dir as a plain, case-sensitive string prefix with no path normalization. For
		/// example, dir C:\App\ and filename C:\App\Plugins\X.dll give Plugins\X.dll, and a
		/// filename outside dir is returned unchanged.
		/// </summary>
		private string GetRelativeFileName(string dir, string filename)
		{
			if (filename.StartsWith(dir))
			{
				return filename.Substring(dir.Length);
			}

			return filename;
		}

		/// <summary>
		/// Each file is loaded on its own; an exception for one file is swallowed and loading
		/// continues with the next.
		/// </summary>
		private void LoadAssemblies()
		{
			string directory = GetDirectory();
			foreach (string assemblyFileName in GetAssemblies(PathUtility.BaseDirectory, directory))
			{
				try
				{
					string fileNameToLoad = assemblyFileName;
					// If the relative path does not exist under the base directory, only the bare
					// file name is passed to the loader.
					if (!File.Exists(Path.Combine(PathUtility.BaseDirectory, assemblyFileName)))
					{
						fileNameToLoad = Path.GetFileName(assemblyFileName);
					}
					AppLoader.Instance.LoadUserAssembly(Log4NetLogger, fileNameToLoad);
				}
				catch (Exception)
				{
				}
			}
		}
	}

	/// <summary>
	/// Open IoMapping Plugin Command
	/// </summary>
	public sealed class OpenIoMappingPluginCommand : ActionItem
	{
		private readonly IDockAwareWindowManager dockAwareWindowManager;
		private readonly IMessageService messageService;
		private readonly IApplication application;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="messageService"></param>
		/// <param name="application"></param>
		/// <param name="dockAwareWindowManager"></param>
		/// <param name="id"></param>
		/// <param name="translatedTextId"></param>
		/// <param name="iconName"></param>
		public OpenIoMappingPluginCommand(IMessageService messageService, IApplication application, IDockAwareWindowManager dockAwareWindowManager, string id, string translatedTextId, string iconName)
			: base(id, translatedTextId, iconName, null, "Button")
		{
			this.messageService = messageService;
			this.application = application;
			this.dockAwareWindowManager = dockAwareWindowManager;
			// The command can always execute.
			canExecute = delegate
			{
				return true;
			};
		}

		/// <inheritdoc />
		public override void Execute()
		{
			// Runs without arguments, so it only shows the panel and selects no controller.
			Execute(null);
		}

		/// <inheritdoc />
		public override void Execute(PropertyCollection args)
		{
			// Shows the mapping panel. When args has at least one entry, the first value is read
			// as a component name and the controller whose component has that name is selected. If
			// nothing matches, or the value is not a string, the selection becomes null.
			try
			{
				IDockableScreen dockableScreen = GetDockableScreen();
				dockAwareWindowManager.SetScreenVisibility(dockableScreen, visibility: true);

				// When setting visibility did not make the panel visible, it is shown through the
				// dock manager using a fresh lookup.
				if (!dockableScreen.IsVisible)
				{
					dockAwareWindowManager.ShowDockPanels(new List<IDockableScreen> { GetDockableScreen() });
				}

				if (dockableScreen is IoMappingViewModel ioMappingViewModel && args != null && args.Any())
				{
					// The controller list is refreshed from the application's current components
					// before the name lookup below.
					ioMappingViewModel.UpdateUi(application.SimComponents().Select(x => new ControllerViewModel(application, x)));
					ioMappingViewModel.IoTreePanelLeft.SelectedController =
						ioMappingViewModel.Controllers.FirstOrDefault(x => x.SimComponent.Name == args[0].Value as string);
				}
			}
			catch (Exception)
			{
				// Any exception ends here as an error message naming the command id. This includes
				// a null screen when no panel was docked, which fails at the IsVisible check.
				messageService.AppendMessage($"could not initialize {Id}", MessageLevel.Error);
			}
		}

		private IDockableScreen GetDockableScreen()
		{
			// Resolves the window manager again from the container instead of using the injected
			// one. Returns null when no dock panel has the IoMappingViewModel id.
			return IoC.Get<IDockAwareWindowManager>().DockPanels.FirstOrDefault(x => x.PanelId == nameof(IoMappingViewModel));
		}
	}
}
