/*
 * View model for one IStep that shows its conditions and actions as two synchronized collections
 * of ProcessSequenceElementViewModel and tracks which element is selected. The selection manager
 * sits two levels up, on the ProcessSequenceViewModel reached through the parent ProcessViewModel.
 * Setting SelectedProcessSequenceElement publishes a ConditionWrapper or an ActionWrapper to that
 * manager. Changes in the manager are mapped back by Id in UpdateSelectedViewModel. Any property
 * change on the step rebuilds Header. Disposal detaches the handlers and disposes every child view
 * model.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using LanviTix.Properties.Editors.ProcessSequence.Models;
using LanviTix.Properties.Editors.ProcessSequence.Models.Wrappers;
using LanviTix.Utils.Collections;
using LanviTix.Utils.Disposables;
using System.Linq;

namespace LanviTix.Properties.Editors.ProcessSequence.ViewModels
{
	internal class StepViewModel : DisposableNotifyPropertyChanged
	{
		#region Private fields

		private readonly IStep step;

		private ProcessSequenceElementViewModel header;
		private ProcessSequenceElementViewModel selectedProcessSequenceElement;

		#endregion

		#region Construction and destruction

		public StepViewModel(IStep step, ProcessViewModel parentViewModel)
		{
			this.step = step ?? throw new ArgumentNullException(nameof(step));
			ParentViewModel = parentViewModel ?? throw new ArgumentNullException(nameof(parentViewModel));

			Header = new ProcessSequenceElementViewModel(step);

			// Both collections must be built before the initial selection lookup, which searches
			// Conditions first and then Actions.
			Conditions = new SynchronizingObservableCollection<ProcessSequenceElementViewModel, ICondition>
				(step.Conditions, CreateConditionViewModel, true);
			Actions = new SynchronizingObservableCollection<ProcessSequenceElementViewModel, IAction>
				(step.Actions, CreateActionViewModel, true);

			// This restores a condition or action that was already selected in the manager when
			// this view model was created.
			var currentlySelected = ParentViewModel?.ParentViewModel?.SelectionManager?.SelectedObject;
			UpdateSelectedViewModel(currentlySelected);

			RegisterOnChanges();
		}

		protected override void DisposeManagedResources()
		{
			if (Conditions != null)
			{
				// Both lists of element view models are owned here, so each one is disposed before
				// its collection is dropped.
				foreach (var conditionViewModel in Conditions)
				{
					conditionViewModel.Dispose();
				}

				Conditions = null;
			}

			if (Actions != null)
			{
				foreach (var actionViewModel in Actions)
				{
					actionViewModel.Dispose();
				}

				Actions = null;
			}

			// Going through the setter means that, if an element was selected, the manager's
			// selection is cleared as well.
			SelectedProcessSequenceElement = null;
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

		public ObservableCollection<ProcessSequenceElementViewModel> Actions { get; private set; }

		public ObservableCollection<ProcessSequenceElementViewModel> Conditions { get; private set; }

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

		public ProcessViewModel ParentViewModel { get; }

		public ProcessSequenceElementViewModel SelectedProcessSequenceElement
		{
			get => selectedProcessSequenceElement;
			set
			{
				// The reference check keeps a repeated set of the same element from sending a
				// fresh wrapper to the manager.
				if (ReferenceEquals(selectedProcessSequenceElement, value)) return;
				selectedProcessSequenceElement = value;
				UpdateSelectionManager(selectedProcessSequenceElement);
				FirePropertyChanged(() => SelectedProcessSequenceElement);
			}
		}

		public IStep StepModel => step;


		#endregion

		#region Private methods

		/// <summary>
		/// Creates a <see cref="ProcessSequenceElementViewModel"/> for the <paramref name="action"/>
		/// </summary>
		/// <param name="action">The action to create the <see cref="ProcessSequenceElementViewModel"/> for</param>
		/// <returns>A <see cref="ProcessSequenceElementViewModel"/> for <paramref name="action"/></returns>
		private ProcessSequenceElementViewModel CreateActionViewModel(IAction action)
		{
			return new ProcessSequenceElementViewModel(action);
		}

		/// <summary>
		/// Creates a <see cref="ProcessSequenceElementViewModel"/> for the <paramref name="condition"/>
		/// </summary>
		/// <param name="condition">The condition to create the <see cref="ProcessSequenceElementViewModel"/> for</param>
		/// <returns>A <see cref="ProcessSequenceElementViewModel"/> for <paramref name="condition"/></returns>
		private ProcessSequenceElementViewModel CreateConditionViewModel(ICondition condition)
		{
			return new ProcessSequenceElementViewModel(condition);
		}

		private void OnSelectionChanged(object sender, EventArgs e)
		{
			UpdateSelectedViewModel(ParentViewModel?.ParentViewModel?.SelectionManager?.SelectedObject);
		}

		private void OnStepPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (sender is IStep stp)
			{
				// Any property change replaces Header with a fresh view model; DisplayName and Id
				// are read through Header.
				Header = new ProcessSequenceElementViewModel(stp);
			}
		}

		private void RegisterOnChanges()
		{
			step.PropertyChanged += OnStepPropertyChanged;

			// Without a selection manager two levels up, nothing is subscribed and selection sync
			// is skipped.
			if (ParentViewModel?.ParentViewModel?.SelectionManager != null)
			{
				ParentViewModel.ParentViewModel.SelectionManager.SelectionChanged += OnSelectionChanged;
			}
		}

		private void UnregisterFromChanges()
		{
			step.PropertyChanged -= OnStepPropertyChanged;

			if (ParentViewModel?.ParentViewModel?.SelectionManager != null)
			{
				ParentViewModel.ParentViewModel.SelectionManager.SelectionChanged -= OnSelectionChanged;
			}
		}

		private void UpdateSelectedViewModel(object selectedObject)
		{
			// The selection may come as a bare model or as the wrapper the manager holds;
			// conditions are tried before actions, and anything else, such as a StepWrapper,
			// leaves element null.
			IProcessSequenceElementWithParameters element = selectedObject as ICondition;
			if (element == null)
			{
				if (selectedObject is ConditionWrapper conditionWrapper)
				{
					element = conditionWrapper.Model;
				}
			}
			if (element == null)
			{
				element = selectedObject as IAction;
				if (element == null)
				{
					if (selectedObject is ActionWrapper actionWrapper)
					{
						element = actionWrapper.Model;
					}
				}
			}
			// Conditions are searched first, and Actions only when no condition matches; both
			// searches compare Id only. The field is written directly so that the result is not
			// sent back to the manager.
			selectedProcessSequenceElement = element != null ? Conditions.FirstOrDefault(x => x.ProcessSequenceElementModel.Id == element.Id) : null;
			if (selectedProcessSequenceElement == null)
			{
				selectedProcessSequenceElement = element != null ? Actions.FirstOrDefault(x => x.ProcessSequenceElementModel.Id == element.Id) : null;
			}
			// This fires even when the selection did not change, for example when a null selection
			// stays null.
			FirePropertyChanged(() => SelectedProcessSequenceElement);
		}

		private void UpdateSelectionManager(ProcessSequenceElementViewModel selectedViewModel)
		{
			if (ParentViewModel?.ParentViewModel?.SelectionManager == null)
			{
				return;
			}

			// The model's type chooses the wrapper: a condition becomes a ConditionWrapper and an
			// action an ActionWrapper. A null view model or any other model type clears the
			// manager's selection.
			if (selectedViewModel?.ProcessSequenceElementModel is ICondition cond)
			{
				ParentViewModel.ParentViewModel.SelectionManager.SelectedObject = new ConditionWrapper(cond);
			}
			else if (selectedViewModel?.ProcessSequenceElementModel is IAction act)
			{
				ParentViewModel.ParentViewModel.SelectionManager.SelectedObject = new ActionWrapper(act);
			}
			else ParentViewModel.ParentViewModel.SelectionManager.SelectedObject = null;
		}

		#endregion
	}
}
