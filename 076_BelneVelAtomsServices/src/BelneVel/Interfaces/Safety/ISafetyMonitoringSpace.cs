using System.Collections;
using System.Collections.Generic;
using System.Windows.Data;

namespace BelneVel.Interfaces.Safety
{
    /// <summary>
    /// One monitored space, either Cartesian or axis-specific. AxisSpaceType and CartesianSpaceType
    /// are the two values its type is compared against.
    /// </summary>
    public interface ISafetyMonitoringSpace
    {
        IEnumValueData Activation { get; }
        /// <summary>
        /// One range per axis. AxesView is a bindable view over this list and has to be refreshed
        /// with UpdateAxesView.
        /// </summary>
        IList<ISafetySingleAxisRange> Axes { get; }
        ListCollectionView AxesView { get; }
        uint AxisSpaceType { get; }
        uint CartesianSpaceType { get; }

        /// <summary>
        /// Return the Height of this space
        /// </summary>
        double Height { get; }

        /// <summary>
        /// Position of the space in its collection. This is separate from SpaceNumber.
        /// </summary>
        int Index { get; }

        /// <summary>
        /// Returns true if this space is set to <see cref="CartesianSpaceType"/>; otherwise false
        /// </summary>
        bool IsCartesianSpace { get; }

        IEnumValueData IsProtectedSpace { get; }

        /// <summary>
        /// Return the Length of this space
        /// </summary>
        double Length { get; }

        /// <summary>
        /// Velocity limit inside the space. MaximumVelocityValidIf says when it applies.
        /// </summary>
        IDoubleValueData MaximumVelocity { get; }

        IEnumValueData MaximumVelocityValidIf { get; }

        /// <summary>
        /// the Name of this space
        /// </summary>
        string Name { get; }
        /// <summary>
        /// The editable name value. Name is the string form of it.
        /// </summary>
        ITypedValueData<string> NameValue { get; }

        /// <summary>
        /// Origin of the space frame. A, B and C are orientation angles, X, Y and Z a position.
        /// </summary>
        IDoubleValueData OriginA { get; }
        IDoubleValueData OriginB { get; }
        IDoubleValueData OriginC { get; }
        IDoubleValueData OriginX { get; }
        IDoubleValueData OriginY { get; }
        IDoubleValueData OriginZ { get; }

        IEnumValueData RangeType { get; }

        /// <summary>
        /// the number of this space
        /// </summary>
        int SpaceNumber { get; }
        string SpaceType { get; }
        IEnumValueData StopAtBoundaries { get; }
        IEnumValueData StopOnMissingMasteringTest { get; }

        /// <summary>
        /// Return the Width of this space
        /// </summary>
        double Width { get; }

        IEnumValueData WorkspaceReference { get; }

        /// <summary>
        /// Cartesian bounds. These only matter when IsCartesianSpace is true.
        /// </summary>
        IDoubleValueData XMax { get; }
        IDoubleValueData XMin { get; }
        IDoubleValueData YMax { get; }
        IDoubleValueData YMin { get; }
        IDoubleValueData ZMax { get; }
        IDoubleValueData ZMin { get; }

        /// <summary>
        /// Turns monitoring of the given axis in this space on or off.
        /// </summary>
        void SetAxisAsMonitored(ISafetyAxis axis, bool value);
        /// <summary>
        /// Each reset restores only its own kind of settings. The matching IsDefault check reports
        /// whether those settings are still at their defaults.
        /// </summary>
        void ResetCartesianSpace();
        void ResetAxisSpecificSpace();
        bool CartesianSpaceIsDefault();
        bool AxisSpecificSpaceIsDefault();
        void UpdateAxesView();
    }
}
