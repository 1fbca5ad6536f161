/*
 * Dockable pane that edits a single KRL file for a robot's program manager. When the view
 * attaches, the pane loads the view's file editor, watches its Changed property to mark the title
 * with "*", and follows the executor's KRL view setting, which decides read-only mode. Close and a
 * switch away from the KRL view both go through CloseEditor, which may ask to save. Changes that
 * are not saved on a synchronized program mark the KRL as newer and request automatic
 * synchronization. Close must come after the view has attached, because it removes handlers that
 * are added there.
 */
using System;
using System.ComponentModel;
using LanviTix.Programming.Editor.Ui.Controls;
using LanviTix.Programming.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Programs;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Krl2.Io;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Editor.Ui
{
	public class EditorWindowViewModel : DockableScreen
	{
		public EditorWindowViewModel(
			IKrlFile file,
			IManagedProgram program,
			IProgramManager manager,
			ISimulationControl simulationControl,
			ISimEditorEnvironment editorEnvironment,
			IAutomaticProgramSynchronization automaticProgramSynchronization)
		{
			Manager = manager;
			// Settings are taken from the manager's KRL executor, so the manager must not be null.
			Settings = Manager.KrlExecutor.Settings;
			File = file;
			Program = program;
			SimulationControl = simulationControl;
			EditorEnvironment = editorEnvironment;
			AutomaticProgramSynchronization = automaticProgramSynchronization;
			PaneLocation = DesiredPaneLocation.BottomCenter;
			UpdateDisplayName();
		}

		public IKrlRobotExecutorSettings Settings { get; }

		public IProgramManager Manager { get; }

		public IKrlFile File { get; }

		public IManagedProgram Program { get; }

		public ISimulationControl SimulationControl { get; }

		public ISimEditorEnvironment EditorEnvironment { get; }

		public IAutomaticProgramSynchronization AutomaticProgramSynchronization { get; }

		public Controls.KrlFileEditor CurrentFileEditor { get; private set; }

		public bool Changed => CurrentFileEditor?.Changed == true;

		public EditorWindowView CurrentView { get; private set; }

		/// <summary>
		/// Descriptor for the editor's Changed dependency property, kept so Close removes the same
		/// handler that OnViewAttached added.
		/// </summary>
		private DependencyPropertyDescriptor ChangedProperty { get; set; }

		/// <summary>
		/// Returns false only when the user cancels the save prompt, and in that case the handlers
		/// stay attached.
		/// </summary>
		public bool Close(bool requestForSave, bool allowCancel)
		{
			if (CloseEditor(requestForSave, allowCancel) == false)
			{
				return false;
			}

			ChangedProperty.RemoveValueChanged(CurrentFileEditor, OnKrlChanged);
			Settings.IsKrlViewActiveChanged -= OnIsKrlViewActiveChanged;

			return true;
		}

		public void Save()
		{
			CurrentFileEditor.Save();
		}

		protected override void OnViewAttached(object view, object context)
		{
			CurrentView = (EditorWindowView)view;
			LoadEditor();
			ChangedProperty = DependencyPropertyDescriptor.FromProperty(KrlFileEditor.ChangedProperty, typeof(KrlFileEditor));
			ChangedProperty.AddValueChanged(CurrentFileEditor, OnKrlChanged);
			Settings.IsKrlViewActiveChanged += OnIsKrlViewActiveChanged;
		}

		private void LoadEditor()
		{
			CurrentFileEditor = CurrentView.FileEditor;
			CurrentFileEditor.SimulationControl = SimulationControl;
			CurrentFileEditor.AutomaticFileReload = true;
			CurrentFileEditor.IsReadOnly = IsReadOnly();
			CurrentFileEditor.Load(Program, File, EditorEnvironment);
			UpdateDisplayName();
		}

		/// <summary>
		/// Example: with unsaved edits, requestForSave true and the answer No, nothing is saved. If
		/// the program was Synchronized, it is then forced KRL-newer and synchronization is
		/// requested. Without requestForSave there is no prompt, and any change takes the same
		/// branch.
		/// </summary>
		private bool CloseEditor(bool requestForSave, bool allowCancel)
		{
			var changed = Changed;
			var saved = false;

			if (requestForSave && changed)
			{
				var buttons = allowCancel ? MessageButton.YesNoCancel : MessageButton.YesNo;
				var result = EditorEnvironment.GetMessageBox().Show(Resources.SaveKrlChanges, File.Name, MessageType.Question, buttons);

				if (result == MessageResult.Cancel)
				{
					return false;
				}

				if (result == MessageResult.Yes)
				{
					Save();
					saved = true;
				}
			}

			if (changed && saved == false && Program.SynchronizationState == SynchronizationState.Synchronized)
			{
				Program.ForceKrlIsNewer();
				AutomaticProgramSynchronization.RequestSynchronization();
			}

			CurrentFileEditor.Close();

			return true;
		}

		/// <summary>
		/// Leaving the KRL view closes and reloads the editor, so it comes back read-only. The
		/// read-only flag and the title are refreshed in either case.
		/// </summary>
		private void OnIsKrlViewActiveChanged(object sender, EventArgs e)
		{
			if (Settings.IsKrlViewActive == false)
			{
				// Ask for save and close editor (as possible).
				CloseEditor(true, false);

				// Reload editor with new read-only state.
				LoadEditor();
			}

			CurrentFileEditor.IsReadOnly = IsReadOnly();
			UpdateDisplayName();
		}

		private void UpdateDisplayName()
		{
			if (IsReadOnly())
			{
				DisplayName = File.Name + " - " + Resources.ReadOnlyText + GetRobotIdentifier();
			}
			else
			{
				DisplayName = Changed ? File.Name + "*" + GetRobotIdentifier() : File.Name + GetRobotIdentifier();
			}
		}

		private string GetRobotIdentifier() => " (" + Manager.Component.Name + ")";

		private void OnKrlChanged(object sender, EventArgs e)
		{
			UpdateDisplayName();
		}

		/// <summary>
		/// Read-only when there is no program or whenever the KRL view is off.
		/// </summary>
		private bool IsReadOnly()
		{
			if (Program == null)
			{
				return true;
			}

			return Settings.IsKrlViewActive == false;
		}
	}
}
