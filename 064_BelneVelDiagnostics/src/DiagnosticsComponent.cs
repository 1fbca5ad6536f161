namespace BelneVel.Diagnostics
{
	using System;
	using System.Linq;
	using System.Windows.Controls;
	using System.Windows.Input;
	using Syritia.Components;
	using Syritia.UIFramework;
	using Contracts.DeviceInfoService;
	using DiagnosisUi;
	using BelneVel.Diagnostics.CellDiagnosticsControl;
	using BelneVel.Diagnostics.DiagnosticsMonitor;
	using BelneVel.Diagnostics.LogViewer;
	using Common.ResourceAccess;
	using CoreUtil.Logging;
	using WorkVisualCommonUI;
	using System.Windows.Forms;

	/// <summary>
	/// Component for the runtime diagnosis.
	/// </summary>
	public class DiagnosticsComponent : WpfEditorComponentBase<CellDiagnosticsView>, IJumpResolver
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public DiagnosticsComponent()
			: base(false, "BelneVel.Diagnostics.CellDiagnosticsViewModel", new string[] { "WorkspaceAdministration" }, "WindowMonitoring.Icon")
		{
		}

		/// <summary>
		/// Gets the resource accessor of this component.
		/// </summary>
		/// <return>The resources.</return>
		public IIndexedResourceAccessor Resources => CreateResourceAccessor();

		/// <summary>
		/// Initialize the resource accessor for the editor.
		/// </summary>
		/// <returns>The new resource accessor.</returns>
		protected IIndexedResourceAccessor CreateResourceAccessor()
		{
			return new CommonResourceAccessor(CommonResourceService);
		}

		/// <exception cref="Syritia.Components.ServiceNotFoundException">
		/// Type '<typeparamref name="T"/>' is unknown!
		/// </exception>
		private T GetService<T>() where T : class
		{
			var service = GetService(typeof(T)) as T;
			if (service == null)
				throw new ServiceNotFoundException();
			return service;
		}

		/// <summary>
		/// Called to navigate to the destination.
		/// </summary>
		/// <param name="destination">Destination to navigate.</param>
		/// <param name="tag">Provided additional information.</param>
		public void JumpTo(Uri destination, object tag)
		{
			// The cursor captured here is restored in the finally block on every exit path,
			// including the early returns.
			var currentCursor = System.Windows.Forms.Cursor.Current;
			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				if (destination == null)
					return;

				// The first parameter of the jump URI names the module to search for among the
				// controller's data sources.
				var moduleName = destination.GetParameter(0);

				//Retrieve the framework
				var commandManagerService = GetService(typeof(IUIFramework2)) as IUIFramework2;
				if (commandManagerService == null)
					return;

				// Runs the component's own command first so the diagnosis view and its view model
				// exist before they are read below.
				GetService<ISyritiaCommandManager>()
					.GetCommandInfo(
						"BelneVel.Diagnostics.DiagnosticsComponent.Command")
					.Execute();

				var viewModel = (CellDiagnosticsViewModel)ViewModel;
				var controllers = viewModel.Controllers;

				RemoteControllerViewModel controller = null;
				// The controller list is locked while it is searched, so the search does not run
				// against a concurrent change.
				lock (controllers)
				{
					// A controller matches when its device id occurs anywhere in the URI path,
					// ignoring case; the first match in list order wins.
					controller =
						controllers
							.Where(c => destination.AbsolutePath.ToLowerInvariant().Contains(c.DeviceInfo.Id.ToLowerInvariant()))
							.FirstOrDefault();
				}

				if (controller != null)
				{
					const int maxConnectionLoop = 50;
					// Polls for up to 50 rounds of 100 ms, about five seconds, until the
					// controller has stopped connecting and has data sources.
					for (var i = 0; i < maxConnectionLoop; i++)
					{
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

						// Pumps the message loop so the user interface keeps responding while this
						// method blocks the UI thread.
						System.Windows.Forms.Application.DoEvents();

						System.Threading.Thread.Sleep(100);
						if (!controller.UpdateTask.Connecting && controller.DataSources != null)
							break;
						if (i == maxConnectionLoop)
						{
							MessageLogger.WriteError("Online",
								Resources.Strings["BelneVel.Diagnostics.DiagnosticsComponent.Caption"] + ": "
									+ Resources.Strings["BelneVel.Diagnostics.LogViewEditorComponent.NoDiag"] + ". "
									+ Resources.Strings["BelneVel.Diagnostics.LogViewEditorComponent.LostConnection"],
								String.Empty);
							return;
						}
					}

					var result = false;

					if (controller.DataSources != null)
					{
						// Every data source whose display name contains the module name, ignoring
						// case, is selected in turn, so the last match stays selected and expanded.
						foreach (ModuleDiagnosticsViewModel data in controller.DataSources)
						{
							if (data.DisplayName.ToLowerInvariant().Contains(moduleName.ToLowerInvariant()))
							{
								result = true;
								controller.SelectedDataSource = data;
								controller.IsExpanded = true;
								// The tree node is looked up by the data source path; when none is
								// found, the tree selection is left as it is.
								DataSourceNode moduleNode = controller.ModuleTreeVm.GetNodeByPathName(data.Path);
								if (moduleNode != null)
								{
									moduleNode.ExpandBranchUpwards();
									moduleNode.IsSelected = true;
								}
							}
						}
					}

					// Logs the same error as for an unknown controller when no data source matched
					// the module name.
					if (!result)
					{
						MessageLogger.WriteError("Online",
							Resources.Strings["BelneVel.Diagnostics.DiagnosticsComponent.Caption"] + ": "
								+ Resources.Strings["BelneVel.Diagnostics.LogViewEditorComponent.NoDiag"] + ". "
								+ Resources.Strings["BelneVel.Diagnostics.LogViewEditorComponent.LostConnection"],
							String.Empty);
						return;
					}
				}
				else
				{
					MessageLogger.WriteError("Online",
						Resources.Strings["BelneVel.Diagnostics.DiagnosticsComponent.Caption"] + ": "
							+ Resources.Strings["BelneVel.Diagnostics.LogViewEditorComponent.NoDiag"] + ". "
							+ Resources.Strings["BelneVel.Diagnostics.LogViewEditorComponent.LostConnection"],
						String.Empty);
				}
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = currentCursor;
			}
		}

		/// <summary>
		/// Can be used to test if a <see cref="System.Uri"/> can be resolved by this <see cref="IJumpResolver"/>.
		/// </summary>
		/// <param name="jumpTarget">The un-resolved target uri.</param>
		/// <returns><code>true</code> if the jump can be resolved.</returns>
		public bool CanJump(Uri jumpTarget)
		{
			// A jump is accepted only for this component's authority and only when the local path
			// names a listed module identifier.
			var moduleIdentifier = new[] { "ProfinetDeviceDiagMon" };
			if (jumpTarget.Authority == "belnevel.diagnostics.diagnosticscomponent")
			{
				foreach (var identifier in moduleIdentifier)
				{
					if (jumpTarget.LocalPath.Contains(identifier))
						return true;
				}
			}

			return false;
		}
	}
}
