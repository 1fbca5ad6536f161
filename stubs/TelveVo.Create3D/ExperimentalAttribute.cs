// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>Marks a member as experimental host API.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public sealed class ExperimentalAttribute : Attribute
    {
    }
}
