/*
 * Contract for a controller's reference positions: one per axis, a grouping of axes into reference
 * groups, and one cartesian point. Axis values and groups are set per uint axis id, while the
 * cartesian point is set one coordinate at a time. GetUsedMasterAxisDtosOfReferenceGroup narrows
 * the axes to one group number, the same uint that SetReferenceGroup writes and
 * IReferencePositionAxisDto.ReferenceGroup reads.
 */
using System;
using System.Collections.Generic;

namespace LanviTix.SafetyConfiguration.Contracts.ReferencePosition
{
    public interface IReferencePositionAppService
    {
        event EventHandler<AxisReferenceGroupEventArgs> AxisReferenceGroupChanged;

        event EventHandler<AxisReferencePositionEventArgs> AxisReferencePositionChanged;

        event EventHandler<CartesianRefPosEventArgs> CartesianReferencePositionChanged;

        IReferencePositionAxisDto GetAxisDto(uint axisId, string controllerId);
        
        ICartesianReferencePositionDto GetCartesianReferencePositionDto(string controllerId);

        string GetRobotName(uint axisId, string controllerId);

        IEnumerable<IReferencePositionAxisDto> GetUsedMasterAxisDtos(string controllerId);

        IEnumerable<IReferencePositionAxisDto> GetUsedMasterAxisDtosOfReferenceGroup(uint referenceGroup, string controllerId);

        void ResetToDefault(string controllerId);

        void SetAxisReferencePosition(double value, uint axisId, string controllerId);

        void SetCartesianReferencePositionX(double value, string controllerId);

        void SetCartesianReferencePositionY(double value, string controllerId);

        void SetCartesianReferencePositionZ(double value, string controllerId);

        void SetReferenceGroup(uint value, uint axisId, string controllerId);
    }
}
