/*
 * Connects, disconnects and lists signals between a source browser and a destination browser, and
 * answers the column, text, image and item queries of the three signal views. Connect walks the
 * two selected lists pairwise: it links signals of equal data type directly, and it groups several
 * signals into one when the signal connection service reports a split count. Connect and
 * Disconnect keep four shared lists in step with the service: the main item lists, the filtered
 * item lists per side and the filtered connection list. FilterMainItems and FilterConnections
 * rebuild the filtered lists from the main lists when grouping or filtering has made them stale.
 * Column names sent to the connection view carry a "1#" or "2#" prefix, which GetImage and GetText
 * later read to choose the browser.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using Syritia.AIF;
using Syritia.Components;
using Syritia.SignalConnection;
using Syritia.SignalConnection.Controls;
using Syritia.SignalConnectionImpl;
using Syritia.Tool;

namespace BelneVel.VisualConfig.Mediator
{
    public partial class ConnectionToolControl : System.Windows.Forms.UserControl, Syritia.SignalConnection.Controls.IConnectionControl, Syritia.SignalConnection.Controls.ISignalViewControlService
    {
        /// <summary>
        /// Returns true when at least one ConnectSignals call succeeded. update starts true and is
        /// set to false whenever Connect changes the filtered or main item lists in place, which
        /// tells the caller those lists were already adjusted. The caller's lists are copied first
        /// and never modified; pairs are taken from the front of both copies until one copy runs
        /// out or no rule matches.
        /// </summary>
        private bool Connect(IList<ConnectableSignal> source, IList<ConnectableSignal> destination, out bool update)
        {
            update = true;
            // Grouped signal pairs need the user's consent. Any answer other than Yes cancels the
            // whole operation and returns false with update still true, before anything has been
            // connected.
            IList<SignalPair> signalPairs = GetGroupedSignalPairs(source, destination);
            if (signalPairs.Count > 0)
            {
                using (GroupInformationForm groupInformationForm = new GroupInformationForm())
                {
                    groupInformationForm.SignalPairs = signalPairs;
                    if (groupInformationForm.ShowDialog() != System.Windows.Forms.DialogResult.Yes)
                    {
                        return false;
                    }
                }
            }

            bool isForcedConnection = false;
            bool signalfilterActive = false;
            IList<ConnectableSignal> tempSource = new List<ConnectableSignal>(source);
            IList<ConnectableSignal> tempDestination = new List<ConnectableSignal>(destination);

            // Only continues while both copies still hold items. Each branch below consumes items
            // from the front and continues, and the final break leaves any remaining items
            // unconnected.
            while (!((tempSource.Count == 0 && tempDestination.Count == 0) || tempSource.Count == 0 || tempDestination.Count == 0))
            {
                // Equal data types are connected one to one. Both head items are removed
                // afterwards whether or not the service accepted the connection, so a failed pair
                // is only logged and never blocks the pairs after it.
                if (tempSource[0].DataType == tempDestination[0].DataType)
                {
                    IList<ConnectableSignal> sourceItems = new List<ConnectableSignal>();
                    IList<ConnectableSignal> destinationItems = new List<ConnectableSignal>();
                    sourceItems.Add(tempSource[0]);
                    destinationItems.Add(tempDestination[0]);

                    StringCollection errors = new StringCollection();
                    if (!this.signalConnectionService.ConnectSignals(sourceItems, destinationItems, errors))
                    {
                        foreach (string err in errors)
                        {
                            this.signalConnectionService.MessageLog.Message(err);
                        }

                    }
                    else
                    {
                        // A successful connection can hide an item from a view that shows only
                        // unconnected signals, so such items are dropped from the filtered lists
                        // here instead of refiltering everything.
                        if (this.IsItemFilteredForConnections(tempSource[0]))
                        {
                            update = false;
                            this.filteredItemsSource.Remove(tempSource[0]);
                        }
                        if (this.IsItemFilteredForConnections(tempDestination[0]))
                        {
                            update = false;
                            this.filteredItemsDestination.Remove(tempDestination[0]);
                        }
                        ConnectedItem con = new ConnectedItem();
                        con.ItemSource = tempSource[0];
                        con.ItemDestination = tempDestination[0];
                        this.filteredConnections.Add(con);
                        // Unlike the grouped branches below, the new connection is added to
                        // filteredConnections without checking IsItemFiltered.
                        isForcedConnection = true;
                    }

                    tempSource.RemoveAt(0);
                    tempDestination.RemoveAt(0);

                    continue;
                }

                // Checks whether the destination type can take several source signals at once.
                // Example: with a split count of 8 and 10 source items left, sources 0 through 7
                // are grouped and linked to one destination, and the loop resumes with 2 sources.
                int splitcount = this.signalConnectionService.GetSplitCount(tempDestination[0].DataType, tempSource[0].DataType);
                #region groupSource
                if (splitcount > 0 && tempSource.Count >= splitcount)
                {
                    // update becomes false as soon as the count fits, even if CanGroupSignals
                    // later rejects the group and control falls through to destination grouping.
                    update = false;
                    IList<ConnectableSignal> temp = new List<ConnectableSignal>();
                    for (int i = 0; i < splitcount; i++)
                    {
                        temp.Add(tempSource[i]);
                    }

                    if (this.signalConnectionService.CanGroupSignals(temp, tempDestination[0].DataType))
                    {
                        ConnectableSignal group = this.signalConnectionService.GroupSignals(temp, tempDestination[0].DataType);

                        // A null group is only logged, but the member signals and the destination
                        // head are still consumed below, so the walk does not retry them.
                        if (group == null)
                        {
                            this.signalConnectionService.MessageLog.LocalizableMessage("GroupingError@SignalConnectionCommonResources", null, null, new Uri("SyritiaMsgHelp://VisualConfig#0022"), MessageSeverity.Error, new object[] { temp[0].DisplayName });
                        }
                        else
                        {
                            // The new group replaces its members in both the main and the filtered
                            // source lists, so later refilters and the connection scan see the
                            // group and not its parts.
                            foreach (ConnectableSignal sig in temp)
                            {
                                this.mainItemsSource.Remove(sig);
                                this.filteredItemsSource.Remove(sig);
                            }

                            this.mainItemsSource.Add(group);
                            this.filteredItemsSource.Add(group);

                            // The group is added to the filtered list without a filter check, so
                            // an active filter requires a full refilter after the loop.
                            if (this.filterOptionSource.IsFilterActive)
                            {
                                signalfilterActive = true;
                            }

                            IList<ConnectableSignal> sourceItems = new List<ConnectableSignal>();
                            IList<ConnectableSignal> destinationItems = new List<ConnectableSignal>();
                            sourceItems.Add(group);
                            destinationItems.Add(tempDestination[0]);

                            StringCollection errors = new StringCollection();
                            if (!this.signalConnectionService.ConnectSignals(sourceItems, destinationItems, errors))
                            {
                                foreach (string err in errors)
                                {
                                    this.signalConnectionService.MessageLog.Message(err);
                                }

                            }
                            else
                            {
                                if (this.filteredItemsSource.Contains(sourceItems[0]) && this.IsItemFilteredForConnections(sourceItems[0]))
                                {
                                    this.filteredItemsSource.Remove(sourceItems[0]);
                                }
                                if (this.filteredItemsDestination.Contains(destinationItems[0]) && this.IsItemFilteredForConnections(destinationItems[0]))
                                {
                                    this.filteredItemsDestination.Remove(destinationItems[0]);
                                }
                                // The pair appears in the connection view only when neither end is
                                // hidden by the view filters.
                                if (!this.IsItemFiltered(sourceItems[0], true) && !this.IsItemFiltered(destinationItems[0], false))
                                {
                                    ConnectedItem con = new ConnectedItem();
                                    con.ItemSource = sourceItems[0];
                                    con.ItemDestination = destinationItems[0];
                                    this.filteredConnections.Add(con);
                                }

                                isForcedConnection = true;
                            }
                        }

                        // Exactly splitcount source items and one destination item are consumed,
                        // matching the group that was built.
                        for (int i = 0; i < splitcount; i++)
                        {
                            tempSource.RemoveAt(0);
                        }
                        tempDestination.RemoveAt(0);
                        continue;
                    }
                }
                #endregion

                // Mirror of the source grouping. The arguments are swapped so that several
                // destination signals are grouped to match a single source of a wider type.
                splitcount = this.signalConnectionService.GetSplitCount(tempSource[0].DataType, tempDestination[0].DataType);
                #region groupDestination
                if (splitcount > 0 && tempDestination.Count >= splitcount)
                {
                    update = false;
                    IList<ConnectableSignal> temp = new List<ConnectableSignal>();
                    for (int i = 0; i < splitcount; i++)
                    {
                        temp.Add(tempDestination[i]);
                    }

                    if (this.signalConnectionService.CanGroupSignals(temp, tempSource[0].DataType))
                    {
                        ConnectableSignal group = this.signalConnectionService.GroupSignals(temp, tempSource[0].DataType);

                        if (group == null)
                        {
                            this.signalConnectionService.MessageLog.LocalizableMessage("GroupingError@SignalConnectionCommonResources", null, null, new Uri("SyritiaMsgHelp://VisualConfig#0022"), MessageSeverity.Error, new object[] { temp[0].DisplayName });
                        }
                        else
                        {
                            // The group replaces its members in the destination lists, just as the
                            // source branch does for the source lists.
                            foreach (ConnectableSignal sig in temp)
                            {
                                this.mainItemsDestination.Remove(sig);
                                this.filteredItemsDestination.Remove(sig);
                            }

                            this.mainItemsDestination.Add(group);
                            this.filteredItemsDestination.Add(group);

                            if (this.filterOptionDestination.IsFilterActive)
                            {
                                signalfilterActive = true;
                            }

                            IList<ConnectableSignal> sourceItems = new List<ConnectableSignal>();
                            IList<ConnectableSignal> destinationItems = new List<ConnectableSignal>();
                            sourceItems.Add(tempSource[0]);
                            destinationItems.Add(group);

                            StringCollection errors = new StringCollection();
                            if (!this.signalConnectionService.ConnectSignals(sourceItems, destinationItems, errors))
                            {
                                foreach (string err in errors)
                                {
                                    this.signalConnectionService.MessageLog.Message(err);
                                }

                            }
                            else
                            {
                                if (this.filteredItemsSource.Contains(sourceItems[0]) && this.IsItemFilteredForConnections(sourceItems[0]))
                                {
                                    this.filteredItemsSource.Remove(sourceItems[0]);
                                }
                                if (this.filteredItemsDestination.Contains(destinationItems[0]) && this.IsItemFilteredForConnections(destinationItems[0]))
                                {
                                    this.filteredItemsDestination.Remove(destinationItems[0]);
                                }
                                if (!this.IsItemFiltered(sourceItems[0], true) && !this.IsItemFiltered(destinationItems[0], false))
                                {
                                    ConnectedItem con = new ConnectedItem();
                                    con.ItemSource = sourceItems[0];
                                    con.ItemDestination = destinationItems[0];
                                    this.filteredConnections.Add(con);
                                }

                                isForcedConnection = true;
                            }
                        }

                        for (int i = 0; i < splitcount; i++)
                        {
                            tempDestination.RemoveAt(0);
                        }
                        // Here splitcount destination items and one source item are consumed.
                        tempSource.RemoveAt(0);
                        continue;
                    }
                }
                #endregion

                // No rule matched the current heads, so the walk stops here and does not skip
                // ahead to later pairs.
                break;
            }

            // Both refilters run only if a group was added while that side's filter was on.
            // FilterMainItems runs first because FilterConnections checks items with
            // IsItemFiltered against the refreshed filter state.
            if (signalfilterActive)
            {
                this.FilterMainItems();
                this.FilterConnections();
            }

            return isForcedConnection;
        }

        /// <summary>
        /// Removes the connections selected in the connection view, returns the freed signals to
        /// the item views and moves the selection on. It reads items[items.Count - 1], so it relies
        /// on at least one connection being selected.
        /// </summary>
        private void Disconnect()
        {
            IList<ConnectedItem> items = signalDetailedConnectionsControl.SelectedItems;
            IList<ConnectableSignal> sourceItems = new List<ConnectableSignal>();
            IList<ConnectableSignal> destinationItems = new List<ConnectableSignal>();
            foreach (ConnectedItem item in items)
            {
                sourceItems.Add(item.ItemSource);
                destinationItems.Add(item.ItemDestination);
            }
            // The connection after the last selected one is captured before disconnecting, while
            // it still exists in the view. If the view returns the same item, nothing follows it
            // and no new selection is made.
            ConnectedItem next = this.signalDetailedConnectionsControl.GetNextConnection(items[items.Count - 1]);
            if (next == items[items.Count - 1])
            {
                next = null;
            }

            this.signalConnectionService.DisconnectSignals(sourceItems, destinationItems);

            // Only the first ConnectedItem whose source and destination both match is removed. The
            // break ends the enumeration right after the Remove call.
            foreach (ConnectedItem item in items)
            {
                foreach (var con in this.filteredConnections)
                {
                    if (con.ItemSource.Equals(item.ItemSource) && con.ItemDestination.Equals(item.ItemDestination))
                    {
                        this.filteredConnections.Remove(con);
                        break;
                    }
                }
            }

            // change stays true only when no freed signal had to be re-added to a filtered list.
            // In that case OnItemsUpdate is raised; otherwise OnItemsChanged reports that the
            // lists changed.
            bool change = true;
            foreach (var con in sourceItems)
            {
                // A freed signal reappears only if it is not already listed and is not hidden by
                // the connection-state filter.
                if (!this.filteredItemsSource.Contains(con) && !this.IsItemFilteredForConnections(con))
                {
                    change = false;
                    this.filteredItemsSource.Add(con);
                }
            }
            foreach (var con in destinationItems)
            {
                if (!this.filteredItemsDestination.Contains(con) && !this.IsItemFilteredForConnections(con))
                {
                    change = false;
                    this.filteredItemsDestination.Add(con);
                }
            }
            if (change)
            {
                this.OnItemsUpdate();
            }
            else
            {
                this.OnItemsChanged();
            }
            if (next != null)
            {
                IList<ConnectedItem> cons = new List<ConnectedItem>();
                cons.Add(next);
                this.signalDetailedConnectionsControl.SelectSignals(cons, null);
            }

            // Both item views select the signals that were just disconnected, so the user can see
            // which signals are free again.
            this.signalViewControlLeft.SelectSignals(sourceItems, null);
            this.signalViewControlRight.SelectSignals(destinationItems, null);
        }


        /// <summary>
        /// Only the connection view and the two item views are accepted; any other sender throws.
        /// Each call also refreshes the cached columnListSource and columnListDestination fields
        /// from their browsers.
        /// </summary>
        public IEnumerable<ConnectionControlColumn> GetColumns(object sender)
        {
            if (!((sender == this.signalDetailedConnectionsControl)
                || (sender == this.signalViewControlLeft)
                || (sender == this.signalViewControlRight)))
            {
                throw new ArgumentException("The control passed is unknown.", "sender");
            }

            if (sender == this.signalDetailedConnectionsControl)
            {
                // The connection view shows source and destination columns side by side. Clones
                // are renamed with "1#" for source and "2#" for destination so that names stay
                // distinct and GetImage and GetText can route them back. Example: a source column
                // "Name" becomes "1#Name".
                this.columnListSource = this.GetColumns(this.browserSource);
                this.columnListDestination = this.GetColumns(this.browserDestination);

                IList<ConnectionControlColumn> result = new List<ConnectionControlColumn>();
                foreach (ConnectionControlColumn column in columnListSource)
                {
                    ConnectionControlColumn temp = column.Clone();
                    temp.Name = "1#" + column.Name;
                    result.Add(temp);
                }

                foreach (ConnectionControlColumn column in columnListDestination)
                {
                    ConnectionControlColumn temp = column.Clone();
                    temp.Name = "2#" + column.Name;
                    result.Add(temp);
                }

                // The lists are wrapped read-only so callers cannot change the column sets through
                // the return value.
                return new ReadOnlyCollection<ConnectionControlColumn>(result);
            }
            else if (sender == this.signalViewControlLeft)
            {
                this.columnListSource = this.GetColumns(this.browserSource);
                return new ReadOnlyCollection<ConnectionControlColumn>(this.columnListSource);
            }
            else
            {
                this.columnListDestination = this.GetColumns(this.browserDestination);
                return new ReadOnlyCollection<ConnectionControlColumn>(this.columnListDestination);
            }
        }

        /// <summary>
        /// Rebuilds filteredConnections from the service's connections of every main source item. A
        /// connection counts in either direction, as long as its other end lies in the destination
        /// browser's provider.
        /// </summary>
        private void FilterConnections()
        {
            this.filteredConnections.Clear();
            foreach (ConnectableSignal mainItemSource in this.mainItemsSource)
            {
                foreach (IConnection connection in this.signalConnectionService.Connections.GetConnections(mainItemSource))
                {
                    // The source item is the sending end and the receiving end belongs to the
                    // destination browser.
                    if ((mainItemSource.SystemName == connection.From.SignalSystemName) && (connection.To.SignalProviderSystemName == this.browserDestination.Browser.SystemName))
                    {
                        if (!IsItemFiltered(mainItemSource, true))
                        {
                            ConnectableSignal destinationSignal = null;
                            foreach (ConnectableSignal mainItemDestination in this.mainItemsDestination)
                            {
                                // The destination item is found by a linear search on SystemName,
                                // and the first match wins. Connections whose end is not in
                                // mainItemsDestination are skipped.
                                if (mainItemDestination.SystemName == connection.To.SignalSystemName)
                                {
                                    destinationSignal = mainItemDestination;
                                    break;
                                }
                            }
                            if (destinationSignal != null && !IsItemFiltered(destinationSignal, false))
                            {
                                // finally set the connected item list
                                ConnectedItem con = new ConnectedItem();
                                con.ItemSource = mainItemSource;
                                con.ItemDestination = destinationSignal;
                                this.filteredConnections.Add(con);
                            }
                        }
                    }
                    else if ((mainItemSource.SystemName == connection.To.SignalSystemName) && (connection.From.SignalProviderSystemName == this.browserDestination.Browser.SystemName))
                    {
                        if (!IsItemFiltered(mainItemSource, true))
                        {
                            ConnectableSignal destinationSignal = null;
                            foreach (ConnectableSignal mainItemDestination in this.mainItemsDestination)
                            {
                                if (mainItemDestination.SystemName == connection.From.SignalSystemName)
                                {
                                    destinationSignal = mainItemDestination;
                                    break;
                                }
                            }
                            if (destinationSignal != null && !IsItemFiltered(destinationSignal, false))
                            {
                                // finally set the connected item list
                                ConnectedItem con = new ConnectedItem();
                                con.ItemSource = mainItemSource;
                                con.ItemDestination = destinationSignal;
                                this.filteredConnections.Add(con);
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Routes an image request to the browser that owns the column. For the connection view, a
        /// name starting with "1#" goes to the source browser and any other name goes to the
        /// destination browser. In both cases the first two characters are stripped. Example:
        /// "2#Type" is read as column "Type" from browserDestination.
        /// </summary>
        public Image GetImage(string columnName, object sender, ConnectableSignal signal, out string key)
        {
            if (String.IsNullOrEmpty(columnName))
            {
                throw new ArgumentNullException("columnName");
            }

            ListProvider temp = null;
            if (sender == this.signalViewControlLeft)
            {
                temp = this.browserSource;
            }
            else if (sender == this.signalViewControlRight)
            {
                temp = this.browserDestination;
            }
            else if (sender == this.signalDetailedConnectionsControl)
            {
                if (columnName.StartsWith("1#", StringComparison.OrdinalIgnoreCase))
                {
                    temp = this.browserSource;
                }
                else
                {
                    temp = this.browserDestination;
                }
                columnName = columnName.Substring(2);
            }
            // temp stays null only for senders outside the three known controls.
            if (temp == null)
            {
                throw new ArgumentException("The control passed is unknown.", "sender");
            }

            return GetListProviderImage(columnName, temp, signal, out key);
        }

        /// <summary>
        /// Only the two item views are valid senders. A side returns its filtered list only while a
        /// tree item is selected there, and a new empty list otherwise.
        /// </summary>
        public IList<ConnectableSignal> GetItems(object sender)
        {
            ListProvider browser = null;
            if (sender == this.signalViewControlLeft)
            {
                browser = this.browserSource;
            }
            else if (sender == this.signalViewControlRight)
            {
                browser = this.browserDestination;
            }
            if (browser == null)
            {
                throw new ArgumentException("The control passed is unknown.", "sender");
            }

            if ((browser == this.browserSource) && (this.selectedTreeItemSource != null))
            {
                // The field itself is returned, not a copy, so the view sees later changes made by
                // Connect, Disconnect and FilterMainItems.
                return this.filteredItemsSource;
            }
            else if ((browser == this.browserDestination) && (this.selectedTreeItemDestination != null))
            {
                return this.filteredItemsDestination;
            }
            return new List<ConnectableSignal>(0);
        }

        /// <summary>
        /// Exposes the live connection list that Connect, Disconnect and FilterConnections edit in
        /// place.
        /// </summary>
        public IList<ConnectedItem> FilteredConnections
        {
            get
            {
                return this.filteredConnections;
            }
        }

        /// <summary>
        /// Rebuilds both filtered item lists from the main lists. An item is kept only if it passes
        /// both the view filter (IsItemFiltered) and the connection-state filter
        /// (IsItemFilteredForConnections).
        /// </summary>
        private void FilterMainItems()
        {
            this.filteredItemsSource.Clear();
            this.filteredItemsDestination.Clear();

            // if previous filter signal not in new list, set to null
            if (this.filterOptionSource.SignalFrom!=null)
            {
                // Grouping can remove a filter's boundary signal from the main list, so the check
                // uses the current main lists before filtering starts.
                if (!this.mainItemsSource.Contains(this.filterOptionSource.SignalFrom))
                {
                    this.filterOptionSource.SignalFrom = null;
                }
            }
            if (this.filterOptionSource.SignalTo != null)
            {
                if (!this.mainItemsSource.Contains(this.filterOptionSource.SignalTo))
                {
                    this.filterOptionSource.SignalTo = null;
                }
            }
            if (this.filterOptionDestination.SignalFrom != null)
            {
                if (!this.mainItemsDestination.Contains(this.filterOptionDestination.SignalFrom))
                {
                    this.filterOptionDestination.SignalFrom = null;
                }
            }
            if (this.filterOptionDestination.SignalTo != null)
            {
                if (!this.mainItemsDestination.Contains(this.filterOptionDestination.SignalTo))
                {
                    this.filterOptionDestination.SignalTo = null;
                }
            }

            // The source side passes true to IsItemFiltered and the destination side passes false,
            // the same side flag used throughout this file.
            foreach (ConnectableSignal connectableSignal in this.mainItemsSource)
            {
                if (!this.IsItemFiltered(connectableSignal, true) && !this.IsItemFilteredForConnections(connectableSignal))
                {
                    this.filteredItemsSource.Add(connectableSignal);
                }
            }
            foreach (ConnectableSignal connectableSignal in this.mainItemsDestination)
            {
                if (!this.IsItemFiltered(connectableSignal, false) && !this.IsItemFilteredForConnections(connectableSignal))
                {
                    this.filteredItemsDestination.Add(connectableSignal);
                }
            }

            //entfernen falls ein Filter eingeschaltet wird der keine Signal mehr im 
            //View anzeigt, irgendwie aber die filterinformation noch vorhanden ist
            if (this.filteredItemsSource.Count == 0)
            {
                this.toolStripLabelBitInformationSource.Text = string.Empty;
                this.toolStripLabelBitInformationSource.Visible = false;
            }
            if (this.filteredItemsDestination.Count == 0)
            {
                this.toolStripLabelBitInformationDestination.Text = string.Empty;
                this.toolStripLabelBitInformationDestination.Visible = false;
            }
        }

        /// <summary>
        /// Uses the same sender and prefix routing as GetImage, then asks the chosen browser for
        /// the text through the GetText overload that takes a ListProvider.
        /// </summary>
        public string GetText(string columnName, object sender, ConnectableSignal signal)
        {
            if (String.IsNullOrEmpty(columnName))
            {
                throw new ArgumentNullException("columnName");
            }

            ListProvider temp = null;
            if (sender == this.signalViewControlLeft)
            {
                temp = this.browserSource;
            }
            else if (sender == this.signalViewControlRight)
            {
                temp = this.browserDestination;
            }
            else if (sender == this.signalDetailedConnectionsControl)
            {
                if (columnName.StartsWith("1#", StringComparison.OrdinalIgnoreCase))
                {
                    temp = this.browserSource;
                }
                else
                {
                    temp = this.browserDestination;
                }
                columnName = columnName.Substring(2);
            }
            if (temp == null)
            {
                throw new ArgumentException("The control passed is unknown.", "sender");
            }

            return GetText(columnName, temp, signal);
        }
    }
}
