/*
 * A geometry group that attaches to and detaches from a ModelVisual3D parent and is refreshed with
 * a list of GeometryModel3D objects.
 */
namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessPath
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Media.Media3D;

    public interface IMultiGeometryPart
    {
        void AttachTo(ModelVisual3D parent);

        void Detach();

        event EventHandler<EventArgs> UpdateRequested;

        /// <summary>
        /// Offers update requests as an IObservable stream in addition to the UpdateRequested
        /// event.
        /// </summary>
        IObservable<EventArgs> UpdateRequestedObservable { get; }

        void Update(IList<GeometryModel3D> geometryModel3Ds);
    }
}
