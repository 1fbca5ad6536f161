/*
 * Safety data for all axes. It holds the axis list and a ListCollectionView over it for grouping,
 * sorting or filtering in WPF, along with the Cartesian reference position, the global axis
 * velocities and the stop groups.
 */
using System.Collections.Generic;
using System.Windows.Data;

namespace BelneVel.Interfaces.Safety
{
    public interface ISafetyAxisData
    {
        #region Properties

        IList<ISafetyAxis> Axes { get; }
        ListCollectionView AxesView { get; }
        IDoubleValueData CartesianReferencePositionX { get; }
        IDoubleValueData CartesianReferencePositionY { get; }
        IDoubleValueData CartesianReferencePositionZ { get; }
        IDoubleValueData GlobalAxisVelocityLinear { get; }
        IDoubleValueData GlobalAxisVelocityRotational { get; }
        IEnumValueData ReducedVelocityEnabled { get; }

        IEnumValueData SafetyStopEnabled { get; }
        IList<ISafetyStopAxisGroup> StopGroups { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Both handlers match the EventHandler signature, so they can be attached directly to
        /// parameter change events.
        /// </summary>
        void OnAxisMonitoringParameterChanged(object s, System.EventArgs args);

        void OnReferenceAdjustmentParameterChanged(object s, System.EventArgs args);

        #endregion Methods
    }
}
