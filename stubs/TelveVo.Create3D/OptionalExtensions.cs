// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using TelveVo.Create3D.Rrs;

namespace TelveVo.Create3D
{
    /// <summary>
    /// The host's Matrix and CartesianTarget are value types, so their callers test a missing one with
    /// HasValue and read it with Value; here both are classes and a missing one is null.
    /// </summary>
    public static class MatrixOptionalExtensions
    {
        extension(Matrix matrix)
        {
            /// <summary>Whether there is a matrix (not null).</summary>
            public bool HasValue => matrix != null;

            /// <summary>The matrix; InvalidOperationException when there is none.</summary>
            public Matrix Value => matrix ?? throw new InvalidOperationException("The matrix has no value.");
        }

        extension(CartesianTarget target)
        {
            /// <summary>Whether there is a Cartesian target (not null).</summary>
            public bool HasValue => target != null;

            /// <summary>The target; InvalidOperationException when there is none.</summary>
            public CartesianTarget Value => target ?? throw new InvalidOperationException("The Cartesian target has no value.");
        }
    }
}
