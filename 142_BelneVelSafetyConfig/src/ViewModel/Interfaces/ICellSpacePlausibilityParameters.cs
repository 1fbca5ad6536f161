/*
 * Inputs for checking the cell space: active polygon nodes, a convex hull, Z minimum and maximum
 * values, and enable and option flags.
 */
using System.Collections.Generic;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.ViewModel.SpaceMonitoringModel;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface ICellSpacePlausibilityParameters
    {
        IList<ISafetyPolygonNode> ActiveCellSpaceNodes { get; }
        bool CellSpaceMonitoringEnabled { get; }
        IConvexHull ConvexHull { get; }
        bool SafeOperationOption { get; }
        IDoubleValueData ZMax { get; }
        IDoubleValueData ZMin { get; }
    }
}
