using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Properties;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlController.Core;
using BelneVel.KrlController.Core.Memory;

namespace LanviTix.ProgrammingCore.Debugging.VariableMonitoring
{
	/// <summary>
	/// Keeps the watch list, one shared controller monitor per distinct name and path, and the
	/// program model used to type each entry.
	/// </summary>
	internal class VariableMonitoringService : IVariableMonitoring
	{
		#region Fields

		private readonly List<VariableReference> variablesList;
		private readonly IDictionary<VariableIdentifier, VariableReferenceUpdater> referenceUpdaters;
		private bool disposed;
		private IKrlModel krlModel;
		private bool isSetValueSupported;

		#endregion

		#region Constructors

		public VariableMonitoringService(RobotDebugScope owner)
		{
			Owner = owner ?? throw new ArgumentNullException(nameof(owner));

			KrlRobotExecutor = owner.RobotComponent.GetKrlExecutor();
			variablesList = new List<VariableReference>();
			referenceUpdaters = new Dictionary<VariableIdentifier, VariableReferenceUpdater>();

			// Saved entries load before the controller is known, so they start without updaters
			// and get them in RefreshActiveController below.
			LoadVariables();

			RefreshProgramManagerAndKrlModel();
			RefreshActiveController();

			KrlRobotExecutor.ActiveProgramManagerChanged += OnActiveProgramManagerChanged;
			KrlRobotExecutor.ControllerChanged += OnControllerChanged;
			Owner.IsSimulationActiveChanged += OnIsSimulationActiveChanged;
		}

		#endregion

		#region Events

		public event EventHandler KrlModelChanged;
		public event EventHandler<VariableEventArgs> VariableAdded;
		public event EventHandler<VariableEventArgs> VariableRemoved;
		public event EventHandler IsSetValueSupportedChanged;

		#endregion

