// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    public partial interface ILineSet : IGeometrySet
    {
        void AddLine(Vector3 start, Vector3 end);

        void AddPolyline(Vector3[] points);

        /// <summary>Removes all lines.</summary>
        void Clear();

        /// <summary>Hands the lines added to the renderer.</summary>
        void Update();

        /// <summary>The polylines of the set, each as its points.</summary>
        IList<IList<Vector3>> Lines { get; }
        int LineCount { get; }
    }
}
