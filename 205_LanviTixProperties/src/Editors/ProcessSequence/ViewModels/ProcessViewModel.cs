/*
 * View model for one IProcess that keeps its selected step in sync, in both directions, with the
 * SelectionManager of the parent ProcessSequenceViewModel. Steps mirrors process.Steps as
 * StepViewModels created by CreateStepViewModel. When the manager's selection changes,
 * UpdateSelectedViewModel maps it back to a StepViewModel by Id. When SelectedStep is set from the
 * view, UpdateSelectionManager publishes a new StepWrapper. Any PropertyChanged event on the
 * process rebuilds Header. Disposal unsubscribes the handlers and disposes the step view models.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using LanviTix.Properties.Editors.ProcessSequence.Models;
using LanviTix.Properties.Editors.ProcessSequence.Models.Wrappers;
using LanviTix.Utils.Collections;
using LanviTix.Utils.Disposables;
using LanviTix.Utils.Selections;
using System.Linq;

namespace LanviTix.Properties.Editors.ProcessSequence.ViewModels
{
	internal class ProcessViewModel : DisposableNotifyPropertyChanged
	{
		#region Private fields

		private readonly IProcess process;

		private ProcessSequenceElementViewModel header;
		private StepViewModel selectedStep;

		#endregion

		#region Construction and destruction

		public ProcessViewModel(IProcess process, ProcessSequenceViewModel parentViewModel)
		{
			this.process = process ?? throw new ArgumentNullException(nameof(process));
			ParentViewModel = parentViewModel ?? throw new ArgumentNullException(nameof(parentViewModel));

			Header = new ProcessSequenceElementViewModel(process);
			// Steps must exist before the selection lookup below, because that lookup searches it.
			Steps = new SynchronizingObservableCollection<StepViewModel, IStep>(process.Steps, CreateStepViewModel, true);

			// This picks up a step that was already selected in the manager before this view model
			// was created.
			var currentlySelected = ParentViewModel?.SelectionManager?.SelectedObject;
			UpdateSelectedViewModel(currentlySelected);

			RegisterOnChanges();
		}

		protected override void DisposeManagedResources()
		{
			if (Steps != null)
			{
				// This view model owns the step view models, so it disposes them before dropping
				// the collection.
				foreach (var stepViewModel in Steps)
				{
					stepViewModel.Dispose();
				}

				Steps = null;
			}

			// Going through the setter means that, if a step was selected, the manager's selection
			// is cleared as well.
			SelectedStep = null;
			Header = null;

			base.DisposeManagedResources(); 
		}

		protected override void DisposeUnmanagedResources()
		{
			UnregisterFromChanges();

			base.DisposeUnmanagedResources();
		}

		#endregion

		#region Public properties

		public string DisplayName => Header.DisplayName;

		public ProcessSequenceElementViewModel Header
		{
			get => header;
			private set
			{
				header = value;
				FirePropertyChanged(() => Header);
			}
		}

		public string Id => Header.Id;

		public ProcessSequenceViewModel ParentViewModel { get; }

		public IProcess ProcessModel => process;

		public StepViewModel SelectedStep
		{
			get => selectedStep;
			set
			{
				// The reference check keeps a repeated set of the same view model from sending a
				// fresh wrapper to the manager.
				if (ReferenceEquals(selectedStep, value)) return;
				selectedStep = value;
				UpdateSelectionManager(selectedStep);
				FirePropertyChanged(() => SelectedStep);
			}
		}

		public ObservableCollection<StepViewModel> Steps { get; private set; }

		#endregion

		#region Private methods

		/// <summary>
		/// Creates a <see cref="StepViewModel"/> for the <paramref name="step"/>
		/// and sets up the correct parent-child relations
		/// </summary>
		/// <param name="step">The step to create the <see cref="StepViewModel"/> for</param>
		/// <returns>A <see cref="StepViewModel"/> for <paramref name="step"/></returns>
		private StepViewModel CreateStepViewModel(IStep step)
		{
			return new StepViewModel(step, this);
		}

		private void OnProcessPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (sender is IProcess proc)
			{
				// Any property change replaces Header with a fresh view model; DisplayName and Id
				// are read through Header.
				Header = new ProcessSequenceElementViewModel(proc);
			}
		}

		private void OnSelectionChanged(object sender, EventArgs e)
		{
			UpdateSelectedViewModel(ParentViewModel?.SelectionManager?.SelectedObject);
		}

		private void RegisterOnChanges()
		{
			process.PropertyChanged += OnProcessPropertyChanged;

			// Without a selection manager nothing is subscribed, and selection sync is skipped in
			// both directions.
			if (ParentViewModel?.SelectionManager != null)
			{
				ParentViewModel.SelectionManager.SelectionChanged += OnSelectionChanged;
			}

		}

		private void UnregisterFromChanges()
		{
			process.PropertyChanged -= OnProcessPropertyChanged;

			if (ParentViewModel?.SelectionManager != null)
			{
				ParentViewModel.SelectionManager.SelectionChanged -= OnSelectionChanged;
			}
		}

		private void UpdateSelectedViewModel(object selectedObject)
		{
			// The selection may arrive either as a bare IStep or as the StepWrapper that this
			// class itself publishes.
			IStep step = selectedObject as IStep;
			if (step == null)
			{
				if (selectedObject is StepWrapper stepWrapper)
				{
					step = stepWrapper.Model;
				}
			}
			// This writes the field, not the property, so a selection that came from the manager
			// is not pushed back to it. Anything that is not a step, such as a ConditionWrapper,
			// gives null, as does a step whose Id matches no StepViewModel.
			selectedStep = step != null ? Steps.FirstOrDefault(x => x.StepModel.Id == step.Id) : null;
			FirePropertyChanged(() => SelectedStep);
		}

		private void UpdateSelectionManager(StepViewModel selectedViewModel)
		{
			if (ParentViewModel?.SelectionManager == null)
			{
				return;
			}

			// A new wrapper is built on every call; a null view model, or one without a model,
			// clears the manager's selection.
			ParentViewModel.SelectionManager.SelectedObject = selectedViewModel?.StepModel != null
				? new StepWrapper(selectedViewModel.StepModel)
				: null;
		}

		#endregion
	}
}
