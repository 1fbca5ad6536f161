/*
 * Bit flags for kinds of implicit use; Default is 7, combining the first three and leaving out
 * InstantiatedNoFixedConstructorSignature (8).
 */
using System;

namespace BelneVel.Dtms.Base.Annotations
{
    [Flags]
    public enum ImplicitUseKindFlags
    {
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        Access = 1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8,
    }
}
