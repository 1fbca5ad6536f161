/*
 * Lets the user jump from a signal to the signal connected to it on the other side of the
 * connection tool, and handles the events and commands that keep the two tab controls, provider
 * trees and signal views in step. SearchSignal finds the far end of each connection of the given
 * signal and picks one counterpart, automatically or through a dialog. It then switches tabs, tree
 * items and filters so the counterpart becomes visible and selected. When the counterpart belongs
 * on the opposite side, it swaps sides and calls itself again. The tab-selection handlers share
 * the browser, filter and suppress flags with this search path, and ConnectSignals and
 * ConnectContinuouslySignals build connections from the current selections.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.SignalConnection;
using Syritia.SignalConnection.UI;
using Syritia.SignalConnection.Controls;
using Syritia.SignalConnection.UIImpl;
using Syritia.AIF;
using Syritia.SignalConnectionImpl;
using System.Linq;
using System.Drawing;
using BelneVel.VisualConfig.Mediator.Properties;
using System.Globalization;

namespace BelneVel.VisualConfig.Mediator
{
    public partial class ConnectionToolControl : UserControl, IConnectionControl, ISignalViewControlService
    {
        #region SigularSearch

        //Search Signal code starts here

        /// <summary>
        /// Navigates to the signal in other groupbox
        /// </summary>
        /// <param name="listProvider"></param>
        /// <param name="signal">Signal</param>
        /// <param name="signalPreSearched">Pre selected Signal from displayName</param>
        private void SearchSignal(ListProvider listProvider, ConnectableSignal signal, ConnectableSignal signalPreSearched)
        {
            // Only the signal is required; signalPreSearched may be null and then simply offers no
            // preselection for the multi-match case further down.
            if (signal == null)
            {
                throw new ArgumentNullException("signal");
            }

            // The list provider is compared by reference, so only the two browser instances owned
            // by this control are accepted; any other instance is rejected before the connection
            // service is queried.
            if (listProvider != this.browserSource && listProvider != this.browserDestination)
            {
                throw new ArgumentException("The list provider is unknown.", "listProvider");
            }

            // A signal with no connections has nothing to navigate to, so the method ends silently
            // without changing any view.
            IList<IConnection> connections = this.signalConnectionService.Connections.GetConnections(signal);
            if (connections.Count == 0)
            {
                return;
            }

            // search for site
            bool isSearchInDestination = listProvider == this.browserDestination;
            // Collects one resolved counterpart per connection; the capacity is only a starting
            // size and the list grows for signals with more connections.
            IList<ConnectableSignal> connectedSignals = new List<ConnectableSignal>(5);
            foreach (IConnection connection in connections)
            {
                // get signal in other list
                ConnectableSignal connectedSignal = null;
                // When called for the destination browser, each connection's far end is resolved
                // from whichever side of the connection is not the given signal: if To differs
                // from the signal, To is the counterpart, otherwise From is.
                if (isSearchInDestination)
                {
                    // The comparison uses only the signal system name, so the provider of the
                    // searched signal plays no part in deciding which end of the connection is the
                    // counterpart.
                    if (connection.To.SignalSystemName != signal.SystemName)
                    {
                        // search in browserDestination for connection.To
                        ISignalProvider signalProvider = this.signalConnectionService.GetSignalProvider(connection.To.SignalProviderSystemName);
                        // A connection that names a provider the service does not know is treated
                        // as corrupt data and aborts the whole search with an exception.
                        if (signalProvider == null)
                        {
                            throw new ConnectionValuesInvalidException(
                                string.Format(CultureInfo.InvariantCulture, "The provider {0} is unknown!", connection.To.SignalProviderSystemName));
                        }

                        // The counterpart is resolved in two stages: first as a live IO signal of
                        // the provider, which is wrapped in a new ConnectableSignal, and only if
                        // the provider returns none, through the service's own connectable signal
                        // lookup.
                        IIOSignal signalOfProvider = signalProvider.GetIOSignal(connection.To.SignalSystemName);
                        if (signalOfProvider == null)
                        {
                            connectedSignal = this.signalConnectionService.GetConnectableSignal(connection.To.SignalSystemName, connection.To.SignalProviderSystemName);
                        }
                        else
                        {
                            connectedSignal = new ConnectableSignal(signalOfProvider);
                        }

                        // Both lookups failing means the far end cannot be shown; what happens
                        // next depends on whether the connection is already flagged as erroneous.
                        if (connectedSignal == null)
                        {
                            // The user-facing text prefers the display path and falls back to the
                            // display name when the path is null or empty; the provider name falls
                            // back to its system name when the provider cannot be found.
                            string displayPath = string.IsNullOrEmpty(connection.To.DisplayPath) ? connection.To.DisplayName : connection.To.DisplayPath;
                            ISignalProvider signalProviderToConnect = this.signalConnectionService.GetSignalProvider(connection.To.SignalProviderSystemName);
                            string displayProviderName = signalProviderToConnect == null ? connection.To.SignalProviderSystemName : signalProviderToConnect.DisplayName;
                            // For a connection already flagged with Error, the unresolvable end is
                            // only logged as an error message with a help URI, and the loop
                            // continues, so this connection contributes no counterpart; an
                            // unflagged connection with an unresolvable end throws instead.
                            if (connection.Error)
                            {
                                this.signalConnectionService.MessageLog.LocalizableMessage("InvalidConnectionWarning@SignalConnectionCommonResources", null, null, new Uri("SyritiaMsgHelp://VisualConfig#0021"), MessageSeverity.Error, new object[] { displayPath, displayProviderName });
                            }
                            else
                            {
                                throw new ConnectionValuesInvalidException(
                                 string.Format(CultureInfo.InvariantCulture, "The connected signal {0} of provider {1} is unknown!", displayPath, displayProviderName));
                            }
                        }
                    }
                    else
                    {
                        // search in browserDestination for connection.From
                        ISignalProvider signalProviderFrom = this.signalConnectionService.GetSignalProvider(connection.From.SignalProviderSystemName);
                        // Mirror of the branch above for the case where the searched signal is the
                        // To end, so the From end is the counterpart; the same provider check,
                        // two-stage lookup and log-or-throw handling apply.
                        if (signalProviderFrom == null)
                        {
                            throw new ConnectionValuesInvalidException(
                                string.Format(CultureInfo.InvariantCulture, "The provider {0} is unknown!", connection.From.SignalProviderSystemName));
                        }

                        IIOSignal signalOfProviderFrom = signalProviderFrom.GetIOSignal(connection.From.SignalSystemName);
                        if (signalOfProviderFrom == null)
                        {
                            connectedSignal = this.signalConnectionService.GetConnectableSignal(connection.From.SignalSystemName, connection.From.SignalProviderSystemName);
                        }
                        else
                        {
                            connectedSignal = new ConnectableSignal(signalOfProviderFrom);
                        }

                        if (connectedSignal == null)
                        {
                            string displayPath = string.IsNullOrEmpty(connection.From.DisplayPath) ? connection.From.DisplayName : connection.From.DisplayPath;
                            ISignalProvider signalProviderFrom1 = this.signalConnectionService.GetSignalProvider(connection.From.SignalProviderSystemName);
                            string displayProviderFrom = signalProviderFrom1 == null ? connection.From.SignalProviderSystemName : signalProviderFrom1.DisplayName;
                            if (connection.Error)
                            {
                                this.signalConnectionService.MessageLog.LocalizableMessage("InvalidConnectionWarning@SignalConnectionCommonResources", null, null, new Uri("SyritiaMsgHelp://VisualConfig#0021"), MessageSeverity.Error, new object[] { displayPath, displayProviderFrom });
                            }

                            else
                            {
                                throw new ConnectionValuesInvalidException(
                                 string.Format(CultureInfo.InvariantCulture, "The connected signal {0} of provider {1} is unknown!", displayPath, displayProviderFrom));
                            }
                        }
                    }
                }
                else
                {
                    // For the source browser the test is reversed: if From differs from the
                    // signal, From is the counterpart, otherwise To is, with the same resolution
                    // and error handling as the destination branches.
                    if (connection.From.SignalSystemName != signal.SystemName)
                    {
                        // search in browserSource for connection.From
                        ISignalProvider signalProvider = this.signalConnectionService.GetSignalProvider(connection.From.SignalProviderSystemName);
                        if (signalProvider == null)
                        {
                            throw new ConnectionValuesInvalidException(
                                string.Format(CultureInfo.InvariantCulture, "The provider {0} is unknown!", connection.From.SignalProviderSystemName));
                        }

                        IIOSignal signalOfProvider = signalProvider.GetIOSignal(connection.From.SignalSystemName);
                        if (signalOfProvider == null)
                        {
                            connectedSignal = this.signalConnectionService.GetConnectableSignal(connection.From.SignalSystemName, connection.From.SignalProviderSystemName);
                        }
                        else
                        {
                            connectedSignal = new ConnectableSignal(signalOfProvider);
                        }

                        if (connectedSignal == null)
                        {
                            string displayPath = string.IsNullOrEmpty(connection.From.DisplayPath) ? connection.From.DisplayName : connection.From.DisplayPath;
                            ISignalProvider signalProviderFrom = this.signalConnectionService.GetSignalProvider(connection.From.SignalProviderSystemName);
                            string displayProviderName = signalProviderFrom == null ? connection.From.SignalProviderSystemName : signalProviderFrom.DisplayName;
                            if (connection.Error)
                            {
                                this.signalConnectionService.MessageLog.LocalizableMessage("InvalidConnectionWarning@SignalConnectionCommonResources", null, null, new Uri("SyritiaMsgHelp://VisualConfig#0021"), MessageSeverity.Error, new object[] { displayPath, displayProviderName });
                            }

                            else
                            {
                                throw new ConnectionValuesInvalidException(
                                 string.Format(CultureInfo.InvariantCulture, "The connected signal {0} of provider {1} is unknown!", displayPath, displayProviderName));
                            }
                        }
                    }
                    else
                    {
                        // search in browserSource for connection.To
                        ISignalProvider signalProviderTO = this.signalConnectionService.GetSignalProvider(connection.To.SignalProviderSystemName);
                        // Provider check for the To end when the searched signal is the From end
                        // on the source side; an unknown provider aborts the search here as well.
                        if (signalProviderTO == null)
                        {
                            throw new ConnectionValuesInvalidException(
                                string.Format(CultureInfo.InvariantCulture, "The provider {0} is unknown!", connection.To.SignalProviderSystemName));
                        }

                        IIOSignal signalOfProviderTO = signalProviderTO.GetIOSignal(connection.To.SignalSystemName);
                        if (signalOfProviderTO == null)
                        {
                            connectedSignal = this.signalConnectionService.GetConnectableSignal(connection.To.SignalSystemName, connection.To.SignalProviderSystemName);
                        }
                        else
                        {
                            connectedSignal = new ConnectableSignal(signalOfProviderTO);
                        }

                        if (connectedSignal == null)
                        {
                            string displayPath = string.IsNullOrEmpty(connection.To.DisplayPath) ? connection.To.DisplayName : connection.To.DisplayPath;
                            ISignalProvider signalProviderTo = this.signalConnectionService.GetSignalProvider(connection.To.SignalProviderSystemName);
                            string displayProviderTo = signalProviderTo == null ? connection.To.SignalProviderSystemName : signalProviderTo.DisplayName;
                            if (connection.Error)
                            {
                                this.signalConnectionService.MessageLog.LocalizableMessage("InvalidConnectionWarning@SignalConnectionCommonResources", null, null, new Uri("SyritiaMsgHelp://VisualConfig#0021"), MessageSeverity.Error, new object[] { displayPath, displayProviderTo });
                            }

                            else
                            {
                                throw new ConnectionValuesInvalidException(
                                 string.Format(CultureInfo.InvariantCulture, "The connected signal {0} of provider {1} is unknown!", displayPath, displayProviderTo));
                            }
                        }
                    }
                }

                // Only resolved counterparts are kept; connections skipped because they were
                // flagged as erroneous leave no entry, so the list can be shorter than the
                // connection list.
                if (connectedSignal != null)
                {
                    connectedSignals.Add(connectedSignal);
                }
            }

            ConnectableSignal selectedSignal = null;
            // If every connection was skipped as erroneous, there is nothing to select and the
            // views stay unchanged.
            if (connectedSignals.Count == 0)
            {
                return;
            }

            // A single counterpart is used directly, without the preselection check or the dialog.
            if (connectedSignals.Count == 1)
            {
                selectedSignal = connectedSignals[0];
            }

            else
            {
                // Several counterparts: the preselection is tried first, then the dialog;
                // foundConnection records whether the preselection matched.
                bool foundConnection = false;

                // Try selecting from pre selection
                if (signalPreSearched != null)
                {
                    foreach (ConnectableSignal item in connectedSignals)
                    {
                        // Matching is by display name only, so the first counterpart whose display
                        // name equals the preselected signal's wins, even when several share that
                        // name.
                        if (item.DisplayName == signalPreSearched.DisplayName)
                        {
                            selectedSignal = item;
                            foundConnection = true;
                            break;
                        }
                    }
                }

                // Needed when preselection not found or no preset was passed
                // Show search dialog
                if (!foundConnection)
                {
                    // The dialog lists every resolved counterpart and is disposed when the block
                    // ends; cancelling or closing it with anything but OK ends the search with no
                    // change.
                    using (SearchSignalForm searchSignalForm = new SearchSignalForm(connectedSignals, this.Site))
                    {
                        // The dialog title is extended with the searched signal's display name, so
                        // the user can see which signal's counterparts are listed.
                        searchSignalForm.Text += " " + signal.DisplayName;
                        if (searchSignalForm.ShowDialog() != DialogResult.OK)
                        {
                            return;
                        }

                        selectedSignal = searchSignalForm.SelectedSignal;
                        // The chosen counterpart is kept as the preselection so that, if the
                        // search restarts from the other side below, the recursive call finds it
                        // by display name and does not show the dialog a second time.
                        signalPreSearched = selectedSignal;
                    }
                }
            }

            // 
            // validation for correct search					  
            // type miss-match [input and output]
            // ---------------------------------
            bool showConfirmDialog = false;
            // The provider of the chosen counterpart decides which tab page must be shown; later
            // steps assume this lookup finds a provider.
            ISignalProvider selectedProvider = this.signalConnectionService.GetSignalProvider(selectedSignal.SignalProviderSystemName);

            // Since && binds tighter than ||, this reads as two cases: searching from the
            // destination while the source tab control has no page for the counterpart's provider,
            // or searching from the source while the destination tab control has no page for it.
            // Either means the counterpart cannot be shown on the expected side. The string
            // indexer looks pages up by key and yields null when none matches.
            if (isSearchInDestination && tabControlAdapterSource.TabPages[selectedProvider.DisplayName] == null
                || !isSearchInDestination && tabControlAdapterDestination.TabPages[selectedProvider.DisplayName] == null)
            {
                showConfirmDialog = true;
            }

            // Input for input or Output for Output
            // black hole search exceptional case
            if (!isSearchInDestination && (selectedSignal.IOType == IOType.Input || signal.IOType == IOType.Output) ||
                isSearchInDestination && (selectedSignal.IOType == IOType.Output || signal.IOType == IOType.Input))
            {
                // The IO-type mismatch alone does not ask for confirmation; it is only treated as
                // a wrong-side case when both the searched signal and the counterpart come from
                // the provider whose system name is exactly the literal KrcIoAdapter.
                if (signal.SignalProviderSystemName == "KrcIoAdapter" && selectedSignal.SignalProviderSystemName == "KrcIoAdapter")
                {
                    showConfirmDialog = true;
                }
            }
            // ---------------------------------

            if (showConfirmDialog)
            {
                // Answering anything but Yes ends the search; Yes swaps the sides so the searched
                // signal moves to the other tab control and the search starts again from there.
                if (MessageBox.Show(Resources.ConfirmSignalWrongSide, Resources.CaptionSearchSignal, MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    return;
                }

                // Searching from the destination: the searched signal's provider is shown on the
                // source tabs and the counterpart's provider on the destination tabs. The signal
                // is then selected in the source tree and list, and SearchSignal runs again for
                // the source browser, carrying the preselection so the same counterpart is picked
                // without the dialog.
                if (isSearchInDestination)
                {
                    ISignalProvider signalProviderForSignal = this.signalConnectionService.GetSignalProvider(signal.SignalProviderSystemName);
                    // Both tab pages are looked up by provider display name, the same key used in
                    // the check above.
                    this.tabControlAdapterSource.SelectedTab = this.tabControlAdapterSource.TabPages[signalProviderForSignal.DisplayName];
                    this.tabControlAdapterDestination.SelectedTab = this.tabControlAdapterDestination.TabPages[selectedProvider.DisplayName];

                    ITreeItem treeItem;
                    // A concatenated signal has no single original signal, so the first of its
                    // original signals stands in for it when the tree item is located.
                    if (signal.SignalKind == SignalKind.ConcatenatedSignal)
                    {
                        treeItem = signalProviderForSignal.GetTreeItem(signal.OriginalSignals[0]);
                    }
                    else
                    {
                        treeItem = signalProviderForSignal.GetTreeItem(signal.OriginalSignal);
                    }

                    // select signal in SignalProvider TreeControl
                    ((SignalTreeControl)this.tabControlAdapterSource.SelectedTab.Controls[0]).SelectedTreeItem = treeItem;

                    // The type filters depend on both browsers, which the two tab switches above
                    // may have changed, so they are recomputed before the signal is selected in
                    // the filtered list.
                    SetTreeSignalTypeFilter();

                    // select signal in View
                    SelectFilteredSignal(signal, isSearchInDestination);

                    // Preselect from pre selection or show search Window
                    SearchSignal(this.browserSource, signal, signalPreSearched);

                    // The recursive call has done all remaining navigation, so nothing below may
                    // run for this call.
                    return;
                }

                // Mirror of the swap above for a search started from the source: the counterpart's
                // provider goes to the source tabs, the searched signal's provider to the
                // destination tabs, and the search restarts from the destination browser.
                ISignalProvider signalSourceProvider = this.signalConnectionService.GetSignalProvider(signal.SignalProviderSystemName);
                this.tabControlAdapterSource.SelectedTab = this.tabControlAdapterSource.TabPages[selectedProvider.DisplayName];
                this.tabControlAdapterDestination.SelectedTab = this.tabControlAdapterDestination.TabPages[signalSourceProvider.DisplayName];
                ITreeItem treeItemInDestination;
                if (signal.SignalKind == SignalKind.ConcatenatedSignal)
                {
                    // Again the first original signal represents a concatenated signal when its
                    // tree item is looked up.
                    treeItemInDestination = signalSourceProvider.GetTreeItem(signal.OriginalSignals[0]);
                }
                else
                {
                    treeItemInDestination = signalSourceProvider.GetTreeItem(signal.OriginalSignal);
                }

                // select signal in SignalProvider TreeControl
                ((SignalTreeControl)this.tabControlAdapterDestination.SelectedTab.Controls[0]).SelectedTreeItem = treeItemInDestination;

                SetTreeSignalTypeFilter();

                // select signal in View
                SelectFilteredSignal(signal, isSearchInDestination);

                // Preselect from pre selection or show search Window
                SearchSignal(this.browserDestination, signal, signalPreSearched);

                // As in the other branch, the recursive call completes the navigation and this
                // call stops here.
                return;
            }

            // On the normal path, the tab page of the counterpart's provider is only switched to
            // when that provider is not already the browser on that side.
            if (isSearchInDestination && selectedProvider != this.browserSource.Browser)
            {
                // The flag makes tabControlAdapterSource_Selected skip rebuilding the destination
                // tab pages, so the destination side chosen by the user stays as it is while the
                // source tab changes; it is cleared straight after the assignment.
                this.suppressChangeDefaultPage = true;
                this.tabControlAdapterSource.SelectedTab = this.tabControlAdapterSource.TabPages[selectedProvider.DisplayName];
                this.suppressChangeDefaultPage = false;
            }
            else if (!isSearchInDestination && selectedProvider != this.browserDestination.Browser)
            {
                // Same guard for a switch on the destination tab control; only the source handler
                // reads this flag.
                this.suppressChangeDefaultPage = true;
                this.tabControlAdapterDestination.SelectedTab = this.tabControlAdapterDestination.TabPages[selectedProvider.DisplayName];
                this.suppressChangeDefaultPage = false;
            }

            // Filters are updated after any tab switch so both trees match the current pair of
            // browsers before the counterpart is located.
            SetTreeSignalTypeFilter();

            bool isConnected = false;
            // The counterpart is looked for by system name in the unfiltered main list of the side
            // where it will be shown: the source list when searching from the destination,
            // otherwise the destination list.
            if (isSearchInDestination)
            {
                foreach (ConnectableSignal item in this.mainItemsSource)
                {
                    if (item.SystemName == selectedSignal.SystemName)
                    {
                        isConnected = true;
                        break;
                    }
                }
            }
            else
            {
                foreach (ConnectableSignal item in this.mainItemsDestination)
                {
                    if (item.SystemName == selectedSignal.SystemName)
                    {
                        isConnected = true;
                        break;
                    }
                }
            }
            ITreeItem selectedSignalTreeItem;
            // Only when the counterpart is missing from that main list is its tree item selected
            // in the provider tree of that side; when it is already present, the tree selection
            // stays unchanged.
            if (!isConnected)
            {
                // Concatenated counterparts are again located through their first original signal.
                if (selectedSignal.SignalKind == SignalKind.ConcatenatedSignal)
                {
                    selectedSignalTreeItem = selectedProvider.GetTreeItem(selectedSignal.OriginalSignals[0]);
                }
                else
                {
                    selectedSignalTreeItem = selectedProvider.GetTreeItem(selectedSignal.OriginalSignal);
                }

                // A counterpart that exists in the connection data but has no tree item in its
                // provider is treated as invalid and aborts the search with an exception.
                if (selectedSignalTreeItem == null)
                {
                    throw new ConnectionValuesInvalidException(string.Format(CultureInfo.InvariantCulture, "The SignalProvider can not find the signal {0} in a tree item!", selectedSignal.DisplayName));
                }

                // select signal in SignalProvider TreeControl
                if (isSearchInDestination)
                {
                    ((SignalTreeControl)this.tabControlAdapterSource.SelectedTab.Controls[0]).SelectedTreeItem = selectedSignalTreeItem;
                }
                else
                {
                    ((SignalTreeControl)this.tabControlAdapterDestination.SelectedTab.Controls[0]).SelectedTreeItem = selectedSignalTreeItem;
                }
            }

            // select filtered signal
            ConnectableSignal added = SelectFilteredSignal(selectedSignal, isSearchInDestination);
            // Null means that even after the filters on that side were reset, the counterpart is
            // not in the filtered connections or filtered items, so the pair cannot be selected in
            // the lists.
            if (added == null)
            {
                // Try searching the display name
                TryPreselectSelectedSignalFromDisplayName(isSearchInDestination, selectedSignal);

                // The connection to the selected counterpart is offered for removal.
                IConnection connection = connections.FirstOrDefault(c =>
                    (c.To.SignalSystemName == selectedSignal.SystemName && c.To.SignalProviderSystemName == selectedSignal.SignalProviderSystemName) ||
                    (c.From.SignalSystemName == selectedSignal.SystemName && c.From.SignalProviderSystemName == selectedSignal.SignalProviderSystemName));
                // The connection to remove is the first one whose To or From end matches the
                // counterpart by both system name and provider name; the user must confirm before
                // anything is removed.
                if (connection != null)
                {
                    if (MessageBox.Show(string.Format(Resources.ConfirmRemoveConnectionsForSignal, selectedSignal.DisplayName, signal.DisplayName), Resources.CaptionRemoveConnectionsForSignal, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        // Removal goes straight to the service's connection collection; no views
                        // are refreshed in this method afterwards.
                        this.signalConnectionService.Connections.RemoveConnection(connection);
                    }
                }

                // Nothing further can be selected for a counterpart that is not in the lists, so
                // the method ends here.
                return;
            }

            // select new added connection
            IList<ConnectableSignal> newSelectedConnection = new List<ConnectableSignal>(1);
            // The counterpart was selected by SelectFilteredSignal above; now the searched signal
            // itself is selected on its own side so both ends of the connection are highlighted.
            newSelectedConnection.Add(signal);

            // select signal in view
            if (isSearchInDestination)
            {
                // Searching from the destination puts the searched signal in the right-hand view;
                // searching from the source puts it in the left-hand view.
                this.signalViewControlRight.SelectSignals(newSelectedConnection, null);
            }
            else
            {
                this.signalViewControlLeft.SelectSignals(newSelectedConnection, null);
            }

            // The matching connection row is found by the source and destination of each connected
            // item, with the counterpart and the searched signal placed by side: counterpart as
            // source when searching from the destination, as destination otherwise. The loop does
            // not stop at the first match, so every matching item is passed to the detailed view
            // in its own one-item list.
            foreach (ConnectedItem connectedItem in this.filteredConnections)
            {
                if (connectedItem.ItemSource == (isSearchInDestination ? added : signal) &&
                    connectedItem.ItemDestination == (isSearchInDestination ? signal : added))
                {
                    IList<ConnectedItem> newSelectedConnections = new List<ConnectedItem>();
                    newSelectedConnections.Add(connectedItem);
                    this.signalDetailedConnectionsControl.SelectSignals(newSelectedConnections, null);
                }
            }
        }

        /// <summary>
        /// Tries preselection from the Displayname if not found
        /// </summary>
        /// <param name="searchInSource">True, if search was done in Source ListView. False if searched in destination ListView</param>
        /// <param name="selectedSignal">The signal which is selected</param>
        private void TryPreselectSelectedSignalFromDisplayName(bool searchInSource, ConnectableSignal selectedSignal)
        {
            // Matching here is by display name, not system name, so a different signal with the
            // same display name can be selected; the first match in list order is used.
            ConnectableSignal foundSignal = null;
            if (searchInSource)
            {
                // When the flag is true the filtered source list is searched and the match is
                // shown in the left view; SearchSignal passes its isSearchInDestination value
                // here, so a search started from the destination looks on the source side.
                foreach (ConnectableSignal signal in this.filteredItemsSource)
                {
                    if (signal.DisplayName == selectedSignal.DisplayName)
                    {
                        foundSignal = signal;
                        break;
                    }
                }
            }
            else
            {
                foreach (ConnectableSignal signal in this.filteredItemsDestination)
                {
                    if (signal.DisplayName == selectedSignal.DisplayName)
                    {
                        foundSignal = signal;
                        break;
                    }
                }
            }

            // If no display name matches, the views are left untouched.
            if (foundSignal != null)
            {
                IList<ConnectableSignal> selection = new List<ConnectableSignal>(1);
                selection.Add(foundSignal);

                if (searchInSource)
                {
                    this.signalViewControlLeft.SelectSignals(selection, null);
                }
                else
                {
                    this.signalViewControlRight.SelectSignals(selection, null);
                }
            }

        }

        /// <summary>
        /// Selects a signal in filtered lists and returns the selected Signal. Sets corresponding filters if it is not visible.
        /// </summary>
        /// <param name="signal">The signal to select.</param>
        /// <param name="isSource">if set to <c>true</c> [is source].</param>
        /// <returns></returns>
        private ConnectableSignal SelectFilteredSignal(ConnectableSignal signal, bool isSource)
        {
            // The first lookup uses the lists as currently filtered; only a miss triggers the
            // filter reset below.
            ConnectableSignal selectedSignal = this.SearchForSignalInCurrentLists(signal, isSource);

            // if not found adapt filters
            if (selectedSignal == null)
            {
                // Remove visibility filter for signal
                if (isSource)
                {
                    // Resetting the filter options of that side and then reading IsFilterActive
                    // keeps the filter button image in step with whatever state the reset leaves.
                    this.filterOptionSource.Reset();
                    this.filterSignalSource.Image = this.filterOptionSource.IsFilterActive ?
                        Resources.FilterVariableSet.ToBitmap() : Resources.FilterVariable.ToBitmap();

                    // Both the input and output filter buttons are checked so neither IO direction
                    // hides the signal.
                    this.filterInputSource.Checked = true;
                    this.filterOutputSource.Checked = true;
                }
                else
                {
                    this.filterOptionDestination.Reset();
                    this.filterSignalDestination.Image = this.filterOptionDestination.IsFilterActive ?
                        Resources.FilterVariableSet.ToBitmap() : Resources.FilterVariable.ToBitmap();

                    this.filterInputDestination.Checked = true;
                    this.filterOutputDestination.Checked = true;
                }

                // The connected and non-connected filters are shared by both sides and are both
                // switched on, so connection state cannot hide the signal either.
                this.isFilterConnected = true;
                this.isFilterNonConnected = true;
                // The main items and connections are refiltered with the relaxed settings, and
                // ItemsChanged is raised so listeners refresh before the second lookup.
                this.FilterMainItems();
                this.FilterConnections();
                this.OnItemsChanged();

                // The second lookup runs on the refiltered lists; if the signal is still missing,
                // null tells the caller it cannot be selected.
                selectedSignal = this.SearchForSignalInCurrentLists(signal, isSource);

                // Only happens when the signal isn't found because of restrictions in the IO Mapping
                if (selectedSignal == null)
                {
                    return null;
                }
            }

            // The instance taken from the lists, not the argument, is selected and returned, so
            // callers can compare it with the items held in filteredConnections.
            IList<ConnectableSignal> newSelection = new List<ConnectableSignal>(1);
            newSelection.Add(selectedSignal);

            if (isSource)
            {
                this.signalViewControlLeft.SelectSignals(newSelection, null);
            }
            else
            {
                this.signalViewControlRight.SelectSignals(newSelection, null);
            }

            return selectedSignal;
        }

        /// <summary>
        /// Updates the signal type filter.
        /// </summary>
        private void SetTreeSignalTypeFilter()
        {
            // The type filters are computed from the current pair of browsers and applied to the
            // tree control on the selected tab of each side.
            SignalTreeControl sourceTree = (SignalTreeControl)this.tabControlAdapterSource.SelectedTab.Controls[0];
            IOType leftFilter = this.signalConnectionService.GetSignalTypeFilterLeft(this.browserSource.Browser, this.browserDestination.Browser);
            // A tree is only reset when its filter actually changes, which avoids rebuilding trees
            // whose filter is already correct.
            if (sourceTree.SignalTypeFilter != leftFilter)
            {
                sourceTree.SignalTypeFilter = leftFilter;
                sourceTree.ResetTree();
            }

            SignalTreeControl destTree = (SignalTreeControl)this.tabControlAdapterDestination.SelectedTab.Controls[0];
            // The right-hand filter depends on the same browser pair as the left-hand one.
            IOType rightFilter = this.signalConnectionService.GetSignalTypeFilterRight(this.browserSource.Browser, this.browserDestination.Browser);
            if (destTree.SignalTypeFilter != rightFilter)
            {
                destTree.SignalTypeFilter = rightFilter;
                destTree.ResetTree();
            }
        }

        /// <summary>
        /// Searches for signal in current filtered connections lists.
        /// </summary>
        /// <param name="selectedSignal">The signal to search for.</param>
        /// <param name="searchInSource">if set to <c>true</c> [search in source].</param>
        /// <returns></returns>
        private ConnectableSignal SearchForSignalInCurrentLists(ConnectableSignal selectedSignal, bool searchInSource)
        {
            // Filtered connections are searched before the filtered item lists, so a signal that
            // appears in a connection row is returned as the instance held by that row; matching
            // is by system name only.
            foreach (ConnectedItem item in this.filteredConnections)
            {
                if (searchInSource && item.ItemSource.SystemName == selectedSignal.SystemName)
                {
                    return item.ItemSource;
                }

                if (!searchInSource && item.ItemDestination.SystemName == selectedSignal.SystemName)
                {
                    return item.ItemDestination;
                }
            }

            // If no connection row matches, the filtered item list of the requested side is
            // searched in order and the first match by system name is returned.
            if (searchInSource)
            {
                foreach (ConnectableSignal signal in this.filteredItemsSource)
                {
                    if (signal.SystemName == selectedSignal.SystemName)
                    {
                        return signal;
                    }
                }
            }
            else
            {
                foreach (ConnectableSignal signal in this.filteredItemsDestination)
                {
                    if (signal.SystemName == selectedSignal.SystemName)
                    {
                        return signal;
                    }
                }
            }

            // Null means the signal is hidden by the current filters on that side or is absent
            // from its lists.
            return null;
        }
        #endregion

        #region INotifyViewModified
        /// <summary>
        /// Occurs when items are changed.
        /// </summary>
        public event EventHandler ItemsChanged;

        /// <summary>
        /// Called when [items changed].
        /// </summary>
        protected virtual void OnItemsChanged()
        {
            // The delegate is copied to a local first, so a handler that unsubscribes between the
            // null check and the call cannot cause a null invocation.
            var h = this.ItemsChanged;
            if (h != null)
            {
                h(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Occurs when items are updated.
        /// </summary>
        public event EventHandler ItemsUpdate;

        /// <summary>
        /// Called when [items update].
        /// </summary>
        protected virtual void OnItemsUpdate()
        {
            // Same copy-then-invoke pattern as OnItemsChanged; ConnectSignals and
            // ConnectContinuouslySignals raise this event instead of ItemsChanged when new items
            // were added.
            var h = this.ItemsUpdate;
            if (h != null)
            {
                h(this, EventArgs.Empty);
            }
        }

        #endregion

        #region private Methods
        /// <summary>
        /// Event handler for switched provider in a tab control of the connection tool
        /// </summary>
        /// <param name="sender">Sender of this event</param>
        /// <param name="e">Event data</param>
        private void tabControlAdapterSource_Selected(object sender, TabControlEventArgs e)
        {
            // get and set new selected provider
            this.browserSource.Browser = (ISignalProvider)e.TabPage.Tag;

            // get and set new selected tree item
            SignalTreeControl treeControl = (SignalTreeControl)e.TabPage.Controls[0];
            // The provider of the new source tab is read from the tab page's Tag, and the tree
            // item last selected in that page's tree becomes the current source tree item.
            this.selectedTreeItemSource = treeControl.SelectedTreeItem;

            // set not selected tree items inactive
            foreach (object item in this.tabControlAdapterSource.Controls)
            {
                ((SignalTreeControl)((TabPage)item).Controls[0]).ActiveSignalTree = false;
            }

            // set selected tree item active
            treeControl.ActiveSignalTree = true;

            // get not filtered list for selected provider
            this.GetMainItemList(this.browserSource);

            // Unless a search is switching tabs, a new source provider also changes which
            // destination providers are offered; during a search the destination tabs are left as
            // they are.
            if (!this.suppressChangeDefaultPage)
            {
                // get and set new available providers for right site 
                ISignalProvider selectedItem = null;
                // The service returns the providers that can be combined with the new source and,
                // through selectedItem, the one to preselect.
                IList<ISignalProvider> validProviders = this.signalConnectionService.GetSignalProviderCombinations(this.browserSource.Browser, out selectedItem);
                // A source provider with no possible destination providers is treated as invalid
                // configuration and throws.
                if (validProviders.Count == 0)
                {
                    // the selected signal provider has no other providers to connect to!
                    throw new ConnectionValuesInvalidException(string.Format(CultureInfo.InvariantCulture, "The SignalProvider {0} has no destination signal providers!", this.browserSource.Browser.DisplayName));
                }

                // Clearing the destination pages would raise destination selection events;
                // suspendTabPageSelected makes tabControlAdapterDestination_Selected return early
                // until the clearing is done.
                this.suspendTabPageSelected = true;
                this.tabControlAdapterDestination.Controls.Clear();
                this.suspendTabPageSelected = false;
                // Pages are re-added from the stored tabPagesDestination collection in its order,
                // keeping only those whose provider, compared by reference, is among the valid
                // providers.
                foreach (TabPage tabPageToAdd in this.tabPagesDestination)
                {
                    bool addThisTabPage = false;
                    foreach (ISignalProvider item in validProviders)
                    {
                        if (item == (ISignalProvider)tabPageToAdd.Tag)
                        {
                            addThisTabPage = true;
                            break;
                        }
                    }

                    // add tab page when allowed
                    if (addThisTabPage)
                    {
                        this.tabControlAdapterDestination.Controls.Add(tabPageToAdd);
                    }

                    // select tab page depending on preset from cmbDestination
                    if (addThisTabPage && (ISignalProvider)tabPageToAdd.Tag == selectedItem)
                    {
                        // The preset destination page is selected and the destination handler is
                        // called directly, so browserDestination is updated before the filters
                        // below are computed from both browsers.
                        this.tabControlAdapterDestination.SelectedTab = tabPageToAdd;
                        // The page index is taken from the destination tab control's current
                        // controls, which at this point hold only the pages added so far.
                        this.tabControlAdapterDestination_Selected(null, new TabControlEventArgs(this.tabControlAdapterDestination.SelectedTab, this.tabControlAdapterDestination.Controls.IndexOf(this.tabControlAdapterDestination.SelectedTab), TabControlAction.Selected));
                    }
                }
            }

            // Both filters are computed only after any destination update above, because each
            // depends on the current source and destination browsers.
            IOType leftFilter = this.signalConnectionService.GetSignalTypeFilterLeft(this.browserSource.Browser, this.browserDestination.Browser);

            // set signal type filter for current tree control
            treeControl.SignalTypeFilter = leftFilter;

            // reset tree control
            treeControl.ResetTree();

            // set signal type filter for filtered tree control
            SignalTreeControl destinationTreeControl = (SignalTreeControl)this.tabControlAdapterDestination.SelectedTab.Controls[0];
            // The destination tree uses the right-hand filter and is reset like the source tree,
            // even when its filter did not change.
            IOType rightFilter = this.signalConnectionService.GetSignalTypeFilterRight(this.browserSource.Browser, this.browserDestination.Browser);
            destinationTreeControl.SignalTypeFilter = rightFilter;

            // reset tree control
            destinationTreeControl.ResetTree();

            // filter main items
            this.FilterMainItems();

            // filter connections
            this.FilterConnections();

            // refresh view
            this.signalViewControlLeft.ChangeColumns();
            // Columns of all three views are rebuilt because the new provider pair can change
            // which columns apply.
            this.signalViewControlRight.ChangeColumns();
            this.signalDetailedConnectionsControl.ChangeColumns();

            // notify event
            this.OnItemsChanged();

            // Tool buttons and filter buttons are updated last, after the lists and events reflect
            // the new provider.
            this.UpdateToolbuttonState();

            // Update the filter buttons
            this.UpdateFilterButtons(leftFilter, rightFilter);
        }

        /// <summary>
        /// Event handler for switched provider in a tab control of the connection tool
        /// </summary>
        /// <param name="sender">Sender of this event</param>
        /// <param name="e">Event data</param>
        private void tabControlAdapterDestination_Selected(object sender, TabControlEventArgs e)
        {
            // get and set new selected provider
            if (e.TabPage == null || this.suspendTabPageSelected || e.Action == TabControlAction.Deselected || e.Action == TabControlAction.Deselecting)
            {
                // Ignored cases: no page, a suspended rebuild of the destination pages, and
                // deselect or deselecting actions, so only a real selection changes the
                // destination browser.
                return;
            }

            // The destination provider is read from the tab page's Tag, as on the source side.
            this.browserDestination.Browser = (ISignalProvider)e.TabPage.Tag;

            // get and set new selected tree item
            SignalTreeControl treeControl = (SignalTreeControl)e.TabPage.Controls[0];
            this.selectedTreeItemDestination = treeControl.SelectedTreeItem;

            // set not selected tree items inactive
            foreach (object item in this.tabControlAdapterDestination.Controls)
            {
                ((SignalTreeControl)((TabPage)item).Controls[0]).ActiveSignalTree = false;
            }

            // set selected tree item active
            treeControl.ActiveSignalTree = true;

            // set tree filter type
            IOType filterRight = this.signalConnectionService.GetSignalTypeFilterRight(this.browserSource.Browser, this.browserDestination.Browser);
            // Both filters are recomputed because each depends on the pair of browsers, and the
            // filter buttons are updated before the main item list is reloaded.
            IOType filterLeft = this.signalConnectionService.GetSignalTypeFilterLeft(this.browserSource.Browser, this.browserDestination.Browser);

            // Update the filter buttons visibility
            this.UpdateFilterButtons(filterLeft, filterRight);

            // get not filtered list for selected provider
            this.GetMainItemList(this.browserDestination);

            // The destination tree gets the right-hand filter and the source tree the left-hand
            // filter; both are reset because changing the destination can change either filter.
            treeControl.SignalTypeFilter = filterRight;
            treeControl.ResetTree();
            this.signalViewControlRight.ChangeColumns();

            // The source tab control must have a selected page here, since its tree control is
            // read from that page.
            SignalTreeControl sourceTreeControl = (SignalTreeControl)this.tabControlAdapterSource.SelectedTab.Controls[0];
            sourceTreeControl.SignalTypeFilter = filterLeft;
            sourceTreeControl.ResetTree();

            // filter main items
            this.FilterMainItems();

            // filter connections
            this.FilterConnections();

            // refresh view
            this.signalViewControlLeft.ChangeColumns();
            this.signalDetailedConnectionsControl.ChangeColumns();

            // notify event
            this.OnItemsChanged();

            // Finally the current source and destination providers are stored in the service as
            // the default pair.
            this.UpdateToolbuttonState();

            // set left and right Provider as default
            this.signalConnectionService.SetDefaultSignalProvider(this.browserSource.Browser, this.browserDestination.Browser);
        }
        #endregion

        #region IConnectionControl
        /// <summary>
        /// Gets or sets a value indicating whether [project open].
        /// </summary>
        /// <value><c>True</c> if [project open]; otherwise, <c>false</c>.</value>
        public bool ProjectOpen
        {
            get
            {
                // Plain accessor over the projectOpen field; nothing else happens when it is set.
                return this.projectOpen;
            }
            set
            {
                this.projectOpen = value;
            }
        }

        /// <summary>
        /// Gets the state of the connect signals command.
        /// </summary>
        /// <returns>The state of the command.</returns>
        public CommandStates ConnectSignalsState()
        {
            // The command state comes only from the toolConnectEnabled flag; no other check is
            // made here.
            if (this.toolConnectEnabled)
            {
                return CommandStates.Enabled;
            }

            return CommandStates.Disabled;
        }

        /// <summary>
        /// connect signals in combination between selected signals in both views (one for source one for destination)
        /// </summary>
        public void ConnectSignals()
        {
            // Connecting only happens while the left view is visible and the command is enabled,
            // so calling this otherwise does nothing.
            if (this.signalViewControlLeft.Visible)
            {
                if ((this.ConnectSignalsState() & CommandStates.Enabled) != 0)
                {
                    bool itemsAdded;
                    // Connect reports whether anything changed and, through itemsAdded, whether
                    // new items were added; the follow-up steps run only when it reports a change.
                    if (this.Connect(this.signalViewControlLeft.SelectedItems, this.signalViewControlRight.SelectedItems, out itemsAdded))
                    {
                        IList<ConnectableSignal> lastSourceItem = this.signalViewControlLeft.SelectedItems;
                        IList<ConnectableSignal> lastDestinationItem = this.signalViewControlRight.SelectedItems;
                        // After connecting, each side moves on to the signal after its last
                        // selected item, ready for the next connection.
                        ConnectableSignal nextSource = this.signalViewControlLeft.GetNextSignal(lastSourceItem[lastSourceItem.Count - 1]);
                        ConnectableSignal nextDestination = this.signalViewControlRight.GetNextSignal(lastDestinationItem[lastDestinationItem.Count - 1]);

                        // select source
                        IList<ConnectableSignal> newSelectedItems = new List<ConnectableSignal>(1);
                        newSelectedItems.Add(nextSource);
                        this.signalViewControlLeft.SelectSignals(newSelectedItems, null);

                        // select destination
                        newSelectedItems = new List<ConnectableSignal>(1);
                        newSelectedItems.Add(nextDestination);
                        this.signalViewControlRight.SelectSignals(newSelectedItems, null);

                        // itemsAdded chooses the event: ItemsUpdate when new items were added,
                        // ItemsChanged otherwise.
                        if (itemsAdded)
                        {
                            this.OnItemsUpdate();
                        }
                        else
                        {
                            this.OnItemsChanged();
                        }

                        lastSourceItem = this.signalViewControlLeft.SelectedItems;
                        lastDestinationItem = this.signalViewControlRight.SelectedItems;
                        // If the new pair of selections cannot be combined, the destination side
                        // is advanced until a combinable signal is found.
                        if (lastSourceItem.Count > 0 && lastDestinationItem.Count > 0)
                        {
                            if (!this.signalConnectMediatorService.CanCombine(lastSourceItem, lastDestinationItem))
                            {
                                ConnectableSignal destinationsSignal = lastDestinationItem[0];
                                // The loop moves forward one destination signal at a time,
                                // starting from the first selected one, and stops either at the
                                // first signal that can be combined with the source selection or
                                // when the next signal has the same display name as the current
                                // one.
                                while (true)
                                {
                                    ConnectableSignal newSugnal = this.signalViewControlRight.GetNextSignal(destinationsSignal);

                                    // Equal display names between a signal and the signal after it
                                    // end the search without changing the selection.
                                    if (newSugnal.DisplayName == destinationsSignal.DisplayName)
                                    {
                                        break;
                                    }

                                    newSelectedItems = new List<ConnectableSignal>(2);
                                    newSelectedItems.Add(newSugnal);

                                    if (this.signalConnectMediatorService.CanCombine(lastSourceItem, newSelectedItems))
                                    {
                                        this.signalViewControlRight.SelectSignals(newSelectedItems, null);
                                        break;
                                    }

                                    // The rejected candidate becomes the starting point for the
                                    // next step.
                                    destinationsSignal = newSugnal;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Connect signals automatically expect the current user selection.
        /// </summary>
        public void ConnectContinuouslySignals()
        {
            // Both lists are taken from the current selections and grown below, then passed to
            // Connect and reselected.
            IList<ConnectableSignal> sourceItems = this.signalViewControlLeft.SelectedItems;
            IList<ConnectableSignal> destItems = this.signalViewControlRight.SelectedItems;

            bool itemsAdded = false;
            bool changed = false;

            // sourceSplitAndGroup decides which side is extended: when true, the source selection
            // is extended to match the number of corresponding signals computed for the right
            // view; when false, the destination selection is extended.
            if (this.sourceSplitAndGroup)
            {
                // left has more signals than the right side. For getting connections
                // number of correspondings on the right side are needed
                int szRightSignals = this.GetNumberCorrespondingSignals(this.signalViewControlRight, this.signalViewControlLeft);
                // Starting from the first selected source signal, the loop appends the following
                // signals. For example, with source A selected and a count of 3, i takes 1 and 2,
                // adding B after A and C after B, so the source list ends as A, B, C.
                ConnectableSignal nextSource = sourceItems[0];
                for (int i = 1; i < szRightSignals; i++)
                {
                    nextSource = this.signalViewControlLeft.GetNextSignal(nextSource);
                    sourceItems.Add(nextSource);
                }

                // Connect runs with the extended source list and the unchanged destination list.
                changed = this.Connect(sourceItems, destItems, out itemsAdded);
            }

            // The flag is not changed above, so exactly one of the two blocks runs.
            if (!this.sourceSplitAndGroup)
            {
                // right has more signals than the left side. For getting connections
                // number of correspondings on the left side are needed
                int szLeftSignals = this.GetNumberCorrespondingSignals(this.signalViewControlLeft, this.signalViewControlRight);
                // Mirror of the source case: the destination selection is extended from its first
                // item until it holds the number of corresponding signals computed for the left
                // view.
                ConnectableSignal nextDestination = destItems[0];
                for (int i = 1; i < szLeftSignals; i++)
                {
                    nextDestination = this.signalViewControlRight.GetNextSignal(nextDestination);
                    destItems.Add(nextDestination);
                }

                changed = this.Connect(sourceItems, destItems, out itemsAdded);
            }

            // The views are only updated when Connect reports a change; the event depends on
            // whether new items were added.
            if (changed)
            {
                if (itemsAdded)
                {
                    this.OnItemsUpdate();
                }
                else
                {
                    this.OnItemsChanged();
                }

                // reselect last items
                this.signalViewControlLeft.SelectSignals(sourceItems, null);
                // The extended lists are reselected on both sides, so the user sees every signal
                // that took part in this connection step.
                this.signalViewControlRight.SelectSignals(destItems, null);
            }
        }
        #endregion
    }
}
