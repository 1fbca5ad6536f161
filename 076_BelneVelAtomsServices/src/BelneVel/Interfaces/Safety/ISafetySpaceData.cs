using System;
using System.Collections.ObjectModel;
using System.Windows.Data;

namespace BelneVel.Interfaces.Safety
{
    /// <summary>
    /// Cell space polygon, height limits and the list of monitored spaces.
    /// </summary>
    public interface ISafetySpaceData
    {
        IEnumValueData CellSpaceMonitoringEnabled { get; }
        ReadOnlyCollection<ISafetyPolygonNode> CellSpacePolygonNodes { get; }
        ReadOnlyCollection<ISafetyMonitoringSpace> MonitoringSpaces { get; }

        /// <summary>
        /// Provides a live view on the <see cref="MonitoringSpaces"/> collection.
        /// This view can be used to get the <see cref="MonitoringSpaces"/>-Collection sorted.
        /// </summary>
        ListCollectionView MonitoringSpacesView { get; }

        /// <summary>
        /// The same nodes as CellSpacePolygonNodes, but in sorted order.
        /// SortedPolygonNodeListChanged fires when this order changes.
        /// </summary>
        ReadOnlyCollection<ISafetyPolygonNode> SortedCellSpacePolygonNodes { get; }
        /// <summary>
        /// These give the vertical extent of the cell space polygon.
        /// </summary>
        IDoubleValueData ZMax { get; }
        IDoubleValueData ZMin { get; }

        event EventHandler SortedPolygonNodeListChanged;

        /// <summary>
        /// Returns the cell space polygon node values sorted in a custom order needed by the safety runtime library.
        /// </summary>
        System.Collections.Generic.IList<ISafetyPolygonNode> GetActiveCellSpaceNodes();
    }
}
