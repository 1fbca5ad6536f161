/*
 * Holds the view models for a motion statement's spline assignments and keeps them in step with
 * the statement's AssignmentList. The constructor subscribes to the list's CollectionChanged event
 * and then fills Items. After that, adds and removes on the list are mirrored one by one, while
 * moves and resets rebuild Items. HasAssignments follows Items.Count after each change. AddCommand
 * creates a new assignment with the next valid name and an empty value, and the change event then
 * adds its view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LanviTix.Programming.Properties;
using LanviTix.Programming.Ui;
using TelveVo.Create3D;

namespace LanviTix.Programming.PropertyEditor.ViewModels {
	internal class SplineAssignmentsViewModel : System.ComponentModel.INotifyPropertyChanged, IDisposable {
		private readonly RelayCommand addCommand;
		private AssignmentList assignmentList;
		private bool disposed;
		private bool hasAssignments;
		private ObservableCollection<AssignmentViewModel> items;

		public SplineAssignmentsViewModel(IStatement motionStatement) {
			MotionStatement = motionStatement ?? throw new ArgumentNullException(nameof(motionStatement));
			// The event is wired before RefreshItems, so Items is set before any change
			// notification is handled.
			assignmentList = new AssignmentList(MotionStatement);
			assignmentList.CollectionChanged += OnAssignmentsChanged;
			addCommand = new RelayCommand(o => Add());
			RefreshItems();
		}

		public ICommand AddCommand => addCommand;

		public bool HasAssignments {
			get => hasAssignments;
			private set {
				if (value == hasAssignments) {
					return;
				}

				hasAssignments = value;
				OnPropertyChanged(nameof(HasAssignments));
			}
		}

		public ObservableCollection<AssignmentViewModel> Items {
			get => items;
			private set {
				// A newly built collection is always a different instance, so every refresh raises
				// Items changed and the bound view rebinds.
				if (Equals(value, items)) {
					return;
				}

				items = value;
				OnPropertyChanged(nameof(Items));
			}
		}

		public IStatement MotionStatement { get; }

		#region IDisposable

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		#region INotifyPropertyChanged

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		#endregion

		protected virtual void Dispose(bool disposing) {
			if (disposing && !disposed) {
				// Items is set in the constructor, so this normally holds. The unsubscribe stops
				// the list from calling back into a disposed object.
				if (Items != null) {
					assignmentList.CollectionChanged -= OnAssignmentsChanged;
					Items.Clear();
				}

				assignmentList = null;
			}

			disposed = true;
		}

		protected virtual void OnPropertyChanged(string propertyName) {
			PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}

		private void Add() {
			var assignment = CreateNextValidAssignment();
			if (assignment == null) {
				return;
			}

			// No view model is created here. Items grows only through OnAssignmentsChanged when
			// the list raises Add.
			assignmentList.Add(assignment);
		}

		private void AddViewModels(IEnumerable<Assignment> assignments) {
			foreach (var link in assignments) {
				Items.Add(new AssignmentViewModel(link, MotionStatement));
			}
		}

		private IEnumerable<AssignmentViewModel> CreateAssignmentViewModels() {
			foreach (var link in assignmentList) {
				yield return new AssignmentViewModel(link, MotionStatement);
			}
		}

		private Assignment CreateNextValidAssignment() {
			var nextName = assignmentList.GetNextValidName();
			return new Assignment(assignmentList) {
				Name = nextName,
				Value = string.Empty
			};
		}

		/// <summary>
		/// For example, an Add event with two new assignments appends two view models. If Items was
		/// empty, HasAssignments then turns true.
		/// </summary>
		private void OnAssignmentsChanged(object sender, NotifyCollectionChangedEventArgs e) {
			switch (e.Action) {
				case NotifyCollectionChangedAction.Add:
					AddViewModels(e.NewItems.OfType<Assignment>());
					break;
				case NotifyCollectionChangedAction.Remove:
					RemoveOldItems(e.OldItems.OfType<Assignment>());
					break;
				case NotifyCollectionChangedAction.Replace:
					// Replace is not mapped to view models and fails loudly instead of leaving
					// Items out of step.
					throw new NotSupportedException();
				case NotifyCollectionChangedAction.Move:
				case NotifyCollectionChangedAction.Reset:
					RefreshItems();
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			HasAssignments = Items.Count > 0;
		}

		private void RefreshItems() {
			Items = new ObservableCollection<AssignmentViewModel>(CreateAssignmentViewModels());
			HasAssignments = Items.Count > 0;
		}

		private void RemoveOldItems(IEnumerable<Assignment> assignments) {
			foreach (var assignment in assignments) {
				// Each removed assignment is matched with ==. Only the first matching view model
				// is removed, and an assignment with no view model is skipped.
				var assignmentViewModel = Items.FirstOrDefault(x => x.Assignment == assignment);
				if (assignmentViewModel != null) {
					Items.Remove(assignmentViewModel);
				}
			}
		}
	}
}