		#region Implementations of interfaces

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public IKrlModel KrlModel
		{
			get => krlModel;
			private set
			{
				if(ReferenceEquals(krlModel, value))
				{
					return;
				}

				krlModel = value;
				KrlModelChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public bool IsSetValueSupported
		{
			get => isSetValueSupported;
			private set
			{
				if(isSetValueSupported == value)
				{
					return;
				}

				isSetValueSupported = value;
				IsSetValueSupportedChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		///     Gets the variables to be monitored.
		/// </summary>
		public IReadOnlyList<IVariableReference> Variables => variablesList;

		/// <summary>
		///     Adds a variable to the variable monitoring based on its name.
		/// </summary>
		/// <param name="name">The variable name.</param>
		/// <returns>The added variable.</returns>
		public IVariableReference AddVariable(string name)
		{
			return AddVariable(new VariableDescription(name, string.Empty, "Default"));
		}

		/// <summary>
		///     Adds a variable to the variable monitoring based on its name and path.
		/// </summary>
		/// <param name="name">The variable name.</param>
		/// <param name="path">The variable path.</param>
		/// <returns>The added variable.</returns>
		public IVariableReference AddVariable(string name, string path)
		{
			return AddVariable(new VariableDescription(name, path, "Default"));
		}

		/// <summary>
		///     Adds a variable to the variable monitoring based on its name and path.
		/// </summary>
		/// <param name="name">The variable name.</param>
		/// <param name="path">The variable path.</param>
		/// <param name="group">The description group.</param>
		/// <returns>The added variable.</returns>
		public IVariableReference AddVariable(string name, string path, string group)
		{
			return AddVariable(new VariableDescription(name, path, group));
		}

		/// <summary>
		///     Adds a variable to the variable monitoring based on its metadata.
		/// </summary>
		/// <param name="variableDescription">The variable metadata.</param>
		/// <returns>The added variable.</returns>
		public IVariableReference AddVariable(VariableDescription variableDescription)
		{
			var variable = AddVariableInternal(variableDescription);

			// Marks the list dirty so Save writes it; LoadVariables calls AddVariableInternal
			// directly so that restoring does not mark it dirty.
			VariablesChanged = true;
			return variable;
		}

		/// <summary>
		///     Removes the variable from the variable monitoring.
		/// </summary>
		/// <param name="variable">The variable.</param>
		public void RemoveVariable(IVariableReference variable)
		{
			for(var i = variablesList.Count - 1; i >= 0; i--)
			{
				if(ReferenceEquals(variablesList[i], variable))
				{
					variablesList.RemoveAt(i);
				}
			}

			// The updater is found by the description's name and path, so this must run before
			// that description is changed.
			UnregisterUpdater(variable);
			VariableRemoved?.Invoke(this, new VariableEventArgs(variable));
			VariablesChanged = true;
		}

		/// <summary>
		///     Changes a variable which was already monitored by modifying the metadata.
		/// </summary>
		/// <param name="variableValue">The existing variable.</param>
		/// <param name="description">The new description to replace.</param>
		public void ChangeVariable(IVariableReference variableValue, VariableDescription description)
		{
			if(!(variableValue is VariableReference existingVariable))
			{
				return;
			}

			// The updater must be removed under the old name and path before the description is
			// replaced, or the old monitor would be left behind.
			UnregisterUpdater(existingVariable);
			existingVariable.State = VariableState.NotInitialized;
			existingVariable.Description = description;
			existingVariable.Value = null;
			if(ActiveController != null)
			{
				RegisterUpdater(existingVariable);
			}

			VariablesChanged = true;
		}

		/// <summary>
		///     Clears all monitored variables from the list.
		/// </summary>
		public void ClearVariables()
		{
			for(var i = variablesList.Count - 1; i >= 0; i--)
			{
				var variable = variablesList[i];
				variablesList.RemoveAt(i);

				VariableRemoved?.Invoke(this, new VariableEventArgs(variable));
			}

			ClearAllUpdaters();
			VariablesChanged = true;
		}

		public void ExportIni(Func<Stream> openWrite)
		{
			ConfigMonIni.Write(variablesList.Select(v => v.Description).ToList(), openWrite);
		}

		public void ImportIni(Func<Stream> openRead)
		{
			// An import replaces the list rather than merging with it.
			ClearVariables();

			foreach(var variableDescription in ConfigMonIni.Read(openRead))
			{
				AddVariable(variableDescription);
			}
		}

		public void UpdateVariable(string variableExpression, string path, string valueExpression)
		{
			ActiveController?.Variables?.UpdateVariable(new BelneVel.KrlController.Core.Memory.VariableIdentifier(variableExpression, path), valueExpression);
		}

		/// <summary>
		///     Gets the robot debugging context the monitoring is created for.
		/// </summary>
		public RobotDebugScope Owner { get; }

		/// <summary>
		///     Gets the KRL robot executor associated with the <see cref="Owner" />'s robot.
		/// </summary>
		/// <remarks>This is required for accessing current active program manager.</remarks>
		public IKrlRobotExecutor KrlRobotExecutor { get; }

		public ILazyLoadingModel LazyLoadingModel { get; private set; }

		public IKrlController ActiveController { get; private set; }

		public bool VariablesChanged { get; private set; }

		public IProgramManager ActiveProgramManager { get; private set; }

		public void Save()
		{
			if(VariablesChanged)
			{
				SaveVariables();
			}
		}

		#endregion

		#region Methods

		protected virtual void Dispose(bool disposing)
		{
			// Updaters are disposed so that their controller monitors are released; handlers are
			// detached so the executor and owner stop calling this object.
			if(!this.disposed && disposing)
			{
				ClearAllUpdaters();
				UnregisterKrlModel();
				KrlRobotExecutor.ActiveProgramManagerChanged -= OnActiveProgramManagerChanged;
				KrlRobotExecutor.ControllerChanged -= OnControllerChanged;
				Owner.IsSimulationActiveChanged -= OnIsSimulationActiveChanged;
			}

			disposed = true;
		}

		private void OnIsSimulationActiveChanged(object sender, EventArgs e)
		{
			RefreshIsSetValueSupported();
		}

		/// <summary>
		///     Updates the active connection and disconnects the active program on robot value change.
		/// </summary>
		private void RefreshActiveController()
		{
			ActiveController = KrlRobotExecutor.KrlController;

			if(ActiveController is null)
			{
				// With no controller, every monitor is released and every variable reset so that
				// stale values are not shown.
				ClearAllUpdaters();
				foreach(var variable in variablesList)
				{
					variable.Clear();
				}
			}
			else
			{
				ClearAllUpdaters();
				foreach(var variable in variablesList)
				{
					// Updaters held for the previous controller are released above, so each
					// reference is registered once on the current controller.
					RegisterUpdater(variable);
				}
			}

			RefreshIsSetValueSupported();
		}

		private void RefreshIsSetValueSupported()
		{
			// Writing values needs a running simulation and a controller reporting the set-value
			// capability.
			IsSetValueSupported = Owner.IsSimulationActive && ActiveController != null && ActiveController.Capabilities.HasFlag(ControllerCapability.VariableSetValue);
		}

		/// <summary>
		///     Updates the active KrlModel on program changed or the current program manager got ready.
		/// </summary>
		private void RefreshProgramManagerAndKrlModel()
		{
			// Unhooks IsReadyChanged from the previous manager first, so handlers never pile up
			// across refreshes.
			UnregisterKrlModel();

			ActiveProgramManager = KrlRobotExecutor.ActiveProgramManager;
			if(ActiveProgramManager != null)
			{
				ActiveProgramManager.IsReadyChanged += OnIsReadyChanged;
			}

			LazyLoadingModel = ActiveProgramManager?.GetLazyKrlModel();
			if(LazyLoadingModel is null)
			{
				return;
			}

			if(LazyLoadingModel.IsLoaded)
			{
				UpdateKrlModel(LazyLoadingModel.Model);
			}
			else
			{
				LazyLoadingModel.RegisterLoadedCallback((l, o) =>
				{
					// Ignores a load callback from a model that was replaced in the meantime.
					if(ReferenceEquals(l, LazyLoadingModel))
					{
						// The model is applied on a worker thread, so KrlModelChanged and type
						// updates may be raised off the calling thread.
						Task.Run(() => UpdateKrlModel(LazyLoadingModel.Model));
					}
				}, null);
			}
		}

		private void UpdateKrlModel(IKrlModel model)
		{
			KrlModel = model;

			foreach(VariableReference variableReference in variablesList)
			{
				variableReference.UpdateModelType(model);
			}
		}

		private void UnregisterKrlModel()
		{
			if(ActiveProgramManager != null)
			{
				ActiveProgramManager.IsReadyChanged -= OnIsReadyChanged;
			}

			ActiveProgramManager = null;
			LazyLoadingModel = null;
			KrlModel = null;
		}

		private void LoadVariables()
		{
			VariablesChanged = false;

			var savedEntries = KrlRobotExecutor.GetPropertyValue("MonitoredVariables", string.Empty);
			if(string.IsNullOrEmpty(savedEntries))
			{
				return;
			}

			foreach(var description in ConfigMonIni.Read(() => new MemoryStream(Encoding.UTF8.GetBytes(savedEntries))))
			{
				AddVariableInternal(description);
			}
		}

		private void SaveVariables()
		{
			// The flag is reset before writing, so a failed write is not retried by the next Save.
			VariablesChanged = false;

			if(Variables.Count == 0)
			{
				// An empty list is saved as an empty string, which LoadVariables reads as nothing
				// to restore.
				KrlRobotExecutor.SetPropertyValue("MonitoredVariables", string.Empty, false);
				return;
			}

			var memoryStream = new MemoryStream();
			ConfigMonIni.Write(Variables.Select(v => v.Description).ToList(), () => memoryStream);

			var inidata = Encoding.UTF8.GetString(memoryStream.ToArray());
			KrlRobotExecutor.SetPropertyValue("MonitoredVariables", inidata, false);
		}

		private void OnControllerChanged(object sender, KrlControllerChangedEventArgs e)
		{
			RefreshActiveController();
		}

		private void OnActiveProgramManagerChanged(object sender, EventArgs e)
		{
			RefreshProgramManagerAndKrlModel();
		}

		private void OnIsReadyChanged(object sender, EventArgs e)
		{
			RefreshProgramManagerAndKrlModel();
		}

		private IVariableReference AddVariableInternal(VariableDescription variableDescription)
		{
			var match = new VariableReference(Owner.RobotComponent, variableDescription)
			{
				State = VariableState.NotInitialized
			};

			// A null model leaves the type unset; it is filled in once UpdateKrlModel runs.
			match.UpdateModelType(KrlModel);
			variablesList.Add(match);

			if(ActiveController != null)
			{
				RegisterUpdater(match);
			}

			VariableAdded?.Invoke(this, new VariableEventArgs(match));
			return match;
		}

		private void ClearAllUpdaters()
		{
			foreach(var reference in referenceUpdaters.Values)
			{
				reference.Dispose();
			}

			referenceUpdaters.Clear();
		}

		private void RegisterUpdater(VariableReference reference)
		{
			var identifier = new VariableIdentifier(reference.Description.Name, reference.Description.Path);
			if(!referenceUpdaters.TryGetValue(identifier, out var updater))
			{
				// The monitor is registered on the executor's current controller, which
				// RefreshActiveController has just stored as ActiveController.
				updater = new VariableReferenceUpdater(KrlRobotExecutor.KrlController.Variables.RegisterMonitor(new BelneVel.KrlController.Core.Memory.VariableIdentifier(identifier.Name, identifier.Path)));
				referenceUpdaters.Add(identifier, updater);
			}

			updater.Add(reference);
		}

		private void UnregisterUpdater(IVariableReference reference)
		{
			var identifier = new VariableIdentifier(reference.Description.Name, reference.Description.Path);
			if(!referenceUpdaters.TryGetValue(identifier, out var updater))
			{
				return;
			}

			updater.Remove(reference);
			// The shared monitor is disposed only when its last reference is gone.
			if(updater.VariableReferences.Count == 0)
			{
				referenceUpdaters.Remove(identifier);
				updater.Dispose();
			}
		}

		#endregion
	}
}
