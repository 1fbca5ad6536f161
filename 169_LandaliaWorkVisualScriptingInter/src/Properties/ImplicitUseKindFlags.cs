#nullable enable
using System;

namespace Landalia.WorkVisual.Scripting.Interactive.Properties;

/// <summary>
/// Specify what is considered to be used implicitly when marking 
/// an API element with <see cref="ImplicitUseTargetFlags"/>.
/// </summary>
[Flags]
public enum ImplicitUseKindFlags
{
    /// <summary>
    /// Default is 0x1 | 0x2 | 0x4 = 0x7. It excludes InstantiatedNoFixedConstructorSignature (0x8),
    /// which must be requested separately.
    /// </summary>
    Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

    /// <summary>
    /// Only entity marked with attribute considered used.
    /// </summary>
    Access = 0x1,

    /// <summary>
    /// Indicates implicit assignment to a member.
    /// </summary>
    Assign = 0x2,

    /// <summary>
    /// Indicates implicit instantiation of a type with fixed constructor signature.
    /// That means any unused constructor parameters won't be reported as such.
    /// </summary>
    InstantiatedWithFixedConstructorSignature = 0x4,

    /// <summary>
    /// Indicates implicit instantiation of a type.
    /// </summary>
    InstantiatedNoFixedConstructorSignature = 0x8
}
