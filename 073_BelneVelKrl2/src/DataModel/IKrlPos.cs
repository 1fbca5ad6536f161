/*
 * Read-only view of the KRL POS structure that adds the integer components S and T, both nullable
 * and without setters, to IKrlFrame.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.DataModel
{
    [Implementation(typeof (KrlPos))]
    [KrlTypeName("POS", Declaration = "STRUC POS REAL X, Y, Z, A, B, C, S, T")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming",  Justification = "Interface naming pattern.")]
    public interface IKrlPos : IKrlFrame,
            IEnumerable<KeyValuePair<string, object>>
    {
        int? S { get; }
        int? T { get; }
    }
}
