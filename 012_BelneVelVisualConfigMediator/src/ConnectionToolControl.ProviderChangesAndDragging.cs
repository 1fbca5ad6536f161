namespace BelneVel.VisualConfig.Mediator
{
	using System;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.Windows.Forms;
	using System.ComponentModel;
	using Syritia.Components;
	using Syritia.SignalConnection;
	using Syritia.SignalConnection.Controls;
	using Syritia.SignalConnection.UI;
	
	/// <summary>
	/// Connection tool for signal connection.
	/// </summary>
	public partial class ConnectionToolControl : UserControl, IConnectionControl, ISignalViewControlService
	{
		#region methods
		private void ProviderContentsChanged(ISignalProvider provider)
		{
			// While changes are delayed, only the count goes up; setting
			// DelayProviderContentsChange to false later runs one full refresh with a null
			// provider.
			if (delayProviderContentsChange)
			{
				delayProviderContentsChangeCounter ++;
				return;
			}
			
			if (IsDisposed)
			{
				return;
			}
			
			if (projectOpen)
			{
				// remove group information of not existing signals
				signalConnectionService.ValidateGroupInformation();
				
				// remove split information of not existing signals
				signalConnectionService.ValidateSplitInformation();

				// Duplicates are removed before validation so that a duplicated connection is not
				// counted or removed twice.
				signalConnectionService.Connections.CleanDoubleConnections();

				// validate connections
				if (signalConnectionService.ValidateConnections() > 0)
				{
					// The connections are copied first because RemoveConnection changes the
					// collection being enumerated.
					List<IConnection> connectionsToRemove = new List<IConnection>(signalConnectionService.Connections.AllConnections);
					foreach (IConnection connection in connectionsToRemove)
					{
						if (connection.Error)
						{
							// remove connection
							signalConnectionService.Connections.RemoveConnection(connection);
						}
					}
					
					// write information to log
					signalConnectionService.MessageLog.LocalizableMessage("ConnectionsRemoved", MessageSeverity.Warning);
				}
			}
			
			// A null provider means all providers may have changed, so every hidden tab is reset
			// with the Internal filter; the selected tabs get their real filters below.
			if (provider == null)
			{
				foreach (TabPage tabPage in tabPagesSource)
				{
					if (tabPage != tabControlAdapterSource.SelectedTab)
					{
						((SignalTreeControl)tabPage.Controls[0]).SignalTypeFilter = IOType.Internal;
						((SignalTreeControl)tabPage.Controls[0]).ResetTree(); 
					}
				}
				
				foreach (TabPage tabPage in tabPagesDestination)
				{
					if (tabPage != tabControlAdapterDestination.SelectedTab)
					{
						((SignalTreeControl)tabPage.Controls[0]).SignalTypeFilter = IOType.Internal;
						((SignalTreeControl)tabPage.Controls[0]).ResetTree();
					}
				}

			}
			
			// Tabs without a SignalTreeControl are not built yet; the casts to SignalTreeControl
			// below would fail, so nothing more is done.
			if (tabPagesSource.Count > 0 && tabPagesSource[0].Controls.Count == 0)
			{
				return;
			}
			
			if (tabPagesDestination.Count > 0 && tabPagesDestination[0].Controls.Count == 0)
			{
				return;
			}

			if (provider != null)
			{
				foreach (TabPage tabPage in tabPagesSource)
				{
					if (provider == ((SignalTreeControl)tabPage.Controls[0]).Browser
					    && tabPage != tabControlAdapterSource.SelectedTab) 
					{
						((SignalTreeControl)tabPage.Controls[0]).SignalTypeFilter = IOType.Internal;
						((SignalTreeControl)tabPage.Controls[0]).ResetTree();
					}
				}
				
				foreach (TabPage tabPage in tabPagesDestination)
				{
					if (provider == ((SignalTreeControl)tabPage.Controls[0]).Browser
					    && tabPage != tabControlAdapterDestination.SelectedTab) 
					{
						((SignalTreeControl)tabPage.Controls[0]).SignalTypeFilter = IOType.Internal;
						((SignalTreeControl)tabPage.Controls[0]).ResetTree();
					}
				}
			}
			
			SignalTreeControl leftSignalTree = (SignalTreeControl)tabControlAdapterSource.SelectedTab.Controls[0];
			IOType filterLeft = signalConnectionService.GetSignalTypeFilterLeft(browserSource.Browser, browserDestination.Browser);
			leftSignalTree.SignalTypeFilter = filterLeft;
			
			SignalTreeControl rightSignalTree = (SignalTreeControl)tabControlAdapterDestination.SelectedTab.Controls[0];
			IOType filterRight = signalConnectionService.GetSignalTypeFilterRight(browserSource.Browser, browserDestination.Browser);
			rightSignalTree.SignalTypeFilter = filterRight;
			
			// The tree whose provider changed is reset first; otherwise the left tree is reset
			// before the right one.
			if (provider == rightSignalTree.Browser)
			{
				rightSignalTree.ResetTree();
				leftSignalTree.ResetTree();
			}
			else
			{
				leftSignalTree.ResetTree();
				rightSignalTree.ResetTree();
			}
			
			bool updateSignalTree = false;
			// An empty top level of the changed provider means its signal list must be rebuilt and
			// the old tree selection dropped.
			if (provider != null && !provider.TreeItems.GetEnumerator().MoveNext())
			{
				if (provider == browserSource.Browser)
				{
					selectedTreeItemSource = null;
					GetMainItemList(browserSource);
				}
				if (provider == browserDestination.Browser)
				{
					selectedTreeItemDestination = null;
					GetMainItemList(browserDestination);
				}
				
				updateSignalTree = true;
			}
			
			
			if (provider == null)
			{
				if (!leftSignalTree.Browser.TreeItems.GetEnumerator().MoveNext())
				{
					selectedTreeItemSource = null;
					GetMainItemList(browserSource);

					updateSignalTree = true;
				}
				// An empty tree on either side sets updateSignalTree, so a rebuild of either
				// list refilters and raises OnItemsChanged.
				if (!rightSignalTree.Browser.TreeItems.GetEnumerator().MoveNext())
				{
					selectedTreeItemDestination = null;
					GetMainItemList(browserDestination);

					updateSignalTree = true;
				}
			}
			
			if (provider != null)
			{
				//search for existing old selectedTreeItem
				bool isSelectedTreeItemAvailable = false;
				ITreeItem firstTreeItem = null;
				
				// Takes the whole flattened tree; if the previous selection is gone, the first
				// item in depth-first order is selected instead.
				foreach (ITreeItem treeItem in GetAllTreeItems(provider))
				{
					if (firstTreeItem == null)
					{
						firstTreeItem = treeItem;
					}
					if (provider == browserSource.Browser && treeItem == selectedTreeItemSource)
					{
						isSelectedTreeItemAvailable = true;
						break;
					}
					else if (provider == browserDestination.Browser && treeItem == selectedTreeItemDestination)
					{
						isSelectedTreeItemAvailable = true;
						break;
					}
				}
					
				// select a new tree item
				if (!isSelectedTreeItemAvailable && firstTreeItem != null)
				{
					if (provider == browserSource.Browser)
					{
						leftSignalTree.SelectedTreeItem = firstTreeItem;
					}
					if (provider == browserDestination.Browser)
					{
						rightSignalTree.SelectedTreeItem = firstTreeItem;
					}
				}
			}


			if (updateSignalTree)
			{
				FilterMainItems();
				FilterConnections();
				this.OnItemsChanged();
			}
		}

		/// <summary>
		/// Returns an empty list for a null provider or null TreeItems, never null.
		/// </summary>
		private IList<ITreeItem> GetAllTreeItems(ISignalProvider signalProvider)
		{
			List<ITreeItem> allTreeItems = new List<ITreeItem>();
			
			if (signalProvider == null || signalProvider.TreeItems == null)
			{
				return allTreeItems;
			}
			
			foreach (ITreeItem treeItem in signalProvider.TreeItems)
			{
				allTreeItems.Add(treeItem);
				allTreeItems.AddRange(GetAllChildTreeItems(treeItem));
			}
			
			return allTreeItems;
		}
		
		/// <summary>
		/// Depth-first, each parent before its children; recursion depth equals the tree depth.
		/// </summary>
		private List<ITreeItem> GetAllChildTreeItems(ITreeItem treeItem)
		{
			List<ITreeItem> allTreeItems = new List<ITreeItem>();
			
			foreach (ITreeItem childTreeItem in treeItem.SubItems)
			{
				allTreeItems.Add(childTreeItem);
				allTreeItems.AddRange(GetAllChildTreeItems(childTreeItem));
			}
			
			return allTreeItems;
		}

		/// <summary>
		/// Gets or sets a value which indicates if signal changes should be delayed.
		/// If this is set to false, the contents of the signal providers are updated immediately.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DelayProviderContentsChange
		{
			get
			{
				return delayProviderContentsChange;
			}
			// Turning the delay off clears the counter and always runs one refresh for all
			// providers, even if no change was counted.
			set
			{
				delayProviderContentsChange = value;
				if (!delayProviderContentsChange)
				{
					delayProviderContentsChangeCounter = 0;
					ProviderContentsChanged(null);
				}
			}
		}
		
		#endregion

		public void ProviderSignalsChangedHandlingMethodTest(object sender, EventArgs e)
		{
			ProviderSignalsChangedHandlingMethod(sender, e);
		}

		private void ProviderSignalsChangedHandlingMethod(object sender, EventArgs e)
		{
			// Provider events may be raised off the UI thread; BeginInvoke queues the update to
			// the UI thread without waiting.
			if (this.InvokeRequired)
			{
				BeginInvoke(new ProviderSignalsChangedDelegate(ProviderSignalsChanged), new object[] { sender, e });
				return;
			}
			ProviderSignalsChanged(sender, e);
		}
		
		private void ProviderSignalsChanged(object sender, EventArgs e)
		{
			// return if control is disposed (might happen in the script engine tool)
			if (IsDisposed)
			{
				return;
			}
			
			if (projectOpen)
			{
				// remove group information of not existing signals
				signalConnectionService.ValidateGroupInformation();
				
				// remove split information of not existing signals
				signalConnectionService.ValidateSplitInformation();
				
				// validate connections
				signalConnectionService.ValidateConnections();
			}

			IList<ConnectableSignal> selectedItems = new List<ConnectableSignal>(0);
			ISignalProvider signalProvider = sender as ISignalProvider;
			if (signalProvider == browserSource.Browser || signalProvider == browserDestination.Browser)
			{
				// if we have new signals and there are signals to select then save them for next update
				if (nextSelectedSignals.Count == 0)
				{
					nextSelectedSignals = (signalProvider == browserSource.Browser) ? signalViewControlLeft.SelectedItems : signalViewControlRight.SelectedItems;

					// if the left and the right side are the same, save selection of right                                                                
					if (browserSource.Browser == browserDestination.Browser)
					{
						selectedItems = signalViewControlRight.SelectedItems;
					}
				}
				
				if (signalProvider == browserSource.Browser)
				{
					GetMainItemList(browserSource);
				}
				if (signalProvider == browserDestination.Browser)
				{
					GetMainItemList(browserDestination);
				}
				
				// update connections and filtered signals
				FilterMainItems();
				FilterConnections();
				
				// update signal tree view because of changed signals
				this.OnItemsChanged();
			}
			
			// The saved selection is restored only by the event of the provider it came from;
			// signalProvider is null if the sender is not an ISignalProvider.
			if (nextSelectedSignals.Count != 0 && nextSelectedSignals[0].SignalProviderSystemName == signalProvider.SystemName)
			{
				// select signals (if file is loaded and splits are recalculated)
				SelectSignals((signalProvider == browserSource.Browser), nextSelectedSignals, nextSelectedSignals[0]);
				
				// reset again
				nextSelectedSignals = new List<ConnectableSignal>(0);
			}
			if (selectedItems.Count != 0 && selectedItems[0].SignalProviderSystemName == signalProvider.SystemName)
			{
				// select signals (if file is loaded and splits are recalculated)
				SelectSignals(false, selectedItems, selectedItems[0]);
				
				// reset again
				selectedItems = new List<ConnectableSignal>(0);
			}
		}
		
		private void signalConnectionService_ConnectionsLoaded(object sender, EventArgs e)
		{
			this.OnItemsChanged();
		}

		/// <summary>
		/// Method in interface IConnectionControl. Drag connection to other side and connect signals.
		/// </summary>
		/// <param name="draggedSignals">Signals that should be connected.</param>
		/// <param name="firstTargetSignal">First signal on target side (expanded group signal if necessary).</param>
		/// <param name="isSourceToDestination">True, if connections is from source to destination tool, False if connection is from destination to source tool.</param>
		/// <param name="connect">True, if signals should be really connected, False if connections should only be checked.</param>
		/// <returns>True, if connect succeeded.</returns>
		public bool DragSignalsToConnect(IList<ConnectableSignal> draggedSignals, ConnectableSignal firstTargetSignal, bool isSourceToDestination, bool connect)
		{
			if (draggedSignals == null)
			{
				throw new ArgumentNullException("draggedSignals");
			}
			if (firstTargetSignal == null)
			{
				throw new ArgumentNullException("firstTargetSignal");
			}
			
			// One list is the dragged signals; the other is filled with target signals taken from
			// the visible list of the other side.
			IList<ConnectableSignal> signalsSource = null;
			IList<ConnectableSignal> signalsDestination = null;
			
			if (isSourceToDestination)
			{
				signalsSource = draggedSignals;
			}
			else
			{
				signalsDestination = draggedSignals;
			}
			
			IList<ConnectableSignal> targetSignals = new List<ConnectableSignal>();
			targetSignals.Add(firstTargetSignal);
			
			// For n dragged signals, n consecutive visible targets are needed from
			// firstTargetSignal on; for example, 3 dragged signals need the target and the next 2.
			if (draggedSignals.Count > 1)
			{
				// get all target signals
				ConnectableSignal lastTargetSignal = firstTargetSignal;
				// GetNextSignal returning the same signal means the end of the list, and returning
				// the first target means a wrap; either way there are too few targets and the drag
				// fails.
				for (int i = 1; i < draggedSignals.Count; i ++)
				{
					ConnectableSignal nextTargetSignal;
					if (isSourceToDestination)
					{
						// search next signal in visible signals in the destination (right) list
						nextTargetSignal = signalViewControlRight.GetNextSignal(lastTargetSignal);
					}
					else
					{
						// search next signal in visible signals in the source (left) list
						nextTargetSignal = signalViewControlLeft.GetNextSignal(lastTargetSignal);
					}
					// the same signal => not available or end of list
					if (nextTargetSignal == lastTargetSignal)
					{
						// nothing to do
						return false;
					}
					// the first target signal => wrap - cycle of list 
					if (nextTargetSignal == firstTargetSignal)
					{
						// nothing to do
						return false;
					}
					
					targetSignals.Add(nextTargetSignal);
					lastTargetSignal = nextTargetSignal;				
				}
			}

			if (isSourceToDestination)
			{
				signalsDestination = targetSignals;
			}
			else
			{
				signalsSource = targetSignals;
			}
			
			// try split
			// there is no combine possible and there is a split between the types
			if (signalsSource.Count == 1 && signalsDestination.Count == 1 && signalsSource[0].DataType != signalsDestination[0].DataType && CanSplit(signalsSource, signalsDestination, isSourceToDestination))
			{
				// show window to ask user for target signal
				if (connect)
				{
					ConnectableSignal destinationSignal = isSourceToDestination ? signalsDestination[0] : signalsSource[0];
					IecType dataType = isSourceToDestination ? signalsSource[0].DataType : signalsDestination[0].DataType;
					
					bool skipUpdate = true;
					bool checkDoubleConnections = false;
					string connectTo = string.Empty;
					DialogResult result = DialogResult.None;
					// The form returns the display name of the chosen part; it is matched against
					// the split results below.
					using (SplitAndConnectForm form = new SplitAndConnectForm(signalConnectionService, destinationSignal, dataType))
					{
						result = form.ShowDialog();
						connectTo = form.ConnectTo;
					}
					
					if (result == DialogResult.OK)
					{
						skipUpdate = false;
						
						// do the connection
						IList<ConnectableSignal> splittedSourceSignals = Split(destinationSignal, dataType, !isSourceToDestination);
						
						if (isSourceToDestination && filterOptionDestination.IsFilterActive)
						{
							checkDoubleConnections = true;
						}
						
						if (!isSourceToDestination && filterOptionSource.IsFilterActive)
						{
							checkDoubleConnections = true;
						}
						
						IList<ConnectableSignal> sourceSignals = new List<ConnectableSignal>();
						IList<ConnectableSignal> destinationSignals = new List<ConnectableSignal>();
						
						if (isSourceToDestination)
						{
							sourceSignals.Add(signalsSource[0]);
						}
						else
						{
							destinationSignals.Add(signalsDestination[0]);
						}
						
						foreach (ConnectableSignal splittedSignal in splittedSourceSignals)
						{
							if (splittedSignal.DisplayName == connectTo)
							{
								if (isSourceToDestination)
								{
									destinationSignals.Add(splittedSignal);
								}
								else
								{
									sourceSignals.Add(splittedSignal);
								}
								
								break;
							}
						}

						StringCollection errorMessages = new StringCollection();
						bool result1 = signalConnectionService.ConnectSignals(sourceSignals, destinationSignals, errorMessages);
						// On failure the temporary split is undone by disconnecting the same
						// lists.
						if (!result1)
						{
							// connection fails, remove temporary split
							signalConnectionService.DisconnectSignals(sourceSignals, destinationSignals);
						}
						
						// updating the control
						if (result1)
						{
							// After a success the new pair is updated in the filtered lists
							// directly instead of rebuilding them, unless a filter on the target
							// side forces a full refilter below.
							if (filteredItemsSource.Contains(sourceSignals[0]) && IsItemFilteredForConnections(sourceSignals[0]))
							{
								filteredItemsSource.Remove(sourceSignals[0]);
							}
							
							if (filteredItemsDestination.Contains(destinationSignals[0]) && IsItemFilteredForConnections(destinationSignals[0]))
							{
								filteredItemsDestination.Remove(destinationSignals[0]);
							}

							if (!IsItemFiltered(sourceSignals[0], true) && !IsItemFiltered(destinationSignals[0], false))
							{
								ConnectedItem connectedItem = new ConnectedItem();
								connectedItem.ItemSource = sourceSignals[0];
								connectedItem.ItemDestination = destinationSignals[0];
								filteredConnections.Add(connectedItem);
							}
						}
						
						if (checkDoubleConnections)
						{
							FilterMainItems();
							FilterConnections();
						}
						
						// skipUpdate is always false at this point, so OnItemsChanged is the path
						// taken.
						if (skipUpdate)
						{
							this.OnItemsUpdate();
						}
						else
						{
							this.OnItemsChanged();
						}
						
						if (result1)
						{
							// select signal (from the split result)
							if (isSourceToDestination)
							{
								IList<ConnectableSignal> newActualSelection = new List<ConnectableSignal>();
								newActualSelection.Add(destinationSignals[0]);
								
								signalViewControlRight.SelectSignals(newActualSelection, newActualSelection[0]);
							}
							else
							{
								IList<ConnectableSignal> newActualSelection = new List<ConnectableSignal>();
								newActualSelection.Add(sourceSignals[0]);
								
								signalViewControlLeft.SelectSignals(newActualSelection, newActualSelection[0]);
							}
						}
						
						return result1;
					}
					return false;
				}
				else
				{
					// The check-only path splits temporarily and tests only the first part, with
					// no dialog.
					ConnectableSignal destinationSignal = isSourceToDestination ? signalsDestination[0] : signalsSource[0];
					IecType dataType = isSourceToDestination ? signalsSource[0].DataType : signalsDestination[0].DataType;
					
					IList<ConnectableSignal> splittedSourceSignals = new List<ConnectableSignal>(signalConnectionService.SplitSignalTemporarily(destinationSignal, dataType));

					IList<ConnectableSignal> sourceSignals = new List<ConnectableSignal>();
					IList<ConnectableSignal> destinationSignals = new List<ConnectableSignal>();
						
					if (isSourceToDestination)
					{
						sourceSignals.Add(signalsSource[0]);
						destinationSignals.Add(splittedSourceSignals[0]);
					}
					else
					{
						sourceSignals.Add(splittedSourceSignals[0]);
						destinationSignals.Add(signalsDestination[0]);
					}

					StringCollection errorMessages = new StringCollection();
					return signalConnectionService.CanConnectSignals(sourceSignals, destinationSignals, errorMessages);
				}
			}
			
			// try connection between sources and destinations
			if (signalConnectMediatorService.CanCombine(signalsSource, signalsDestination))
			{
				// is it connection done for multiple signals
				if (connect)
				{
					bool updated = false;
					bool result = Connect(signalsSource, signalsDestination, out updated);
					if (result)
					{
						if (isSourceToDestination)
						{
							IList<ConnectableSignal> newSelectedItems = new List<ConnectableSignal>();
							newSelectedItems.Add(signalsDestination[0]);
							signalViewControlRight.SelectSignals(newSelectedItems, newSelectedItems[0]);
						}
						else
						{
							IList<ConnectableSignal> newSelectedItems = new List<ConnectableSignal>();
							newSelectedItems.Add(signalsSource[0]);
							signalViewControlLeft.SelectSignals(newSelectedItems, newSelectedItems[0]);
						}
						
						// update if filter is active
						if (updated)
						{
							this.OnItemsUpdate();
						}
						else
						{
							this.OnItemsChanged();
						}
					}
					return result;
				}
				// not "really" connecting => only checking connection
				return true;
			}

			// try group connection with source or destination expanded by group
			if (draggedSignals.Count == 1 && draggedSignals[0].DataType != firstTargetSignal.DataType)
			{
				// expand group signals if possible
				// get count of signals at expanding groups
				int count = signalConnectionService.GetSplitCount(draggedSignals[0].DataType, firstTargetSignal.DataType);
				// For a count of 1 or less, targetSignals stays as built above and the combine is
				// retried with it.
				if (count > 1)
				{
					// get all target signals
					targetSignals = new List<ConnectableSignal>();
					targetSignals.Add(firstTargetSignal);
					ConnectableSignal lastTargetSignal = firstTargetSignal;
					for (int i = 1; i < count; i ++)
					{
						ConnectableSignal nextTargetSignal;
						if (isSourceToDestination)
						{
							// search next signal in visible signals in the destination (right) list
							nextTargetSignal = signalViewControlRight.GetNextSignal(lastTargetSignal);
						}
						else
						{
							// search next signal in visible signals in the source (left) list
							nextTargetSignal = signalViewControlLeft.GetNextSignal(lastTargetSignal);
						}
						// the same signal => not available or end of list
						if (nextTargetSignal == lastTargetSignal)
						{
							// nothing to do
							return false;
						}
						// the first target signal => wrap - cycle of list 
						if (nextTargetSignal == firstTargetSignal)
						{
							// nothing to do
							return false;
						}
						
						targetSignals.Add(nextTargetSignal);
						lastTargetSignal = nextTargetSignal;				
					}
				}

				if (isSourceToDestination)
				{
					signalsDestination = targetSignals;
				}
				else
				{
					signalsSource = targetSignals;
				}

				if (signalConnectMediatorService.CanCombine(signalsSource, signalsDestination))
				{
					// is it connection done for multiple signals
					if (connect)
					{
						bool updated = false;
						bool result = Connect(signalsSource, signalsDestination, out updated);
						if (result)
						{
							// update if filter is active
							if (updated)
							{
								this.OnItemsUpdate();
							}
							else
							{
								this.OnItemsChanged();
							}
							
							// restore selection with the new connection to the group signal
							if (isSourceToDestination)
							{
								foreach (ConnectableSignal destinationListItem in filteredItemsDestination)
								{
									// The new group entry is found by the first target's name with
									// "#G" appended, after the refresh has rebuilt the filtered
									// lists.
									if (destinationListItem.DisplayName == signalsDestination[0].DisplayName + "#G")
									{
										IList<ConnectableSignal> newActualSelection = new List<ConnectableSignal>();
										newActualSelection.Add(destinationListItem);
										
										signalViewControlRight.SelectSignals(newActualSelection, newActualSelection[0]);
									}
								}
							}
							else
							{
								foreach (ConnectableSignal sourceListItem in filteredItemsSource)
								{
									if (sourceListItem.DisplayName == signalsSource[0].DisplayName + "#G")
									{
										IList<ConnectableSignal> newActualSelection = new List<ConnectableSignal>();
										newActualSelection.Add(sourceListItem);
										
										signalViewControlLeft.SelectSignals(newActualSelection, newActualSelection[0]);
									}
								}
							}
						}
						return result;
					}
					// not "really" connecting => only checking connection
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Method returns the default column used as sorting column in signal control.
		/// </summary>
		/// <param name="sender">sender control which sorting column should returned</param>
		/// <returns>default column</returns>
		public string GetDefaultColumn(object sender)
		{
			ListProvider browser = null;
			
			// get the main signl browser 
			if (sender == signalViewControlLeft)
			{
				browser = browserSource;
			}
			else if (sender == signalViewControlRight)
			{
				browser = browserDestination;
			}
			else if (sender == signalDetailedConnectionsControl)
			{
				browser = browserSource;
			}
			
			if (browser == null)
			{
				throw new ArgumentException("The control passed is unknown.", "sender");
			}
			
			// return the column for the signal browser object
			if (sender == signalDetailedConnectionsControl)
			{
				return "1#Name";
			}
			else
			{
				return "Name";
			}
		}
		/// <summary>
		/// Method returns the result of comparison of first and second signal.
		/// </summary>
		/// <param name="columnName">column name</param>
		/// <param name="sender">control, which will compare</param>
		/// <param name="signal1">first signal for comparison</param>
		/// <param name="signal2">second signal for comparison</param>
		/// <returns>negative value if first signal is less than second signal</returns>
		public int Compare(string columnName, object sender, ConnectableSignal signal1, ConnectableSignal signal2)
		{
			if (columnName == null)
			{
				throw new ArgumentNullException("columnName");
			}
			if (sender == null)
			{
				throw new ArgumentNullException("sender");
			}
			if (signal1 == null)
			{
				throw new ArgumentNullException("signal1");
			}
			if (signal2 == null)
			{
				throw new ArgumentNullException("signal2");
			}
			
			ListProvider browser = null;
			
			// get the main signl browser 
			if (sender == signalViewControlLeft)
			{
				browser = browserSource;
			}
			else if (sender == signalViewControlRight)
			{
				browser = browserDestination;
			}
			else if (sender == signalDetailedConnectionsControl)
			{
				// if connection is seleced then the browser depens on the end of column name
				if (columnName.StartsWith("1#", StringComparison.OrdinalIgnoreCase))
				{
					browser = browserSource;
				}
				else
				{
					browser = browserDestination;
				}
			}
			
			if (browser == null)
			{
				throw new ArgumentException("The control passed is unknown.", "sender");
			}

			// remove the additional information from main signal browser 
			if (sender == signalDetailedConnectionsControl)
			{
				// remove first two chars
				columnName = columnName.Substring(2);
			}
			
			// compare the items
			if (columnName == "Name")
			{
				// Logical comparison, so numbers within names sort by value, for example "Sig2"
				// before "Sig10".
				return StringLogicalComparer.Compare(signal1.DisplayName, signal2.DisplayName);
			}
			else if (columnName == "Datatype")
			{
				string name1 = signal1.DataType.ToString();
				string name2 = signal2.DataType.ToString();
				// Provider type text replaces the IEC type name, but not for combining or imported
				// groups, which have no single original signal.
				if ((browser.Browser is ISignalProviderTypeText) && (signal1.SignalKind != SignalKind.CombiningGroup && signal1.SignalKind != SignalKind.ImportedGroup))
				{
					string signalTypeText = (browser.Browser as ISignalProviderTypeText).GetCustomTypeText(signal1.OriginalSignal);
					if (!string.IsNullOrEmpty(signalTypeText))
					{
						name1 = signalTypeText;
					}
				}
				if ((browser.Browser is ISignalProviderTypeText) && (signal2.SignalKind != SignalKind.CombiningGroup && signal2.SignalKind != SignalKind.ImportedGroup))
				{
					string signalTypeText = (browser.Browser as ISignalProviderTypeText).GetCustomTypeText(signal2.OriginalSignal);
					if (!string.IsNullOrEmpty(signalTypeText))
					{
						name2 = signalTypeText;
					}
				}
				
				return string.Compare(name1, name2, StringComparison.CurrentCulture);
			}
			else if (columnName == "IOType")
			{
				// None is treated as Internal, so unassigned signals sort together with internal
				// ones.
				IOType iotype1 = signal1.IOType;
				if (iotype1 == IOType.None)
				{
					iotype1 = IOType.Internal;
				}
				
				IOType iotype2 = signal2.IOType;
				if (iotype2 == IOType.None)
				{
					iotype2 = IOType.Internal;
				}
				
				if (iotype1 == iotype2)
				{
					return 0;
				}
				
				if (iotype1 == IOType.Input)
				{
					return -1;
				}
				if (iotype1 == IOType.Output)
				{
					if (iotype2 == IOType.Input)
					{
						// An Output sorts after Input and before everything else, so ascending
						// order is Input, Output, then any other kind, with None counted as
						// Internal.
						return 1;
					}
					return -1;
				}
				
				return 1;
			}
			else
			{
				// A combining group compares by its first original signal.
				IIOSignal originalSignal1 = (signal1.SignalKind == SignalKind.CombiningGroup) ? signal1.OriginalSignals[0] : signal1.OriginalSignal;
				IIOSignal originalSignal2 = (signal2.SignalKind == SignalKind.CombiningGroup) ? signal2.OriginalSignals[0] : signal2.OriginalSignal;
				
				// custom columns
				return browser.Browser.CompareCustomColumn(columnName, originalSignal1, originalSignal2);
			}
		}
		
	}
}
