// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    public partial class Vector3
    {
        /// <summary>a - b.</summary>
        public static Vector3 Subtract(Vector3 a, Vector3 b) => a - b;

        /// <summary>a + b.</summary>
        public static Vector3 Add(Vector3 a, Vector3 b) => a + b;
    }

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
