/*
 * Component that opens a read-only viewer editor for the KRC:\R1\System\$config.dat external file.
 * Both the command and its state resolve the target in the same way: if a device controller is
 * selected, they take the first external file whose ActionParameter matches that path; otherwise
 * they use the selected object itself as an external file. OpenEditor either re-activates an
 * existing viewer or builds a view and view model, then wraps them in a GenericDocument keyed by
 * the file. It also subscribes to changes on the file and its controller so the caption stays
 * current. Solution and workspace events are hooked once startup completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

using Syritia.Components;
using Syritia.Documents;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.DocumentProviders;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.RuntimeTools.ConfigDatViewer
{
	public class ConfigDatViewerComponent : SyritiaComponent, IEditorFactory2
	{
		private IAtomsServices atomsServices;
		private IObjectStore objectStore;

		private IUIFramework2 uiFramework;
		private IWorkspaceManagement workspaceManagement;
		/// <summary>
		/// A new array is built on every get, holding one command that links ConfigDatViewer to
		/// ConfigDatViewerCommandState.
		/// </summary>
		public override IEnumerable Commands
		{
			get
			{
				return new Command[] {
					new RuntimeToolsCommand("RuntimeTools.ConfigDatViewer", ConfigDatViewer, ConfigDatViewerCommandState),
				};
			}
		}

		internal IAtomsServices AtomsServices
		{
			// Unlike the other service getters, this uses a direct cast, so a service of the wrong
			// type throws instead of giving null. A null result is not cached, so the next access
			// asks again.
			get { return atomsServices ?? (atomsServices = (IAtomsServices)GetService(typeof(IAtomsServices))); }
		}

		internal IObjectStore ObjectStore
		{
			get { return objectStore ?? (objectStore = GetService(typeof(IObjectStore)) as IObjectStore); }
		}

		protected IUIFramework2 UIFramework
		{
			get { return uiFramework ?? (uiFramework = GetService(typeof(IUIFramework2)) as IUIFramework2); }
		}

		private IWorkspaceManagement WorkspaceManagement
		{
			get { return workspaceManagement ?? (workspaceManagement = GetService(typeof(IWorkspaceManagement)) as IWorkspaceManagement); }
		}

		public void ConfigDatViewer(object context, params object[] parameters)
		{
			var device = UIFramework.GetSingleSelectedObject() as IDeviceController;
			IExternalFile configDat = null;
			if (device != null)
			{
				// Only the first matching file is used, and the match ignores case.
				foreach (var candidate in device.ExternalFiles.Where(candidate => candidate.Manifest.ActionParameter.Equals(@"KRC:\R1\System\$config.dat", StringComparison.InvariantCultureIgnoreCase)))
				{
					configDat = candidate;
					break;
				}
			}
			else
			{
				// A file selected directly is passed on unchecked here. The state method keeps the
				// command disabled unless that file's path matches.
				configDat = UIFramework.GetSingleSelectedObject() as IExternalFile;
			}
			OpenEditor(configDat);
		}

		public override void Initialize()
		{
			base.Initialize();

			ComponentFramework.StartupCompleting += StartupCompleting;
		}

		/// <summary>
		/// These factory members return null or do nothing. Viewer editors are created only through
		/// OpenEditor.
		/// </summary>
		IEditorFrame2 IEditorFactory2.CreateEditor(string documentType, IDocument2 document)
		{
			return null;
		}

		IEditorFrame2 IEditorFactory2.CreateEditor(string documentType)
		{
			return null;
		}

		void IEditorFactory2.EndInit(IEditorFrame2 editorFrame)
		{
		}

		void IEditorFactory2.UpdateDocument(IEditorFrame2 editorFrame)
		{
		}

		/// <summary>
		/// Outside the WorkspaceProgramming workspace the command is always disabled. If a viewer
		/// is already open for the file, Checked is added so the command shows as toggled.
		/// </summary>
		private CommandStates ConfigDatViewerCommandState(object context, params object[] parameters)
		{
			if (WorkspaceManagement.ActiveWorkspace.SystemName != "WorkspaceProgramming")
			{
				return CommandStates.Disabled;
			}
			var device = UIFramework.GetSingleSelectedObject() as IDeviceController;
			IExternalFile configDat = null;
			if (device != null && device.ExternalFiles != null)
			{
				foreach (var externalFile in device.ExternalFiles)
				{
					if (externalFile.Manifest.ActionParameter.Equals(@"KRC:\R1\System\$config.dat", StringComparison.InvariantCultureIgnoreCase))
					{
						configDat = externalFile;
						break;
					}
				}
			}
			else
			{
				configDat = UIFramework.GetSingleSelectedObject() as IExternalFile;
			}
			if (configDat == null)
			{
				return CommandStates.Disabled;
			}
			// This check is needed for the else branch, where the directly selected file could be
			// any external file.
			if (!configDat.Manifest.ActionParameter.Equals(@"KRC:\R1\System\$config.dat", StringComparison.InvariantCultureIgnoreCase))
			{
				return CommandStates.Disabled;
			}
			if (GetEditor(configDat) != null)
			{
				return CommandStates.Enabled | CommandStates.Checked;
			}
			return CommandStates.Enabled;
		}

		/// <summary>
		/// Captions include the controller text, so a DisplayName change refreshes every open
		/// viewer's caption.
		/// </summary>
		private void DeviceControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "DisplayName")
			{
				foreach (var editorFrame in UIFramework.Editors.Where(x => x.Control is ConfigDatViewerView).ToList())
				{
					var genericDocument = editorFrame.Document as GenericDocument;
					if (genericDocument == null)
					{
						return;
					}
					var configDat = genericDocument.DocumentIdentifier as IExternalFile;
					if (configDat == null)
					{
						return;
					}
					UpdateCaption(editorFrame, configDat);
				}
			}
		}

		private IEditorFrame2 GetEditor(IExternalFile externalFile)
		{
			if (externalFile == null)
			{
				return null;
			}

			foreach (var editor in this.UIFramework.Editors)
			{
				if (editor.Control is ConfigDatViewerView)
				{
					var document = editor.Document as GenericDocument;
					// This matches against the DocumentIdentifier that OpenEditor sets, using the
					// file's Equals.
					if (document != null && externalFile.Equals(document.DocumentIdentifier))
					{
						return editor;
					}
				}
			}

			return null;
		}

		private void OpenEditor(IExternalFile externalFile)
		{
			if (externalFile == null)
			{
				return;
			}
			// Reusing an existing editor keeps to one viewer per file.
			if (TryOpen(externalFile))
			{
				return;
			}

			var viewModel = new ConfigDatViewerViewModel(this, externalFile);
			var view = new ConfigDatViewerView();
			view.DataContext = viewModel;

			IEditorFrame2 editor = this.UIFramework.OpenEditorWindow("configdat", view);
			// GetEditor, DeviceControllerPropertyChanged and ExternalFileChanged all find this
			// editor by the external file stored as the document identifier.
			editor.Document = new GenericDocument(viewModel, externalFile);

			externalFile.ObjectChanged += ExternalFileChanged;

			// This cast assumes the file's parent is a device controller; any other parent throws
			// InvalidCastException.
			var controller = (IDeviceController)externalFile.Parent;
			controller.PropertyChanged += DeviceControllerPropertyChanged;

			UpdateCaption(editor, externalFile);

			editor.IconName = "ConfigDatViewer.Icon";
			// EndInit runs last, after the document, caption and icon are set.
			editor.EndInit();
		}

		private void SolutionClosed(object sender, EventArgs e)
		{
			var externalFileEditors = this.UIFramework.Editors.Where(x => x.Control is ConfigDatViewerView).ToList();
			// The editors are copied with ToList and walked backwards, so closing them does not
			// disturb the enumeration of UIFramework.Editors.
			for (int i = externalFileEditors.Count - 1; i >= 0; i--)
			{
				externalFileEditors[i].CloseWithoutCheck();
			}
		}

		private void StartupCompleting(object sender, EventArgs e)
		{
			// If a service is unavailable, its hook is skipped and that behavior is lost for the
			// session.
			if (ObjectStore != null)
			{
				this.ObjectStore.Solution.SolutionClosed += this.SolutionClosed;
			}

			if (WorkspaceManagement != null)
			{
				WorkspaceManagement.WorkspaceLoaded += WorkspaceLoaded;
			}
		}

		private bool TryOpen(IExternalFile externalFile)
		{
			var editor = GetEditor(externalFile);
			if (editor != null)
			{
				editor.Activate();
				return true;
			}

			return false;
		}

		private void UpdateCaption(IEditorFrame2 editor, IExternalFile externalFile)
		{
			// The caption reads "[<parent>] - <ActionParameter>". The parent is formatted through
			// its ToString, and read-only additions also get the localized IsReadOnly text.
			if (externalFile.Manifest.AdditionType == ExternalFileAdditionType.AddReadOnly)
			{
				editor.Caption = String.Format("[{0}] - {1} {2}", externalFile.Parent, externalFile.Manifest.ActionParameter, CommonResourceService.GetString("IsReadOnly"));
			}
			else
			{
				editor.Caption = String.Format("[{0}] - {1}", externalFile.Parent, externalFile.Manifest.ActionParameter);
			}
		}

		private void WorkspaceLoaded(object sender, WorkspaceEventArgs e)
		{
			// Viewer editors are made visible again whenever the programming workspace loads.
			if (e.Workspace.SystemName == "WorkspaceProgramming")
			{
				foreach (var editor in this.UIFramework.Editors)
				{
					if (editor.Control is ConfigDatViewerView)
					{
						editor.Visible = true;
					}
				}
			}
		}

		private void ExternalFileChanged(object sender, ObjectChangedEventArgs e)
		{
			var externalFile = sender as IExternalFile;
			if (externalFile == null)
			{
				return;
			}
			var editor = GetEditor(externalFile);
			if (editor == null)
			{
				return;
			}
			// Updated refreshes the caption, Deleted closes the viewer without a save prompt, and
			// other alteration types are ignored.
			switch (e.AlterationType)
			{
				case AlterationType.Updated:
					UpdateCaption(editor, externalFile);
					break;
				case AlterationType.Deleted:
					editor.CloseWithoutCheck();
					break;
			}
		}
	}
}
