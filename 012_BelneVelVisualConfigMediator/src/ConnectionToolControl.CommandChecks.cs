/*
 * Decides which signal commands the connection tool offers, and carries out the create, edit and
 * delete signal commands for the left (source) and right (destination) signal views. The Can*
 * checks read each view's selection, the filtered item and connection lists and the signal
 * providers behind the two browsers; UpdateToolbuttonState turns their results into enabled states
 * for the toolbar buttons. The edit and delete checks cache their last selection and result per
 * side, so repeated refreshes skip the provider queries. The commands call the side's signal
 * provider and log any error strings it returns. Splitter and resize handlers keep all split panes
 * at one shared width fraction.
 */
using Syritia.Components;
using Syritia.SignalConnection;
using Syritia.SignalConnection.Controls;
using Syritia.SignalConnection.UIImpl;
using Syritia.UIFramework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Forms;

namespace BelneVel.VisualConfig.Mediator
{
	public partial class ConnectionToolControl : UserControl, IConnectionControl, ISignalViewControlService
	{
		/// <summary>
		/// Searching needs exactly one selected signal on the chosen side. At least one filtered
		/// list for that side must be non-empty while its filter state includes ShowConnected. On
		/// the source side those are the non-connected source items or the filtered connections; on
		/// the destination side, the destination items or the filtered connections. The selected
		/// signal must also be connected in the service's connection set.
		/// </summary>
		private bool CanSearchSignal(bool isSource)
		{
			IList<ConnectableSignal> selectedItems = (isSource ? signalViewControlLeft.SelectedItems : signalViewControlRight.SelectedItems);
			if (selectedItems.Count != 1)
			{
				return false;
			}
			if (isSource)
			{
				if ((filteredItemsSource.Count <= 0 || (FilterNonConnectedState() & FilterState.ShowConnected) != FilterState.ShowConnected) && (filteredConnections.Count <= 0 || (FilterConnectedState() & FilterState.ShowConnected) != FilterState.ShowConnected))
				{
					return false;
				}
			}
			else if (filteredItemsDestination.Count <= 0 || (FilterNonConnectedState() & FilterState.ShowConnected) != FilterState.ShowConnected)
			{
				int count = filteredConnections.Count;
				FilterState filterState = FilterConnectedState() & FilterState.ShowConnected;
				if (count <= 0 || filterState != FilterState.ShowConnected)
				{
					return false;
				}
			}
			if (!signalConnectionService.Connections.IsSignalConnected(selectedItems[0]))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Searches only filteredConnections, in both directions, so the order of the two arguments
		/// does not matter. A connection that the current filter hides yields false.
		/// </summary>
		private bool IsConnected(ConnectableSignal source, ConnectableSignal destination)
		{
			foreach (ConnectedItem filteredConnection in this.filteredConnections)
			{
				if (filteredConnection.ItemSource == source && filteredConnection.ItemDestination == destination)
				{
					return true;
				}
				if (filteredConnection.ItemSource == destination && filteredConnection.ItemDestination == source)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A double click on the detailed connections list selects the two ends of its first
		/// selected connection in the side views. A double click on the left view starts a source
		/// search; any other sender starts a destination search. A click that is not a left click
		/// opens a context menu.
		/// </summary>
		private void signalViewControl_ConnectionControlClick(object sender, ConnectionControlClick2EventArgs e)
		{
			if (e.DoubleClick)
			{
				if (sender == signalDetailedConnectionsControl)
				{
					if (signalDetailedConnectionsControl.SelectedItems.Count == 0)
					{
						return;
					}
					ConnectedItem connectedItem = signalDetailedConnectionsControl.SelectedItems[0];
					// Each end is selected only if the filtered list for its side contains it, so
					// an end that the filter hides leaves that view's selection unchanged.
					if (filteredItemsSource.Contains(connectedItem.ItemSource))
					{
						IList<ConnectableSignal> sourceSelection = new List<ConnectableSignal>();
						sourceSelection.Add(connectedItem.ItemSource);
						signalViewControlLeft.SelectSignals(sourceSelection, null);
					}
					if (filteredItemsDestination.Contains(connectedItem.ItemDestination))
					{
						IList<ConnectableSignal> destinationSelection = new List<ConnectableSignal>();
						destinationSelection.Add(connectedItem.ItemDestination);
						signalViewControlRight.SelectSignals(destinationSelection, null);
					}
				}
				else if (sender == signalViewControlLeft)
				{
					searchSignalSource_Click(null, null);
				}
				else
				{
					searchSignalDestination_Click(null, null);
				}
				return;
			}
			if (!e.Left)
			{
				// Only the two signal views update sourceSplitAndGroup; a click on the connections
				// list keeps the side recorded by the last signal-view click.
				if (sender == signalViewControlLeft || sender == signalViewControlRight)
				{
					sourceSplitAndGroup = (sender == signalViewControlLeft);
				}
				// Without the menu manager service nothing is shown. The clicked control is
				// focused first, and the menu is chosen by name: one for the connections list and
				// one for either signal view.
				ISyritiaContextMenuManager2 syritiaContextMenuManager = (ISyritiaContextMenuManager2)base.Site.GetService(typeof(ISyritiaContextMenuManager2));
				if (syritiaContextMenuManager != null)
				{
					Control control = sender as Control;
					if (control != null)
					{
						control.Focus();
					}
					ISyritiaContextMenu2 syritiaContextMenu;
					if (sender == signalDetailedConnectionsControl)
					{
						syritiaContextMenu = syritiaContextMenuManager.GetContextMenu("ConnectionControlConnections");
					}
					else
					{
						syritiaContextMenu = syritiaContextMenuManager.GetContextMenu("ConnectionControlSignals");
					}
					// The mouse position is in screen coordinates and is converted to this
					// control's client coordinates, because the menu is shown relative to this.
					syritiaContextMenu.Show(this, PointToClient(Control.MousePosition).X, PointToClient(Control.MousePosition).Y);
				}
			}
		}

		/// <summary>
		/// Probes the IecType values 0 through 20 inclusive (21 casts) and keeps each one the
		/// service says this signal can be split into. The list is empty when none qualify.
		/// </summary>
		private List<IecType> CanSplitTo(ConnectableSignal signal)
		{
			List<IecType> splitTypes = new List<IecType>(0);
			for (int i = 0; i <= 20; i++)
			{
				if (signalConnectionService.CanSplitSignal(signal, (IecType)i))
				{
					splitTypes.Add((IecType)i);
				}
			}
			return splitTypes;
		}

		/// <summary>
		/// A type qualifies when splitting it into the first signal's data type gives exactly as
		/// many parts as there are selected signals, and the service accepts grouping them into it.
		/// For example, with 8 selected signals, only types whose split count is 8 are offered.
		/// Other signals' types are left to CanGroupSignals, and an empty selection gives an empty
		/// list.
		/// </summary>
		private List<IecType> CanGroupTo(IList<ConnectableSignal> signals)
		{
			List<IecType> groupTypes = new List<IecType>(0);
			if (signals.Count > 0)
			{
				IecType dataType = signals[0].DataType;
				for (int i = 0; i <= 20; i++)
				{
					if (signalConnectionService.GetSplitCount((IecType)i, dataType) == signals.Count && signalConnectionService.CanGroupSignals(signals, (IecType)i))
					{
						groupTypes.Add((IecType)i);
					}
				}
			}
			return groupTypes;
		}

		/// <summary>
		/// Returns false for an empty list and true only when every element matches the first
		/// element's DataType. The first element is compared with itself, which always matches.
		/// </summary>
		private static bool IsSameDataType(IList<ConnectableSignal> signalList)
		{
			if (signalList.Count > 0)
			{
				IecType dataType = signalList[0].DataType;
				using (IEnumerator<ConnectableSignal> enumerator = signalList.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						if (dataType != enumerator.Current.DataType)
						{
							return false;
						}
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Same rule as IsSameDataType, applied to IIOSignal lists; the bool parameter is not read.
		/// </summary>
		private static bool IsSameIOSignalDataType(IList<IIOSignal> signalList, bool dummy)
		{
			if (signalList.Count > 0)
			{
				IecType dataType = signalList[0].DataType;
				using (IEnumerator<IIOSignal> enumerator = signalList.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						if (dataType != enumerator.Current.DataType)
						{
							return false;
						}
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Applies only to a one-to-one selection. When connecting source to destination, asks
		/// whether the destination can be split into the source's type; otherwise asks whether the
		/// source can be split into the destination's type. Any other selection size returns false.
		/// </summary>
		private bool CanSplit(IList<ConnectableSignal> source, IList<ConnectableSignal> destination, bool isSourceToDestination)
		{
			if (source.Count == 1 && destination.Count == 1)
			{
				ConnectableSignal sourceSignal = source[0];
				ConnectableSignal destinationSignal = destination[0];
				if (isSourceToDestination)
				{
					return signalConnectionService.CanSplitSignal(destinationSignal, sourceSignal.DataType);
				}
				return signalConnectionService.CanSplitSignal(sourceSignal, destinationSignal.DataType);
			}
			return false;
		}

		/// <summary>
		/// Walks both lists from their heads in step and returns only the pairs that need grouping.
		/// Heads with equal data types are consumed one each and produce no pair. Otherwise it
		/// first tries to group several sources into the destination's type, then several
		/// destinations into the source's type. The loop ends when either list is empty.
		/// </summary>
		private IList<SignalPair> GetGroupedSignalPairs(IList<ConnectableSignal> source, IList<ConnectableSignal> destination)
		{
			IList<SignalPair> signalPairs = new List<SignalPair>();
			// The copies are consumed from the front, so the caller's lists are left unchanged.
			IList<ConnectableSignal> remainingSources = new List<ConnectableSignal>(source);
			IList<ConnectableSignal> remainingDestinations = new List<ConnectableSignal>(destination);
			while ((remainingSources.Count != 0 || remainingDestinations.Count != 0) && remainingSources.Count != 0 && remainingDestinations.Count != 0)
			{
				if (remainingSources[0].DataType == remainingDestinations[0].DataType)
				{
					remainingSources.RemoveAt(0);
					remainingDestinations.RemoveAt(0);
					continue;
				}
				// This is the number of source-type parts that make up the destination type.
				// Example: if the destination head's type splits into 4 parts of the source head's
				// type and 6 sources remain, the first 4 become one grouped pair and 2 sources
				// remain.
				int splitCount = signalConnectionService.GetSplitCount(remainingDestinations[0].DataType, remainingSources[0].DataType);
				if (splitCount > 0 && remainingSources.Count >= splitCount)
				{
					IList<ConnectableSignal> sourceGroup = new List<ConnectableSignal>();
					for (int i = 0; i < splitCount; i++)
					{
						sourceGroup.Add(remainingSources[i]);
					}
					if (signalConnectionService.CanGroupSignals(sourceGroup, remainingDestinations[0].DataType))
					{
						SignalPair signalPair = new SignalPair();
						// The "#G" suffix marks the grouped end, and both data types are set to
						// the destination type because the group acts as one signal of that type.
						signalPair.DisplayNameSource = remainingSources[0].DisplayName + "#G";
						signalPair.DataTypeSource = remainingDestinations[0].DataType;
						signalPair.DisplayNameDestination = remainingDestinations[0].DisplayName;
						signalPair.DataTypeDestination = remainingDestinations[0].DataType;
						signalPairs.Add(signalPair);
					}
					// The parts and the destination are consumed even when CanGroupSignals
					// refused, so a rejected group yields no pair but the walk goes on.
					for (int j = 0; j < splitCount; j++)
					{
						remainingSources.RemoveAt(0);
					}
					remainingDestinations.RemoveAt(0);
					continue;
				}
				splitCount = signalConnectionService.GetSplitCount(remainingSources[0].DataType, remainingDestinations[0].DataType);
				// When neither direction yields a usable split count, the heads cannot be paired
				// and the loop stops, so the remaining signals produce no pair.
				if (splitCount <= 0 || remainingDestinations.Count < splitCount)
				{
					break;
				}
				IList<ConnectableSignal> destinationGroup = new List<ConnectableSignal>();
				for (int k = 0; k < splitCount; k++)
				{
					destinationGroup.Add(remainingDestinations[k]);
				}
				// Mirror of the source-group case: splitCount destinations are grouped into the
				// source head's type, the destination name gets the "#G" suffix, and one source is
				// consumed.
				if (signalConnectionService.CanGroupSignals(destinationGroup, remainingSources[0].DataType))
				{
					SignalPair destinationGroupPair = new SignalPair();
					destinationGroupPair.DisplayNameSource = remainingSources[0].DisplayName;
					destinationGroupPair.DataTypeSource = remainingSources[0].DataType;
					destinationGroupPair.DisplayNameDestination = remainingDestinations[0].DisplayName + "#G";
					destinationGroupPair.DataTypeDestination = remainingSources[0].DataType;
					signalPairs.Add(destinationGroupPair);
				}
				for (int l = 0; l < splitCount; l++)
				{
					remainingDestinations.RemoveAt(0);
				}
				remainingSources.RemoveAt(0);
			}
			return signalPairs;
		}

		/// <summary>
		/// Checks creating signals in the given side's browser; the template signals come from the
		/// opposite view (the right view when isSource is true). The browser must support creation,
		/// and a tree item must be selected that accepts new signals.
		/// </summary>
		private bool CanCreateSignal(bool isSource)
		{
			if ((isSource && !browserSource.Browser.CanCreateSignals) || (!isSource && !browserDestination.Browser.CanCreateSignals))
			{
				return false;
			}
			if ((isSource && (selectedTreeItemSource == null || !browserSource.Browser.CanCreateTreeItemSignals(selectedTreeItemSource))) || ((!isSource && (selectedTreeItemDestination == null || !browserDestination.Browser.CanCreateTreeItemSignals(selectedTreeItemDestination)))))
			{
				return false;
			}
			IList<ConnectableSignal> templateSignals = ((!isSource) ? signalViewControlLeft.SelectedItems : signalViewControlRight.SelectedItems);
			// An empty template selection is allowed only when the opposite browser's SystemName
			// equals the one fixed adapter name tested here.
			if (templateSignals.Count <= 0 && ((isSource && browserDestination.Browser.SystemName != "KrcIoAdapter") || (!isSource && browserSource.Browser.SystemName != "KrcIoAdapter")))
			{
				return false;
			}
			// All templates must share the first template's data type and IO type, since they are
			// passed together as one batch to CreateSignals.
			if (templateSignals.Count > 0)
			{
				ConnectableSignal connectableSignal = templateSignals[0];
				IecType dataType = connectableSignal.DataType;
				IOType ioType = connectableSignal.IOType;
				using (IEnumerator<ConnectableSignal> enumerator = templateSignals.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						ConnectableSignal current = enumerator.Current;
						if (dataType != current.DataType || ioType != current.IOType)
						{
							return false;
						}
					}
				}
			}
			if ((isSource && selectedTreeItemSource == null) || (!isSource && selectedTreeItemDestination == null))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Builds the template list from the opposite view's selection and creates matching signals
		/// under the selected tree item of the target side. Any created signals are converted to
		/// connectable signals and queued to the mediator channel, with code 0 for the source side
		/// and 1 for the destination side.
		/// </summary>
		private void CreateSignals(bool isSource)
		{
			IList<IIOSignal> originalSignals = new List<IIOSignal>(0);
			foreach (ConnectableSignal selectedItem in (isSource ? signalViewControlRight.SelectedItems : signalViewControlLeft.SelectedItems))
			{
				if (selectedItem.SignalKind == SignalKind.Physical)
				{
					originalSignals.Add(selectedItem.OriginalSignal);
				}
				else if (selectedItem.SignalKind == SignalKind.Logical)
				{
					// Logical signals are added once per original signal, so several logical
					// entries backed by the same original signal give one template. Physical
					// signals are added without that check, and a group adds all of its original
					// signals.
					if (!originalSignals.Contains(selectedItem.OriginalSignal))
					{
						originalSignals.Add(selectedItem.OriginalSignal);
					}
				}
				else if (selectedItem.SignalKind == SignalKind.Group)
				{
					foreach (IIOSignal originalSignal in selectedItem.OriginalSignals)
					{
						originalSignals.Add(originalSignal);
					}
				}
			}
			StringCollection stringCollection = new StringCollection();
			ReadOnlyCollection<IIOSignal> readOnlyCollection = new ReadOnlyCollection<IIOSignal>(originalSignals);
			IList<IIOSignal> createdSignals = (isSource ? browserSource.Browser.CreateSignals(readOnlyCollection, selectedTreeItemSource, stringCollection) : browserDestination.Browser.CreateSignals(readOnlyCollection, selectedTreeItemDestination, stringCollection));
			// Errors are logged only when nothing was created. If some signals were created, any
			// collected error strings are not logged.
			if (createdSignals.Count == 0 && stringCollection.Count != 0)
			{
				foreach (string item in stringCollection)
				{
					signalConnectionService.MessageLog.LocalizableMessage("CreateSignalsFailed@SignalConnectionCommonResources", null, null, new Uri("SyritiaMsgHelp://VisualConfig#0015"), MessageSeverity.Error, item);
				}
			}
			if (createdSignals.Count <= 0)
			{
				return;
			}
			IList<ConnectableSignal> connectableSignalsFromOriginalSignals = signalConnectionService.GetConnectableSignalsFromOriginalSignals(createdSignals);
			if (isSource)
			{
				messageQueueWorker.Add("SignalConnectionMediator", 0, connectableSignalsFromOriginalSignals);
			}
			else
			{
				messageQueueWorker.Add("SignalConnectionMediator", 1, connectableSignalsFromOriginalSignals);
			}
		}

		/// <summary>
		/// Needs at least one selected signal on the side, because it reads selectedSignals[0];
		/// CanEditSignal guards this for the toolbar. The provider edits the original signals and
		/// reports problems through stringCollection.
		/// </summary>
		private void EditSignals(bool isSource)
		{
			IList<IIOSignal> originalSignals = new List<IIOSignal>(0);
			IList<ConnectableSignal> selectedSignals = (isSource ? signalViewControlLeft.SelectedItems : signalViewControlRight.SelectedItems);
			ConnectableSignal connectableSignal = selectedSignals[0];
			foreach (ConnectableSignal item in selectedSignals)
			{
				originalSignals.Add(item.OriginalSignal);
			}
			StringCollection stringCollection = new StringCollection();
			ReadOnlyCollection<IIOSignal> signals = new ReadOnlyCollection<IIOSignal>(originalSignals);
			ISignalProvider signalProvider = (isSource ? browserSource.Browser : browserDestination.Browser);
			IList<IIOSignal> editedSignals = signalProvider.EditSignals(signals, stringCollection);
			// A rename of a single connected signal would leave its connections pointing at the
			// old name. Each connection is removed, the end whose SignalSystemName matched the old
			// FullName is given the new name (otherwise the To end), and the connection is added
			// back.
			if (originalSignals.Count == 1 && editedSignals.Count == 1 && originalSignals[0].Name != editedSignals[0].Name && signalConnectionService.Connections.IsSignalConnected(connectableSignal))
			{
				IList<IConnection> connections = signalConnectionService.Connections.GetConnections(connectableSignal);
				for (int connectionIndex = connections.Count - 1; connectionIndex >= 0; connectionIndex--)
				{
					IConnection connection = connections[connectionIndex];
					signalConnectionService.Connections.RemoveConnection(connection);
					if (connection.From.SignalSystemName == originalSignals[0].FullName)
					{
						connection.From.DisplayName = editedSignals[0].Name;
						connection.From.SignalSystemName = editedSignals[0].FullName;
					}
					else
					{
						connection.To.DisplayName = editedSignals[0].Name;
						connection.To.SignalSystemName = editedSignals[0].FullName;
					}
					signalConnectionService.Connections.AddConnection(connection);
				}
			}
			if (editedSignals != null)
			{
				// The edited signals become the next selection. For the MP signal adapter named
				// here they are not applied and stay in nextSelectedSignals. Otherwise the first
				// one becomes the current item and the field is cleared.
				nextSelectedSignals = signalConnectionService.GetConnectableSignalsFromOriginalSignals(editedSignals);
				if (nextSelectedSignals.Count != 0 && !(signalProvider.SystemName == "Syritia.SignalConnection.Adapter.MP.MPSignalAdapter"))
				{
					if (isSource)
					{
						signalViewControlLeft.SelectSignals(nextSelectedSignals, nextSelectedSignals[0]);
					}
					else
					{
						signalViewControlRight.SelectSignals(nextSelectedSignals, nextSelectedSignals[0]);
					}
					nextSelectedSignals = new List<ConnectableSignal>(0);
				}
			}
			// Every collected error string is logged, whether or not the edit returned signals.
			if (stringCollection.Count != 0)
			{
				foreach (string error in stringCollection)
				{
					signalConnectionService.MessageLog.LocalizableMessage("EditSignalsFailed@SignalConnectionCommonResources", null, null, new Uri("SyritiaMsgHelp://VisualConfig#0016"), MessageSeverity.Error, error);
				}
			}
		}

		/// <summary>
		/// Needs a non-empty selection, because it indexes the last selected signal. Connections
		/// are removed before the provider deletes the signals, and each removed connection is
		/// logged.
		/// </summary>
		private void DeleteSignals(bool isSource)
		{
			IList<IIOSignal> originalSignals = new List<IIOSignal>(0);
			IList<ConnectableSignal> selectedSignals = (isSource ? signalViewControlLeft.SelectedItems : signalViewControlRight.SelectedItems);
			foreach (ConnectableSignal item in selectedSignals)
			{
				originalSignals.Add(item.OriginalSignal);
			}
			nextSelectedSignals = new List<ConnectableSignal>(0);
			// The follow-up selection is found before deletion, while the last selected signal is
			// still in the view. When GetNextSignal returns that same signal, there is no next one
			// and nothing is queued.
			ConnectableSignal nextSignal = (isSource ? signalViewControlLeft.GetNextSignal(selectedSignals[selectedSignals.Count - 1]) : signalViewControlRight.GetNextSignal(selectedSignals[selectedSignals.Count - 1]));
			if (nextSignal != selectedSignals[selectedSignals.Count - 1])
			{
				nextSelectedSignals.Add(nextSignal);
			}
			foreach (ConnectableSignal selectedSignal in selectedSignals)
			{
				IList<ConnectableSignal> fromSignals = new List<ConnectableSignal>();
				IList<ConnectableSignal> toSignals = new List<ConnectableSignal>();
				foreach (IConnection connection in signalConnectionService.Connections.GetConnections(selectedSignal))
				{
					ConnectableSignal fromSignal = signalConnectionService.GetConnectableSignal(connection.From.SignalSystemName, connection.From.SignalProviderSystemName);
					ConnectableSignal toSignal = signalConnectionService.GetConnectableSignal(connection.To.SignalSystemName, connection.To.SignalProviderSystemName);
					fromSignals.Add(fromSignal);
					toSignals.Add(toSignal);
					ISignalProvider fromProvider = signalConnectionService.GetSignalProvider(connection.From.SignalProviderSystemName);
					ISignalProvider toProvider = signalConnectionService.GetSignalProvider(connection.To.SignalProviderSystemName);
					// Each removed connection is logged with the display names of both ends. Each
					// provider is named by its display name, or by its system name when the
					// service finds no provider.
					signalConnectionService.MessageLog.LocalizableMessage("ConnectionRemoved@SignalConnectionResources", null, null, new Uri("SyritiaMsgHelp://SignalConnection#0012"), MessageSeverity.Error, fromSignal.DisplayName, toSignal.DisplayName, (fromProvider == null) ? connection.From.SignalProviderSystemName : fromProvider.DisplayName, (toProvider == null) ? connection.To.SignalProviderSystemName : toProvider.DisplayName);
				}
				// DisconnectSignals is called once per selected signal, with the matching from/to
				// lists built above, and only when that signal had connections.
				if (fromSignals.Count > 0)
				{
					signalConnectionService.DisconnectSignals(fromSignals, toSignals);
				}
			}
			StringCollection stringCollection = new StringCollection();
			ReadOnlyCollection<IIOSignal> signals = new ReadOnlyCollection<IIOSignal>(originalSignals);
			ISignalProvider signalProvider = (isSource ? browserSource.Browser : browserDestination.Browser);
			bool signalsDeleted = signalProvider.DeleteSignals(signals, stringCollection);
			// Errors are logged only when the provider reports failure; an empty error list with a
			// failed delete logs nothing.
			if (!signalsDeleted && stringCollection.Count != 0)
			{
				foreach (string error in stringCollection)
				{
					signalConnectionService.MessageLog.LocalizableMessage("DeleteSignalsFailed@SignalConnectionCommonResources", null, null, new Uri("SyritiaMsgHelp://VisualConfig#0016"), MessageSeverity.Error, error);
				}
			}
			// After a successful delete the precomputed next signal is selected, except for the MP
			// signal adapter, where it stays in nextSelectedSignals.
			if (signalsDeleted && nextSelectedSignals.Count != 0 && !(signalProvider.SystemName == "Syritia.SignalConnection.Adapter.MP.MPSignalAdapter"))
			{
				SelectSignals(isSource, nextSelectedSignals);
				nextSelectedSignals = new List<ConnectableSignal>(0);
			}
		}

		/// <summary>
		/// Results are cached per side. If the current selection has the same count and the same
		/// display names in the same order as the cached one, the cached result is returned without
		/// asking the provider. Otherwise the selection is stored and the result is recomputed and
		/// cached on every return path.
		/// </summary>
		private bool CanEditSignal(bool isSource)
		{
			IList<ConnectableSignal> selectedSignals = (isSource ? signalViewControlLeft.SelectedItems : signalViewControlRight.SelectedItems);
			if (selectedSignals.Count <= 0)
			{
				return false;
			}
			if (isSource)
			{
				if (selectedSignals.Count == cacheSelectedItemsSourceCanEdit.Count)
				{
					bool selectionUnchanged = true;
					for (int i = 0; i < selectedSignals.Count; i++)
					{
						if (selectedSignals[i].DisplayName != cacheSelectedItemsSourceCanEdit[i].DisplayName)
						{
							selectionUnchanged = false;
							break;
						}
					}
					if (selectionUnchanged)
					{
						return cacheResultSourceCanEdit;
					}
				}
				cacheSelectedItemsSourceCanEdit = selectedSignals;
			}
			else
			{
				if (selectedSignals.Count == cacheSelectedItemsDestinationCanEdit.Count)
				{
					bool selectionUnchanged = true;
					for (int j = 0; j < selectedSignals.Count; j++)
					{
						if (selectedSignals[j].DisplayName != cacheSelectedItemsDestinationCanEdit[j].DisplayName)
						{
							selectionUnchanged = false;
							break;
						}
					}
					if (selectionUnchanged)
					{
						return cacheResultDestinationCanEdit;
					}
				}
				cacheSelectedItemsDestinationCanEdit = selectedSignals;
			}
			// Any non-Physical signal in the selection makes the result false; only when all are
			// physical is the browser's CanEditSignals consulted.
			IList<IIOSignal> signals = new List<IIOSignal>(0);
			foreach (ConnectableSignal item in selectedSignals)
			{
				if (item.SignalKind == SignalKind.Physical)
				{
					signals.Add(item.OriginalSignal);
					continue;
				}
				if (isSource)
				{
					cacheResultSourceCanEdit = false;
				}
				else
				{
					cacheResultDestinationCanEdit = false;
				}
				return false;
			}
			if ((isSource && !browserSource.Browser.CanEditSignals(new ReadOnlyCollection<IIOSignal>(signals))) || (!isSource && !browserDestination.Browser.CanEditSignals(new ReadOnlyCollection<IIOSignal>(signals))))
			{
				if (isSource)
				{
					cacheResultSourceCanEdit = false;
				}
				else
				{
					cacheResultDestinationCanEdit = false;
				}
				return false;
			}
			if (isSource)
			{
				cacheResultSourceCanEdit = true;
			}
			else
			{
				cacheResultDestinationCanEdit = true;
			}
			return true;
		}

		/// <summary>
		/// Same caching scheme as CanEditSignal, with its own cache fields: the cache matches on
		/// count and ordered display names. A non-Physical signal gives false, and otherwise the
		/// browser's CanDeleteSignals decides.
		/// </summary>
		private bool CanDeleteSignal(bool isSource)
		{
			IList<ConnectableSignal> selectedSignals = (isSource ? signalViewControlLeft.SelectedItems : signalViewControlRight.SelectedItems);
			if (selectedSignals.Count <= 0)
			{
				return false;
			}
			if (isSource)
			{
				if (selectedSignals.Count == cacheSelectedItemsSourceCanDelete.Count)
				{
					bool selectionUnchanged = true;
					for (int i = 0; i < selectedSignals.Count; i++)
					{
						if (selectedSignals[i].DisplayName != cacheSelectedItemsSourceCanDelete[i].DisplayName)
						{
							selectionUnchanged = false;
							break;
						}
					}
					if (selectionUnchanged)
					{
						return cacheResultSourceCanDelete;
					}
				}
				cacheSelectedItemsSourceCanDelete = selectedSignals;
			}
			else
			{
				if (selectedSignals.Count == cacheSelectedItemsDestinationCanDelete.Count)
				{
					bool selectionUnchanged = true;
					for (int j = 0; j < selectedSignals.Count; j++)
					{
						if (selectedSignals[j].DisplayName != cacheSelectedItemsDestinationCanDelete[j].DisplayName)
						{
							selectionUnchanged = false;
							break;
						}
					}
					if (selectionUnchanged)
					{
						return cacheResultDestinationCanDelete;
					}
				}
				cacheSelectedItemsDestinationCanDelete = selectedSignals;
			}
			IList<IIOSignal> deletableSignals = new List<IIOSignal>(0);
			foreach (ConnectableSignal item in selectedSignals)
			{
				if (item.SignalKind == SignalKind.Physical)
				{
					deletableSignals.Add(item.OriginalSignal);
					continue;
				}
				if (isSource)
				{
					cacheResultSourceCanDelete = false;
				}
				else
				{
					cacheResultDestinationCanDelete = false;
				}
				return false;
			}
			if ((isSource && !browserSource.Browser.CanDeleteSignals(new ReadOnlyCollection<IIOSignal>(deletableSignals))) || (!isSource && !browserDestination.Browser.CanDeleteSignals(new ReadOnlyCollection<IIOSignal>(deletableSignals))))
			{
				if (isSource)
				{
					cacheResultSourceCanDelete = false;
				}
				else
				{
					cacheResultDestinationCanDelete = false;
				}
				return false;
			}
			if (isSource)
			{
				cacheResultSourceCanDelete = true;
			}
			else
			{
				cacheResultDestinationCanDelete = true;
			}
			return true;
		}

		/// <summary>
		/// Runs the selection-changed handling again for both views, so anything derived from the
		/// current selection is re-evaluated after the rights change.
		/// </summary>
		private void authorizationService_RightsChanged(object sender, EventArgs e)
		{
			SelectedItemsChanged(signalViewControlLeft);
			SelectedItemsChanged(signalViewControlRight);
		}

		/// <summary>
		/// Public entry that selects signals in the left view when isSource is true and the right
		/// view otherwise, with no current signal.
		/// </summary>
		public void SelectSignals(bool isSource, IList<ConnectableSignal> signals)
		{
			SelectSignals(isSource, signals, null);
		}

		/// <summary>
		/// Throws ArgumentNullException when signals is null, before either view is touched.
		/// </summary>
		private void SelectSignals(bool isSource, IList<ConnectableSignal> signals, ConnectableSignal currentSignal)
		{
			if (signals == null)
			{
				throw new ArgumentNullException("signals");
			}
			if (isSource)
			{
				signalViewControlLeft.SelectSignals(signals, currentSignal);
			}
			else
			{
				signalViewControlRight.SelectSignals(signals, currentSignal);
			}
		}

		/// <summary>
		/// Moves all five splitters to the same fraction of the client width; for example, with a
		/// factor of 0.4 and a width of 1000, each gets 400. Setting SplitterDistance can raise
		/// SplitterMoved again, so inSplitterMoved turns those nested calls into no-ops.
		/// </summary>
		private void splitContainer_SplitterMoved(object sender, SplitterEventArgs e)
		{
			try
			{
				if (inSplitterMoved)
				{
					return;
				}
				inSplitterMoved = true;
				splitContainerTrees.SplitterDistance = (int)(splitterPositionFactor * base.ClientSize.Width);
				splitContainerSignals.SplitterDistance = (int)(splitterPositionFactor * base.ClientSize.Width);
				splitContainerToolBarBottom.SplitterDistance = (int)(splitterPositionFactor * base.ClientSize.Width);
				splitContainerToolBarTop.SplitterDistance = (int)(splitterPositionFactor * base.ClientSize.Width);
				signalDetailedConnectionsControl.SplitterDistance = (int)(splitterPositionFactor * base.ClientSize.Width);
				inSplitterMoved = false;
			}
			catch (InvalidOperationException)
			{
				// The flag is reset when a splitter rejects its distance; otherwise every later
				// splitter event would be ignored.
				inSplitterMoved = false;
			}
		}

		private void splitContainerTrees_SplitterMoving(object sender, SplitterCancelEventArgs e)
		{
			// Stores the drag position as a fraction of the client width. For example, SplitX 300
			// on a width of 1200 gives 0.25. The float cast prevents integer division, which would
			// give 0.
			splitterPositionFactor = (float)e.SplitX / base.ClientSize.Width;
		}

		/// <summary>
		/// Reapplies the stored fraction after a resize, with the same re-entry guard and reset as
		/// the splitter handler, so the panes keep their proportions.
		/// </summary>
		private void ConnectionViewControl_Resize(object sender, EventArgs e)
		{
			try
			{
				if (inSplitterMoved)
				{
					return;
				}
				inSplitterMoved = true;
				splitContainerTrees.SplitterDistance = (int)(splitterPositionFactor * base.ClientSize.Width);
				splitContainerSignals.SplitterDistance = (int)(splitterPositionFactor * base.ClientSize.Width);
				splitContainerToolBarBottom.SplitterDistance = (int)(splitterPositionFactor * base.ClientSize.Width);
				splitContainerToolBarTop.SplitterDistance = (int)(splitterPositionFactor * base.ClientSize.Width);
				signalDetailedConnectionsControl.SplitterDistance = (int)(splitterPositionFactor * base.ClientSize.Width);
				inSplitterMoved = false;
			}
			catch (InvalidOperationException)
			{
				inSplitterMoved = false;
			}
		}

		/// <summary>
		/// Recomputes the enabled state of the eight signal buttons, four commands for each side.
		/// The edit and delete checks return their cached results while the selection is unchanged.
		/// </summary>
		private void UpdateToolbuttonState()
		{
			searchSignalSource.Enabled = CanSearchSignal(isSource: true);
			searchSignalDestination.Enabled = CanSearchSignal(isSource: false);
			createSignalSource.Enabled = CanCreateSignal(isSource: true);
			createSignalDestination.Enabled = CanCreateSignal(isSource: false);
			editSignalSource.Enabled = CanEditSignal(isSource: true);
			editSignalDestination.Enabled = CanEditSignal(isSource: false);
			deleteSignalSource.Enabled = CanDeleteSignal(isSource: true);
			deleteSignalDestination.Enabled = CanDeleteSignal(isSource: false);
		}

		/// <summary>
		/// For each side, Input-only leaves just the input filter enabled and checked, and
		/// Output-only does the same for the output filter. Any other value enables and checks both
		/// filters.
		/// </summary>
		private void UpdateFilterButtons(IOType sourceFilter, IOType destinationFilter)
		{
			switch (sourceFilter)
			{
			case IOType.Input:
				filterInputSource.Checked = true;
				filterInputSource.Enabled = true;
				filterOutputSource.Checked = false;
				filterOutputSource.Enabled = false;
				break;
			case IOType.Output:
				filterInputSource.Enabled = false;
				filterInputSource.Checked = false;
				filterOutputSource.Enabled = true;
				filterOutputSource.Checked = true;
				break;
			default:
				filterInputSource.Enabled = true;
				filterInputSource.Checked = true;
				filterOutputSource.Enabled = true;
				filterOutputSource.Checked = true;
				break;
			}
			switch (destinationFilter)
			{
			case IOType.Input:
				filterInputDestination.Checked = true;
				filterInputDestination.Enabled = true;
				filterOutputDestination.Checked = false;
				filterOutputDestination.Enabled = false;
				break;
			case IOType.Output:
				filterInputDestination.Enabled = false;
				filterInputDestination.Checked = false;
				filterOutputDestination.Enabled = true;
				filterOutputDestination.Checked = true;
				break;
			default:
				filterInputDestination.Enabled = true;
				filterInputDestination.Checked = true;
				filterOutputDestination.Enabled = true;
				filterOutputDestination.Checked = true;
				break;
			}
		}
	}
}
