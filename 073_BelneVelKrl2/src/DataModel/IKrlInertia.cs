/*
 * Read-only view of the KRL INERTIA structure with three REAL components X, Y and Z, none of which
 * has a setter, unlike LOAD.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.DataModel
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Interface naming pattern.")]
    [Implementation(typeof (KrlInertia))]
    [KrlTypeName("INERTIA", Declaration = "STRUC INERTIA REAL X, Y, Z")]
    public interface IKrlInertia : IKrlStruct,
            IEnumerable<KeyValuePair<string, object>>
    {
        /// <summary>
        /// Nullable, so a component can hold no value at all.
        /// </summary>
        double? X { get; }
        double? Y { get; }
        double? Z { get; }
    }
}
