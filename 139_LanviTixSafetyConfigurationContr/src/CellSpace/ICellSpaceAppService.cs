/*
 * Contract for editing a controller's cell space: a set of corners with x and y coordinates, plus
 * a z range bounded by ZMin and ZMax. Corners are addressed by a uint id together with the
 * controller id string. AddCorner takes no id or position, so a new corner's id has to be read
 * back, for example through GetCornerDtos.
 */
using System;
using System.Collections.Generic;

namespace LanviTix.SafetyConfiguration.Contracts.CellSpace
{
    public interface ICellSpaceAppService
    {
        event EventHandler<CellSpaceEventArgs> CellSpaceHeightChanged;

        event EventHandler<CellSpaceCornerEventArgs> CornerAdded;

        event EventHandler<CellSpaceCornerEventArgs> CornerDeleted;

        event EventHandler<CellSpaceCornerEventArgs> CornerPositionChanged;
        
        void AddCorner(string controllerId);

        void DeleteCorner(uint cornerId, string controllerId);

        ICellSpaceDto GetCellSpaceDto(string controllerId);

        ICellSpaceCornerDto GetCornerDto(uint cornerId, string controllerId);

        IEnumerable<ICellSpaceCornerDto> GetCornerDtos(string controllerId);

        IEnumerable<ICellSpaceCornerDto> GetCornerDtosSortedForConvexHull(string controllerId);

        bool IsConvexHullPossible(string controllerId);

        uint MaxCornerCount(string controllerId);

        void ResetToDefaults(string controllerId);

        void SetCellSpaceZMax(double zMax, string controllerId);

        void SetCellSpaceZMin(double zMin, string controllerId);

        void SetCornerPosition(double x, double y, uint cornerId, string controllerId);
    }
}
