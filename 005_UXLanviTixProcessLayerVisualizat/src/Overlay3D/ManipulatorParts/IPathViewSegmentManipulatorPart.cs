/*
 * Declares a WPF 3D part that holds a changing collection of trajectory segment data. It attaches
 * under a ModelVisual3D parent and can show segments partly transparent or with their direction
 * displayed.
 */
namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ManipulatorParts
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media.Media3D;
    using Overlay3D.Path;

    public interface IPathViewSegmentManipulatorPart
    {
        Visibility Visibility { get; set; }

        /// <summary>
        /// Add, Set and Remove take trajectory segments, with Set using a list just like Add.
        /// </summary>
        void Add(IList<ITrajectoryViewPartData> trajectorySegments);

        void AttachTo(ModelVisual3D parent);

        void Remove(IEnumerable<ITrajectoryViewPartData> trajectorySegments);

        void Reset();

        void Set(IList<ITrajectoryViewPartData> trajectorySegments);

        void SetTransparent(IEnumerable<ITrajectoryViewPartData> trajectorySegments, double transparencyValue);

        void Update();

        bool ShowDirection { get; set; }
    }
}
