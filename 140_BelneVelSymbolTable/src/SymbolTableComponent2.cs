/*
 * Opens one symbol table editor window per device controller and keeps each window tied to its
 * controller. Services come from GetService, which asks the TypeLoader container first and falls
 * back to the base component. Initialize must run first: it creates the container and subscribes
 * to StartupCompleting, which registers the logger and merge types and attaches the
 * solution-closed and workspace-loaded handlers. Editors are found again by scanning
 * UIFramework.Editors for a GenericDocument whose identifier equals the controller. That lookup
 * drives renaming, closing on modification, reuse on reopen and the checked command state.
 */
using Syritia.Components;
using Syritia.Core;
using Syritia.Core.Dockable;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using BelneVel.Atoms.Device;
using BelneVel.Common.ViewModel;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Windows;
using BelneVel.Merge;
using BelneVel.SymbolTable.Implementations;
using BelneVel.SymbolTable.Interfaces;
using BelneVel.SymbolTable.Merge;
using BelneVel.SymbolTable.SymbolTableControl;
using BelneVel.Utility;
using System;
using System.Linq;
using System.Windows.Threading;
using BelneVel.AtomsServices.Help;
using ComponentServices = BelneVel.AtomsServices.Component.ComponentServices;
using BelneVel.AtomsServices.DocumentProviders;
using BelneVel.AFApplicationCore;

namespace BelneVel.SymbolTable
{
	/// <summary>
	/// Implement a SymbolTableComponent
	/// </summary>
	public class SymbolTableComponent2 : SyritiaComponent, IServiceProvider
	{
		/// <summary>
		/// Each field caches its service on the first non-null lookup; a null result is looked up
		/// again on the next property access.
		/// </summary>
		private ICommonResourceService2 commonResources;
		private IObjectStore objectStore;
		private IUIFramework2 uiFramework;
		private IWorkspaceManagement workspaceManagement;

		/// <summary>
		/// Null until Initialize runs, in which case GetService only consults the base component.
		/// </summary>
		internal IContainer TypeLoader { get; private set; }

		protected IUIFramework2 UIFramework
		{
			get
			{
				return uiFramework ??
					   (uiFramework = GetService(typeof (IUIFramework2)) as IUIFramework2);
			}
		}

		private ICommonResourceService2 CommonResources
		{
			get
			{
				return commonResources ??
					   (commonResources = GetService(typeof (ICommonResourceService2)) as ICommonResourceService2);
			}
		}

		private IObjectStore ObjectStore
		{
			get
			{
				return objectStore ??
					   (objectStore = GetService(typeof (IObjectStore)) as IObjectStore);
			}
		}

		private IWorkspaceManagement WorkspaceManagement
		{
			get
			{
				return workspaceManagement ??
					   (workspaceManagement = GetService(typeof (IWorkspaceManagement)) as IWorkspaceManagement);
			}
		}

		#region IServiceProvider Members

		/// <summary>
		/// Order: the container is asked when both the type and the container exist;
		/// base.GetService answers when the container is absent or returns null.
		/// </summary>
		public object GetService(Type service)
		{
			var result = ((service != null) && (TypeLoader != null))
				? TypeLoader.Resolve(service)
				: null;

			return result ?? base.GetService(service);
		}

		#endregion

		public override void Initialize()
		{
			base.Initialize();

			TypeLoader = new Container(ComponentFramework);

			// Type registrations and event subscriptions are deferred until the framework raises
			// StartupCompleting.
			ComponentFramework.StartupCompleting += StartupCompleting;
		}

		#region Main methods

		/// <summary>
		/// Open editor window for a selected item or active deviceController
		/// parameters[0] may be an IDeviceController
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="parameters">The parameters.</param>
		public void SymbolTableEditor(object context, object[] parameters)
		{
			// Controller precedence: first parameter if it is an IDeviceController, else the
			// single selected object, else the active-device-controller context value; with none,
			// nothing opens.
			IDeviceController controller = null;
			if (parameters != null && parameters.Length > 0)
			{
				controller = parameters[0] as IDeviceController;
			}

			if (controller == null)
			{
				controller = UIFramework.GetSingleSelectedObject() as IDeviceController;
			}

			if (controller == null)
			{
				controller = UIFramework.GetContext("BelneVel.ActiveDeviceController").Value as IDeviceController;
            }

          
			if (controller == null)
			{
				return;
			}

			// An editor for this controller already exists, so it is activated instead of a second
			// one being opened.
			if (TryOpen(controller))
			{
				return;
			}

            var viewmodel = new SymbolTableViewModel2(this.ComponentFramework, controller);
			var view = new SymbolTableView {DataContext = viewmodel};

			var editor = UIFramework.OpenEditorWindow("SymbolTable.Editor", view);

			// The controller becomes the document identifier that GetEditor and
			// ControllerOnObjectChanged compare against.
			editor.Document = new GenericDocument(viewmodel, controller);

            editor.Caption = string.Format(
 "[{0}] - {1}",
 controller.DisplayName,
 this.CommonResources.GetString("BelneVel.SymbolTable.SymbolTableComponent.Caption"));
			editor.IconName = "SymbolTable.Edit.Icon";
			editor.EndInit();

			// These subscriptions close the editor when the controller is modified and update its
			// caption when the controller is renamed.
			controller.ObjectChanged += ControllerOnObjectChanged;
			controller.PropertyChanged += ControllerPropertyChanged;
		}

