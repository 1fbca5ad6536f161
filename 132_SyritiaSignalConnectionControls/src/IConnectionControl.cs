using System;
using System.Collections.Generic;
using System.Drawing;

// ReSharper disable once CheckNamespace

namespace Syritia.SignalConnection.Controls
{
    /// <summary> template for any ConnectionControl. Every control has one unique constant
    /// field as the Id for sorting the controls. </summary>
    public interface IConnectionControl
    {
        /// <summary> Gets the available columns.</summary>
        /// <param name="sender">The sender who call this method.</param>
        /// <returns>retrieved columns</returns>
        IEnumerable<ConnectionControlColumn> GetColumns(object sender);

        /// <summary> Gets the text for the item and column.</summary>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="sender">The sender.</param>
        /// <param name="signal">The signal.</param>
        /// <returns>text</returns>
        string GetText(string columnName, object sender, ConnectableSignal signal);

        /// <summary> Gets the image for the item and column.</summary>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="sender">The sender.</param>
        /// <param name="signal">The signal.</param>
        /// <param name="key">The key for the image caching</param>
        /// <returns>text</returns>
        Image GetImage(string columnName, object sender, ConnectableSignal signal, out string key);

        /// <summary> Gets the default column.</summary>
        /// <param name="sender">The sender.</param>
        /// <returns>the default column name</returns>
        string GetDefaultColumn(object sender);

        /// <summary> Two items compare function.</summary>
        /// <param name="columnName">The column name.</param>
        /// <param name="sender">The sender control.</param>
        /// <param name="signal1">first item to compare</param>
        /// <param name="signal2">second item to compare</param>
        /// <returns>compare value</returns>
        int Compare(string columnName, object sender, ConnectableSignal signal1, ConnectableSignal signal2);


        /// <summary>automatically signal update and recalculation</summary>
        event EventHandler ItemsUpdate;

        /// <summary> Selection of the gridview item changes event </summary>
        /// <param name="sender">Gridview control</param>
        void SelectedItemsChanged(object sender);

        /// <summary>the grid need update of the item... shown state of the connection checkboxes</summary>
        event EventHandler ItemsChanged;

        /// <summary> Get the items for the item source control</summary>
        /// <param name="sender">sender control</param>
        /// <returns>list of connectable signals</returns>
        IList<ConnectableSignal> GetItems(object sender);

        /// <summary> Get the connections between source and destination items</summary>
        IList<ConnectedItem> FilteredConnections { get; }

        /// <summary> Connect/Disconnect both list(if isSourceToDestination the source is the drag signals 
        /// and the destination the firstTargetSignal) item to each other.</summary>
        /// <param name="draggedSignals">List of signals should be connected.</param>
        /// <param name="firstTargetSignal">signal in the target list where the first drag signal should
        /// be connected. All other follow the next item position.</param>
        /// <param name="isSourceToDestination">if <c>true</c> the source location is the list of drag signals and
        /// the firstTargetSignal the destination.</param>
        /// <param name="connect">if <c>true</c> the lists connect otherwise they will be disconnected</param>
        bool DragSignalsToConnect(IList<ConnectableSignal> draggedSignals, ConnectableSignal firstTargetSignal,
            bool isSourceToDestination, bool connect);
    }
}
