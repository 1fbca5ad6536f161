// Stand-in for the 3D host path snapper (part of the host program, not available here): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Windows.Media.Media3D;

namespace TelveVo.UX.PathSnapper
{
    /// <summary>A geometry group of the snapper's overlay, attached to a parent visual.</summary>
    public interface IMultiGeometryPart
    {
        event EventHandler<EventArgs> UpdateRequested;

        IObservable<EventArgs> UpdateRequestedObservable { get; }

        void AttachTo(ModelVisual3D parent);

        void Detach();

        void Update(IList<GeometryModel3D> geometryModel3Ds);
    }
}
