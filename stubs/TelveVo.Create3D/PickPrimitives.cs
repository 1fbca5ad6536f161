// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    [Flags]
    public enum PickPrimitives
    {
        None = 0,
        Surface = 1,
        SurfacePolygon = 2,
        Lines = 4,
    }
}
