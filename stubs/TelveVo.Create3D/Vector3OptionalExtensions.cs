// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>
    /// The host's Vector3 is a value type, so its callers test a missing position with HasValue and
    /// read it with Value; here Vector3 is a class and a missing position is null.
    /// </summary>
    public static class Vector3OptionalExtensions
    {
        extension(Vector3 vector)
        {
            /// <summary>Whether there is a vector (not null).</summary>
            public bool HasValue => vector != null;

            /// <summary>The vector; InvalidOperationException when there is none.</summary>
            public Vector3 Value => vector ?? throw new InvalidOperationException("The vector has no value.");
        }
    }
}
