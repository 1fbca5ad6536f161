// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>An object of the host's API that names its API type.</summary>
    public interface IApiType
    {
        Type ApiType { get; }
    }
}