		#endregion

		#region Private functions

		/// <summary>
		/// The components close its editors, if its connected controller was refreshed
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="ObjectChangedEventArgs"/> instance containing the event data.</param>
		private void ControllerOnObjectChanged(object sender, ObjectChangedEventArgs e)
		{
			// Only Modified alterations close editors; other alteration types are ignored.
			if (e.AlterationType == AlterationType.Modified)
			{
				// Iterates a copy of the editor list, so the loop is unaffected if closing an
				// editor alters UIFramework.Editors.
				foreach (IEditorFrame2 editor in UIFramework.Editors.ToList())
				{
					if (editor.Control is SymbolTableView)
					{
						var doc = editor.Document as GenericDocument;
						if (doc != null && sender.Equals(doc.DocumentIdentifier))
						{
							editor.CloseWithoutCheck();
						}
					}
				}
			}
		}

		/// <summary>
		/// The components update the caption of its editor, if the name of its connected controller was changed
		/// </summary>
		/// <param name="sender">The controller</param>
		/// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
		private void ControllerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Only a DisplayName change rebuilds the caption, in the same format as on opening,
			// e.g. "[Robot1] - " followed by the localized caption text.
			if (e.PropertyName == "DisplayName")
			{
				var editor = GetEditor(sender as IDeviceController);
				if (editor != null)
				{
					editor.Caption = string.Format(
						"[{0}] - {1}",
						(sender as IDeviceController).DisplayName,
						CommonResources.GetString("BelneVel.SymbolTable.SymbolTableComponent.Caption"));
				}
			}
		}

		/// <summary>
		/// Linear search that returns the first SymbolTableView editor whose GenericDocument
		/// identifier equals the controller; null for a null controller or when nothing matches.
		/// </summary>
		private IEditorFrame2 GetEditor(IDeviceController controller)
		{
			if (controller == null)
			{
				return null;
			}

			foreach (IEditorFrame2 editor in UIFramework.Editors)
			{
				if (editor.Control is SymbolTableView)
				{
					var doc = editor.Document as GenericDocument;
					if (doc != null && controller.Equals(doc.DocumentIdentifier))
					{
						return editor;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Closes all opened editors while solution is closing.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void SolutionClosed(object sender, EventArgs e)
		{
			var openSTViewList = UIFramework.Editors
												.Where(x => x.Control is SymbolTableView)
												.ToList();

            // Closes the snapshot from last to first.
            for (var i = openSTViewList.Count - 1; i >= 0; i--)
            {
				openSTViewList[i].CloseWithoutCheck();
			}
		}

		#endregion

		#region private methods

		private void StartupCompleting(object sender, EventArgs e)
		{
			// Singleton lifetime: each of these interfaces resolves to one shared instance from
			// the container.
			TypeLoader.Register<ISymbolTableLogger, SymbolTableLogger>().WithLifetime(Lifetime.Singleton);
			TypeLoader.Register<IMergeContext, SymbolTableMergeContext>().WithLifetime(Lifetime.Singleton);
			TypeLoader.Register<ISymbolTableMergeManager, SymbolTableMergeManager>().WithLifetime(Lifetime.Singleton);

			// Either service may be null if neither the container nor the base provides it; its
			// subscription is then skipped.
			if (ObjectStore != null)
			{
				ObjectStore.Solution.SolutionClosed += SolutionClosed;
			}

			if (WorkspaceManagement != null)
			{
				WorkspaceManagement.WorkspaceLoaded += WorkspaceLoaded;
			}

		}

		/// <summary>
		/// Ignores parameters. Visible only when there is a selected or active controller and the
		/// active workspace is WorkspaceProgramming; also checked when that controller already has
		/// an open editor.
		/// </summary>
		private CommandStates SymbolTableEditorCommandState(object context, object[] parameters)
		{
			var controller = UIFramework.GetSingleSelectedObject() as IDeviceController;
			if (controller == null)
			{
				controller = UIFramework.GetContext("BelneVel.ActiveDeviceController").Value as IDeviceController;
			}

			if (controller == null
				|| WorkspaceManagement.ActiveWorkspace?.SystemName != "WorkspaceProgramming")
			{
				return CommandStates.Invisible;
			}

			if (GetEditor(controller) != null)
			{
				return CommandStates.Visible | CommandStates.Checked;
			}

			return CommandStates.Visible;
		}

		/// <summary>
		/// Returns true after activating an open editor for the controller, false when none is
		/// found.
		/// </summary>
		private bool TryOpen(IDeviceController controller)
		{
			var editor = GetEditor(controller);
			if (editor != null)
			{
				editor.Activate();
				return true;
			}
			return false;
		}

		private void WorkspaceLoaded(object sender, WorkspaceEventArgs e)
		{
			// Loading the programming workspace makes every symbol table editor visible again.
			if (e.Workspace.SystemName == "WorkspaceProgramming")
			{
				// show editor windows
				foreach (IEditorFrame2 editor in UIFramework.Editors)
				{
					if (editor.Control is SymbolTableView)
					{
						editor.Visible = true;
					}
				}
			}
		}

		#endregion
	}
}
