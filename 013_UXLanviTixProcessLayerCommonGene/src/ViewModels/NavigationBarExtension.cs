/*
 * Drives a slider that steps through the position frames of the active statement and copies the
 * chosen frame into the 3D selection. Setting ActiveObject empties the cached frame list and
 * rewatches child scopes. The PositionList getter rebuilds the list lazily by walking the
 * statement tree, records the process start and end indices, and hooks each frame's
 * ObjectInvalidated so that an invalidated frame empties the list again. Moving the slider raises
 * change notifications and selects the matching frame. Throttled StatementAdded subscriptions on
 * child scopes refresh the bindings on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Input;
using Caliburn.Micro;
using LanviTix.ProgrammingCore.Statements;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.ProcessScopeStatement;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.LandaliaStatementInterfaces;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using Create3D = TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Common.General.ViewModels
{
	public class NavigationBarExtension : INotifyPropertyChanged
	{
		public NavigationBarExtension()
		{
			// Both commands jump to an index recorded for a process statement. If that index is
			// -1, the SliderValue range check ignores it.
			SelectProcessEnd = new DelegateCommand(obj => SliderValue = processEndIndex);
			SelectProcessStart = new DelegateCommand(obj => SliderValue = processStartIndex);
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public Create3D.IStatement ActiveObject
		{
			get => _activeObject;
			// The list and subscriptions are normally reset here. While UpdateSelection is setting
			// the selection, the value is only stored, so the list built for the current statement
			// survives.
			set
			{
				_activeObject = value;
				if (blockPositionListUpdate)
				{
					return;
				}

				ResetPositionList();
				CleanEventAbos();

				if (_activeObject is null)
				{
					return;
				}

				EventAbos();
			}
		}

		/// <summary>
		/// This read goes through PositionList, which may rebuild the frames. The key order is the
		/// slider order.
		/// </summary>
		public IList<string> AllAvailablePositions =>
			Utils.IsNotNullAndIsValid(PositionList)
				? new(PositionList.Keys)
				: new List<string>();

		public bool IsNextPostionButtonEnabled => SliderValue < MaxPositionListIndex;

		public bool IsPreviousPostionButtonEnabled => SliderValue > 0;

		/// <summary>
		/// True only when a process statement's approach and depart frames were both found in the
		/// list. Both indices go back to -1 before every rebuild.
		/// </summary>
		public bool IsProcessStartEndSelectVisible =>
			processEndIndex != -1 && processStartIndex != -1;

		public int MaxPositionListIndex
		{
			// The count is clamped to at least 1, so an empty list still reports 0 as the maximum.
			// For example, 5 frames give a maximum index of 4.
			get => positionListCount - 1;
			private set
			{
				var oldPositionListCount = positionListCount;
				positionListCount = value <= 1 ? 1 : value;
				//if position list has been decremendet (valid position frame was deleted) sets slider value to count -1 so that not null ref exception is thrown in ElementAt call of SelectedPoint property.
				if (oldPositionListCount != positionListCount && SliderValue >= positionListCount - 1)
				{
					SliderValue = positionListCount - 1;
				}
			}
		}

		public string SelectedPoint
		{
			// Returns null when the slider index lies past the end of the key list.
			get => AllAvailablePositions.ElementAtOrDefault(SliderValue);
			set
			{
				if (Utils.IsNotNullAndIsValid(value))
				{
					// An unknown name gives IndexOf -1, which the SliderValue setter rejects, so
					// the slider stays where it is.
					SliderValue = AllAvailablePositions.IndexOf(value);
				}
			}
		}

		public ICommand SelectProcessEnd { get; private set; }

		public ICommand SelectProcessStart { get; private set; }

		public int SliderValue
		{
			get => sliderValue;
			set
			{
				// Out-of-range or unchanged values are dropped silently. An accepted value
				// notifies the bindings and selects the frame at that index.
				if (value >= 0 && value <= MaxPositionListIndex && sliderValue != value)
				{
					sliderValue = value;
					UpdateAllSliderPropertiesAndSelect(true);
				}
			}
		}

		private IDictionary<string, Create3D.IPositionFrame> PositionList
		{
			get
			{
				if (!Utils.IsNotNullAndIsValid(positionList))
				{
					positionList = new Dictionary<string, Create3D.IPositionFrame>();
				}
				// An empty list means it was reset or never filled, so each read retries the walk.
				// A statement with no frames is therefore walked again on every access.
				if (positionList.Count == 0)
				{
					processEndIndex = -1;
					processStartIndex = -1;
					GetPostionFramesForStatement(ActiveObject, ref positionList);
					MaxPositionListIndex = positionList.Count;
					// If we have computed new positions, we need to update all bindings related to positions to have an adequate display.
					if (positionList.Count > 0)
					{
						OnPropertyChanged(nameof(MaxPositionListIndex));
						OnPropertyChanged(nameof(SliderValue));
						OnPropertyChanged(nameof(SelectedPoint));
						OnPropertyChanged(nameof(AllAvailablePositions));
						OnPropertyChanged(nameof(IsProcessStartEndSelectVisible));
					}
				}

				return positionList;
			}
		}

		/// <summary>
		/// Resolved from the Caliburn.Micro IoC container on first use and cached. It is resolved
		/// again whenever the cached instance is null or not valid.
		/// </summary>
		private Create3D.ISelectionManager SelectionManager =>
			Utils.IsNotNullAndIsValid(_selectionManager)
				? _selectionManager
				: _selectionManager = IoC.Get<Create3D.ISelectionManager>();

		/// <summary>
		/// Seconds without a further StatementAdded event before the slider bindings are refreshed.
		/// </summary>
		private const int EventWaitTime = 2;

		/// <summary>
		/// Maps each watched child scope to its throttled StatementAdded subscription, so the
		/// subscription can be disposed when the scope is removed or the active object changes.
		/// </summary>
		private readonly Dictionary<CustomScopeStatementBase, IDisposable> observable =
			new Dictionary<CustomScopeStatementBase, IDisposable>();

		private Create3D.IStatement _activeObject;
		private Create3D.ISelectionManager _selectionManager;
		private bool blockPositionListUpdate;
		private IDictionary<string, Create3D.IPositionFrame> positionList;
		private int positionListCount;

		private int processEndIndex;
		private int processStartIndex;

		private int sliderValue;

		/// <summary>
		/// With doUpdate false, only the bindings are refreshed, as after a throttled
		/// StatementAdded event. With true, the frame at the slider index in dictionary value order
		/// is also selected.
		/// </summary>
		protected virtual void UpdateAllSliderPropertiesAndSelect(bool doUpdate)
		{
			OnPropertyChanged(nameof(IsPreviousPostionButtonEnabled));
			OnPropertyChanged(nameof(IsNextPostionButtonEnabled));
			OnPropertyChanged(nameof(SliderValue));
			OnPropertyChanged(nameof(SelectedPoint));

			if (doUpdate && PositionList.Count > 0 && PositionList.Count >= SliderValue)
			{
				var activePositionFrame = PositionList.Values.ElementAt(SliderValue);
				UpdateSelection(activePositionFrame);
			}
		}

		/// <summary>
		/// Emptying the list here makes the next PositionList read rebuild it, and the slider moves
		/// back to 0.
		/// </summary>
		private void FrameInvalidated(object sender, EventArgs e)
		{
			ResetPositionList();
		}

		private void GetPositionFramesForPositionStatement(
			Create3D.IPositionFrameContainer positionStatement,
			IDictionary<string, Create3D.IPositionFrame> posList)
		{
			// A circular motion adds its help point before its end point, so the help point gets
			// the lower slider index.
			if (positionStatement is LanviTixPositionStatement position && position.MotionType == MotionStatementType.Circ)
			{
				// Circ has a help point
				var helpPoint = position.GetHelpPoint();
				// Removing the handler before adding it keeps a single handler when the same frame
				// is collected on repeated rebuilds.
				helpPoint.ObjectInvalidated -= FrameInvalidated;
				helpPoint.ObjectInvalidated += FrameInvalidated;
				// Names are dictionary keys; a name already in the list is kept once.
				if (!posList.ContainsKey(helpPoint.Name))
				{
					posList.Add(helpPoint.Name, helpPoint);
				}

				var point = position.GetPoint();
				point.ObjectInvalidated -= FrameInvalidated;
				point.ObjectInvalidated += FrameInvalidated;
				if (!posList.ContainsKey(point.Name))
				{
					posList.Add(point.Name, point);
				}
			}
			else
			{
				foreach (var position1 in positionStatement.Positions)
				{
					// A name already in the list (shared or same-named frame) is kept once.
					if (posList.ContainsKey(position1.Name))
					{
						continue;
					}

					position1.ObjectInvalidated -= FrameInvalidated;
					position1.ObjectInvalidated += FrameInvalidated;
					posList.Add(position1.Name, position1);
				}
			}
		}

		private void GetPostionFramesForPathStatement(
			Create3D.IPathStatement pathStatement,
			ref IDictionary<string, Create3D.IPositionFrame> posList)
		{
			// Path frames are keyed as path name, dash, frame name, for example "Path1 - P3".
			// Frames that come back null or invalid are skipped.
			for (var i = 0; i < pathStatement.SchemaPositions.Count(); i++)
			{
				Create3D.IPositionFrame frame = null;
				pathStatement.GetFrame(i, ref frame);
				if (Utils.IsNotNullAndIsValid(frame))
				{
					frame.ObjectInvalidated -= FrameInvalidated;
					frame.ObjectInvalidated += FrameInvalidated;
					posList.Add($"{pathStatement.Name} - {frame.Name}", frame);
				}
			}
		}

		private void GetPostionFramesForStatement(
			Create3D.IStatement statement,
			ref IDictionary<string, Create3D.IPositionFrame> posList)
		{
			// Nothing is collected when the list field or the statement is null or invalid.
			if (!Utils.IsNotNullAndIsValid(positionList, statement))
			{
				return;
			}

			// Scopes recurse depth-first into their children, so frames are appended in the order
			// of each scope's Statements.
			if (statement is Create3D.IStatementScope childStatements)
			{
				foreach (Create3D.IStatement item in childStatements.Statements)
				{
					GetPostionFramesForStatement(item, ref posList);
				}
			}
			else if (statement is Create3D.IPathStatement pathStatement)
			{
				GetPostionFramesForPathStatement(pathStatement, ref posList);
			}
			else if (statement is Create3D.IPositionStatement positionStatement)
			{
				GetPositionFramesForPositionStatement(positionStatement, posList);
			}

			// This runs after any children were collected, so the indices point into the whole
			// list built so far. IndexOf gives -1 for a frame that is not in it.
			if (statement is IProcessApplicationStatement process)
			{
				// Store the start and end index, needed as first and last point are not used as start and end by logic
				var pointsCollection = new List<Create3D.IPositionFrame>(posList.Values);
				processStartIndex = pointsCollection.IndexOf(process.PositionToApproach);
				processEndIndex = pointsCollection.IndexOf(process.PositionToDepartFrom);
			}
		}

		private void OnPropertyChanged(string name)
		{
			PropertyChanged?.Invoke(this, new(name));
		}

		/// <summary>
		/// Unhooks every frame, empties the list and moves the slider to 0, so the next
		/// PositionList read builds the list afresh.
		/// </summary>
		private void ResetPositionList()
		{
			foreach (var item in PositionList.Values)
			{
				item.ObjectInvalidated -= FrameInvalidated;
			}

			positionList.Clear();
			SliderValue = 0;
			OnPropertyChanged(nameof(AllAvailablePositions));
		}

		private void UpdateSelection(Create3D.IPositionFrame activePositionFrame)
		{
			var selectionObjects = new System.Collections.ObjectModel.Collection<object>();

			// The active statement is kept in the new selection. The chosen frame is toggled:
			// removed if it was already selected, added otherwise.
			var allselected = SelectionManager.GetAllSelected();
			if (!allselected.Contains(ActiveObject))
			{
				selectionObjects.Add(ActiveObject);
			}

			// The selection changes only when exactly one IProcessScopeStatement is currently
			// selected. Otherwise the method leaves the selection untouched.
			if (allselected.Where(selected => selected is IProcessScopeStatement).Count() == 1)
			{
				foreach (var selection in allselected.Where(selected => selected != ActiveObject))
				{
					selectionObjects.Add(selection);
				}

				if (selectionObjects.Contains(activePositionFrame))
				{
					selectionObjects.Remove(activePositionFrame);
				}
				else
				{
					selectionObjects.Add(activePositionFrame);
				}

				if (selectionObjects.Count > 0)
				{
					// Prevent the position list from being updated a second time, as it already was in the changed event
					blockPositionListUpdate = true;
					SelectionManager.SetSelection(selectionObjects, true, true, true);
					blockPositionListUpdate = false;
				}
			}
		}

		/// <summary>
		/// When a watched child scope is being removed, its handler is detached and its throttled
		/// subscription is disposed, so no refresh fires for that scope afterwards.
		/// </summary>
		protected virtual void ScopeStatementChild_OnStatementRemoving(
			object sender,
			Create3D.StatementRemovingEventArgs e)
		{
			if (sender is CustomScopeStatementBase statement)
			{
				statement.StatementRemoving -= ScopeStatementChild_OnStatementRemoving;

				if (observable.ContainsKey(statement))
				{
					observable[statement].Dispose();
					observable.Remove(statement);
				}
			}
		}

		private void CleanEventAbos()
		{
			// The keys are copied first because entries are removed from the dictionary inside the
			// loop.
			var keylist = observable.Keys.ToList();
			for (int i = 0; i < keylist.Count; i++)
			{
				if (observable.ContainsKey(keylist[i]))
				{
					observable[keylist[i]].Dispose();
					keylist[i].StatementRemoving -= ScopeStatementChild_OnStatementRemoving;

					observable.Remove(keylist[i]);
				}
			}
		}

		/// <summary>
		/// This Method watches the ScopeScatement
		/// e.g. if an new Subprogram is added, will we subscribe to it's <see cref="CustomScopeStatementBase.StatementAdded"/> Event.
		/// Additionally will be we subscribe to each <see cref="CustomScopeStatementBase.StatementRemoving"/> Event to remove the subscription when nevessary
		/// </summary>
		private void EventAbos()
		{
			// Only direct children of the active scope are watched. Scopes nested deeper get no
			// StatementAdded subscription.
			if (ActiveObject.ValidOrDefault() is CustomScopeStatementBase scopeStatement)
			{
				// Subscribe to each "StatementAdded" Event of a SubProgram
				scopeStatement.Statements
							.Where(e => e is CustomScopeStatementBase)
							.ForEach(
								e =>
								{
									if (e.ValidOrDefault() is CustomScopeStatementBase scope)
									{
										observable.Add(
													scope,
													Observable.FromEventPattern<StatementAddedEventArgs>(
																		scope,
																		"StatementAdded")
																.Throttle(TimeSpan.FromSeconds(EventWaitTime))
																.Subscribe(
																			(a) =>
																			{
																				try
																				{
																					// The throttled callback does not run on the UI
																					// thread, so the refresh is marshalled there. If
																					// scheduling throws a SystemException, the refresh
																					// runs on the current thread instead.
																					Execute.OnUIThreadAsync(
																						() =>
																						{
																							UpdateAllSliderPropertiesAndSelect(
																								false);
																						});
																				}
																				catch (SystemException)
																				{
																					UpdateAllSliderPropertiesAndSelect(
																						false);
																				}
																			}));
										// Removing before adding keeps a single handler per scope
										// across repeated calls.
										scope.StatementRemoving -= ScopeStatementChild_OnStatementRemoving;
										scope.StatementRemoving += ScopeStatementChild_OnStatementRemoving;
									}
								});
			}
		}
	}
}
