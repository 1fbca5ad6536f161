/*
 * Keeps the main program viewer in step with the context's active program and its KRL and data
 * view settings. Every reload goes through Open, which moves to the viewer's dispatcher and runs
 * InternalOpen. InternalOpen saves pending KRL edits and clears the viewer, then either shows a
 * synchronization conflict or adjusts the view settings, synchronizes and loads the program. A
 * settings change either reopens the program or only refreshes the data view;
 * ChangeEnvironmentIfRequired raises a flag so its own settings writes do not re-enter that path.
 * Save requests from the event aggregator, layout saving and simulation state changes all flush
 * the KRL editors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using Caliburn.Micro;
using Landalia.Logging;
using LanviTix.Programming.Editor.Ui;
using LanviTix.Programming.Editor.Ui.Controls;
using LanviTix.Programming.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Programs;
using BelneVel.Editors.Common;
using BelneVel.Editors.Krl;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Editor
{
	internal partial class MainProgramEditorHandler :
		IHandle<ActionItemExecutingMessage>,
		IHandle<SaveKrlFilesRequest>,
		IDisposable
	{
		/// <summary>
		/// Action item ids whose execution triggers a save of the KRL editors. Matching is an
		/// exact, case-sensitive HashSet lookup.
		/// </summary>
		private static readonly ICollection<string> SaveRequiredCommands = new HashSet<string>
		{
			"SaveFile"
		};

		private static readonly ILogger Logger = LoggerFactory.GetLogger<MainProgramEditorHandler>();

		private readonly IProgramEditorContext programEditorContext;

		private bool disposed;

		/// <summary>
		/// Set while ChangeEnvironmentIfRequired writes settings, so OnActiveSettingsChanged
		/// ignores those writes instead of reopening the program from inside InternalOpen.
		/// </summary>
		private bool suppressEnvironmentChangeEvents;

		public MainProgramEditorHandler(IProgramEditorContext programEditorContext)
		{
			this.programEditorContext = programEditorContext;
			// The viewer must exist before the subscriptions below, since the handlers and Open
			// all use it.
			Viewer = new ProgramViewer(programEditorContext);

			programEditorContext.Environment.EventAggregator.Subscribe(this);
			programEditorContext.Environment.Application.LayoutSaving += OnLayoutSaving;
			programEditorContext.Environment.SimulationControl.SimulationStateChanging += OnSimulationStateChanging;
			programEditorContext.ActiveProgramChanged += OnActiveProgramChanged;
			programEditorContext.ActiveSettingsPropertyChanged += OnActiveSettingsChanged;

			// Opens the current program with view switching allowed, so a program whose KRL has
			// changed can switch straight to the KRL view.
			Open(this.programEditorContext.ActiveProgram, true);
		}

		public IManagedProgram ActiveProgram { get; private set; }

		public ProgramViewer Viewer { get; }

		public bool IsKrlViewActive =>
			this.programEditorContext.ActiveSettings?.IsKrlViewActive == true;

		public bool IsDataViewActive =>
			this.programEditorContext.ActiveSettings?.IsDataViewActive == true;

		/// <summary>
		/// Keeps the data view setting consistent with the editor being activated. A .dat file
		/// (case-insensitive) turns the data view on, and any other file turns it off. Always
		/// returns true.
		/// </summary>
		public bool Activate(LandaliaTextEditor editor)
		{
			var isDatFile =
				".dat".Equals(Path.GetExtension(editor.FilePath),
					StringComparison.InvariantCultureIgnoreCase);

			// Switch to designer with active data view.
			if (isDatFile && !IsDataViewActive)
			{
				programEditorContext.ActiveSettings.IsDataViewActive = true;
			}
			// Switch to designer with disabled data view.
			else if (!isDatFile && IsDataViewActive)
			{
				programEditorContext.ActiveSettings.IsDataViewActive = false;
			}

			return true;
		}

		/// <summary>
		/// Yields the source editor first, then the data editor, skipping either one that has no
		/// current editor, so the sequence may be empty.
		/// </summary>
		public IEnumerable<KrlEditor> GetEditors()
		{
			var sourceEditor = Viewer.KrlSourceEditor.GetCurrentEditor();

			if (sourceEditor != null)
			{
				yield return sourceEditor;
			}

			var datEditor = Viewer.KrlDatEditor.GetCurrentEditor();

			if (datEditor != null)
			{
				yield return datEditor;
			}
		}

		/// <summary>
		/// Evaluates GetEditors again on each call, so it matches only the editors currently shown.
		/// </summary>
		public bool IsMainEditor(LandaliaTextEditor editor) =>
			GetEditors().Contains(editor);

		public void Dispose()
		{
			Dispose(true);

			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Entry point for every reload. InternalOpen runs on the viewer's UI thread, invoked
		/// synchronously when called from another thread. Failures are logged rather than rethrown,
		/// so callers never see exceptions from loading.
		/// </summary>
		public void Open(IManagedProgram program, bool allowKrlViewChange)
		{
			try
			{
				Logger.Debug("Start refreshing main program editor for program '{0}' with allowKrlViewChange='{1}'.", program, allowKrlViewChange);
				var timer = Stopwatch.StartNew();

				if (Viewer.Dispatcher.CheckAccess())
				{
					InternalOpen(program, allowKrlViewChange);
				}
				else
				{
					Viewer.Dispatcher.Invoke(() => { InternalOpen(program, allowKrlViewChange); });
				}

				Logger.Debug($"Successfully refreshed main program editor in {timer.Elapsed.TotalMilliseconds:0} ms.");
			}
			catch (Exception exception)
			{
				Logger.Error("Refreshing main program editor failed.", exception);
			}
		}

		/// <summary>
		/// Tolerates a null message or action item. Only ids in SaveRequiredCommands trigger a
		/// save.
		/// </summary>
		public void Handle(ActionItemExecutingMessage message)
		{
			var commandText = message?.ActionItem?.Id;

			if (commandText != null && SaveRequiredCommands.Contains(commandText))
			{
				Viewer.SaveKrlFiles();
			}
		}

		public void Handle(SaveKrlFilesRequest message)
		{
			Viewer.SaveKrlFiles();
		}

		/// <summary>
		/// The disposed flag makes repeated calls do nothing. Open(null) at the end saves pending
		/// edits and unloads the viewer.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					programEditorContext.Environment.EventAggregator.Unsubscribe(this);
					programEditorContext.Environment.Application.LayoutSaving -= OnLayoutSaving;
					programEditorContext.Environment.SimulationControl.SimulationStateChanging -= OnSimulationStateChanging;
					programEditorContext.ActiveProgramChanged -= OnActiveProgramChanged;
					programEditorContext.ActiveSettingsPropertyChanged -= OnActiveSettingsChanged;
					Open(null, true);
				}
			}

			disposed = true;
		}

		private void OnActiveProgramChanged(object sender, EventArgs e)
		{
			Open(programEditorContext.ActiveProgram, true);
		}

		/// <summary>
		/// Writes made by ChangeEnvironmentIfRequired are ignored. Otherwise a KRL view toggle
		/// reopens the program, and a data view toggle only swaps the shown file.
		/// </summary>
		private void OnActiveSettingsChanged(object sender, PropertyChangedEventArgs e)
		{
			if (suppressEnvironmentChangeEvents)
			{
				return;
			}

			switch (e.PropertyName)
			{
				case "IsKrlViewActive":
					UpdateKrlView();
					break;

				case "IsDataViewActive":
					UpdateDataView();
					break;
			}
		}

		/// <summary>
		/// Saving before the reset keeps the edits of the outgoing program. The viewer and teach
		/// context are cleared first, so a conflict or a failed synchronization leaves nothing
		/// stale on screen. An invalid program is treated like null.
		/// </summary>
		private void InternalOpen(IManagedProgram program, bool allowKrlViewChange)
		{
			if (ActiveProgram != null)
			{
				Viewer.SaveKrlFiles();
			}
			
			Viewer.LoadProgram(null, IsKrlViewActive, IsDataViewActive);
			UpdateKrlTeachContext(null);

			ActiveProgram = program != null && program.IsValid ? program : null;

			if (ActiveProgram != null)
			{
				// The conflict check uses the settings as they are now, before
				// ChangeEnvironmentIfRequired may switch on the KRL view.
				var conflict = GetSynchronizationConflict(program, allowKrlViewChange);

				if (conflict != null)
				{
					Viewer.LoadConflict(conflict);
				}
				else
				{
					ChangeEnvironmentIfRequired(ActiveProgram, allowKrlViewChange);

					// On failure, Synchronize has already loaded an exception conflict into the
					// viewer.
					if (Synchronize(program))
					{
						Viewer.LoadProgram(ActiveProgram, IsKrlViewActive, IsDataViewActive);
						UpdateKrlTeachContext(program);
					}
				}
			}
		}

		/// <summary>
		/// Example: with allowKrlViewChange true, state Changed, the KRL view off and a mode other
		/// than Bidirectional, the KRL view is switched on. For a program with neither a source nor
		/// a data file, the data view is first switched on by the source check, then off again by
		/// the data check.
		/// </summary>
		private void ChangeEnvironmentIfRequired(IManagedProgram program, bool allowKrlViewChange)
		{
			if (program == null)
			{
				return;
			}

			try
			{
				// The flag is cleared in finally, so an exception from a setter cannot leave
				// settings events ignored for good.
				suppressEnvironmentChangeEvents = true;

				// Activate the KRL view when the KRL code has changed.
				if (allowKrlViewChange && program.SynchronizationState == SynchronizationState.Changed && IsKrlViewActive == false
					&& program.SynchronizationMode != SynchronizationMode.Bidirectional)
				{
					programEditorContext.ActiveSettings.IsKrlViewActive = true;
				}

				// Activate the data view when no source file is available.
				if (program.KrlSourceFile == null && !IsDataViewActive)
				{
					programEditorContext.ActiveSettings.IsDataViewActive = true;
				}

				// Deactivate the data view when no data file is available.
				if (program.KrlDatFile == null && IsDataViewActive)
				{
					programEditorContext.ActiveSettings.IsDataViewActive = false;
				}
			}
			finally
			{
				suppressEnvironmentChangeEvents = false;
			}
		}

		/// <summary>
		/// Offers two resolutions. Each one resolves the conflict on the program and reopens it
		/// without view switching.
		/// </summary>
		private SynchronizeConflict CreateConflictForConflictingChanges(IManagedProgram program)
		{
			var buttons = new List<SynchronizeConflictResolveAction>(2);

			buttons.Add(new SynchronizeConflictResolveAction(Resources.UseProgram,
				() => ResolveConflictAndUpdate(program, ConflictResolution.UseProgram)));

			buttons.Add(new SynchronizeConflictResolveAction(Resources.UseKrl,
				() => ResolveConflictAndUpdate(program, ConflictResolution.UseKrl)));

			return new SynchronizeConflict(program, false, Resources.ProgramConflict, buttons);
		}

		/// <summary>
		/// The buttons depend on the state. Changed offers going back to the KRL view or keeping
		/// the program; Original offers going back to the program view or keeping the KRL; any
		/// other state gives an empty list.
		/// </summary>
		private SynchronizeConflict CreateConflictForException(IManagedProgram program, Exception exception)
		{
			var buttons = new List<SynchronizeConflictResolveAction>(2);

			if (program.SynchronizationState == SynchronizationState.Changed)
			{
				buttons.Add(new SynchronizeConflictResolveAction(Resources.BackToKrl,
					() => programEditorContext.ActiveSettings.IsKrlViewActive = true));

				buttons.Add(new SynchronizeConflictResolveAction(Resources.UseProgram,
					() => ResolveConflictAndUpdate(program, ConflictResolution.UseProgram)));
			}
			else if (program.SynchronizationState == SynchronizationState.Original)
			{
				buttons.Add(new SynchronizeConflictResolveAction(Resources.BackToProgram,
					() => programEditorContext.ActiveSettings.IsKrlViewActive = false));

				buttons.Add(new SynchronizeConflictResolveAction(Resources.UseKrl,
					() => ResolveConflictAndUpdate(program, ConflictResolution.UseKrl)));
			}

			return new SynchronizeConflict(program, true, exception.Message, buttons);
		}

		/// <summary>
		/// SystemOnly programs get a message with no buttons. Any other program gets a single
		/// action that synchronizes it and reopens it.
		/// </summary>
		private SynchronizeConflict CreateConflictForKrlOnlyPrograms(IManagedProgram program)
		{
			if (program.SynchronizationMode == SynchronizationMode.SystemOnly)
			{
				return new SynchronizeConflict(program, false, Resources.ProgramViewNotAllowedForSystemKrlFiles, null);
			}

			var buttons = new List<SynchronizeConflictResolveAction>(2);

			buttons.Add(new SynchronizeConflictResolveAction(Resources.ActivateProgram,
				() => ResolveActivateProgram(program)));

			return new SynchronizeConflict(program, false, Resources.ProgramActivateWarning, buttons);
		}

		/// <summary>
		/// Returns null when the program can be shown. The second case is the one where
		/// ChangeEnvironmentIfRequired would have switched to the KRL view but switching is not
		/// allowed, so the user is offered to activate the program instead.
		/// </summary>
		private SynchronizeConflict GetSynchronizationConflict(IManagedProgram program, bool allowKrlViewChange)
		{
			if (program == null)
			{
				return null;
			}

			if (program.SynchronizationState == SynchronizationState.Conflict)
			{
				return CreateConflictForConflictingChanges(program);
			}

			if (program.SynchronizationState == SynchronizationState.Changed
				&& IsKrlViewActive == false
				&& program.SynchronizationMode != SynchronizationMode.Bidirectional
				&& allowKrlViewChange == false)
			{
				return CreateConflictForKrlOnlyPrograms(program);
			}

			return null;
		}

		/// <summary>
		/// Uses Invoke rather than Open, so the loaded program stays in place and only the visible
		/// file and the teach context editor change.
		/// </summary>
		private void UpdateDataView()
		{
			Viewer.Dispatcher.Invoke(() =>
			{
				Viewer.ShowData = IsDataViewActive;
				UpdateKrlTeachContext(ActiveProgram);
			});
		}

		/// <summary>
		/// Passing false stops ChangeEnvironmentIfRequired from overriding the user's view toggle.
		/// Changed KRL outside Bidirectional mode then yields a conflict instead.
		/// </summary>
		private void UpdateKrlView()
		{
			Open(ActiveProgram, false);
		}

		private void OnLayoutSaving(object sender, LayoutSavingEventArgs e)
		{
			Viewer.SaveKrlFiles();
		}

		private void OnSimulationStateChanging(object sender, SimulationStateChangingEventArgs e)
		{
			Viewer.SaveKrlFiles();
		}

		private void ResolveActivateProgram(IManagedProgram program)
		{
			program.Synchronize();
			Open(program, false);
		}

		private void ResolveConflictAndUpdate(IManagedProgram program, ConflictResolution conflictResolution)
		{
			program.ResolveConflict(conflictResolution);
			Open(program, false);
		}

		/// <summary>
		/// Calls program.Synchronize when the KRL view is on for an Original program, or off for a
		/// Changed program. Manager synchronization follows whenever nothing throws. Any exception
		/// becomes a conflict in the viewer and a false result.
		/// </summary>
		private bool Synchronize(IManagedProgram program)
		{
			if (program == null)
			{
				return true;
			}

			try
			{
				if (IsKrlViewActive && program.SynchronizationState == SynchronizationState.Original)
				{
					program.Synchronize();
				}
				else if (IsKrlViewActive == false && program.SynchronizationState == SynchronizationState.Changed)
				{
					program.Synchronize();
				}

				program.Manager.Synchronize(false);
				return true;
			}
			catch (Exception exception)
			{
				Viewer.LoadConflict(CreateConflictForException(program, exception));
				UpdateKrlTeachContext(null);
				return false;
			}
		}

		/// <summary>
		/// The teach context gets an editor only when the KRL view is on and a program is given.
		/// The data or source editor is picked by the data view setting and paired with
		/// ActiveProgram.
		/// </summary>
		private void UpdateKrlTeachContext(IManagedProgram program)
		{
			if (IsKrlViewActive == false || program == null)
			{
				programEditorContext.KrlTeachContext.SetActiveEditor(null, null);
				return;
			}

			var editor = IsDataViewActive
				? Viewer.KrlDatEditor.GetCurrentEditor()
				: Viewer.KrlSourceEditor.GetCurrentEditor();

			programEditorContext.KrlTeachContext.SetActiveEditor(editor, ActiveProgram);
		}
	}
}
