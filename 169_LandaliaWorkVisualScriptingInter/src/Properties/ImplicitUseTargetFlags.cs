#nullable enable
using System;

namespace Landalia.WorkVisual.Scripting.Interactive.Properties;

/// <summary>
/// Specify what is considered to be used implicitly when marking 
/// an API element with <see cref="ImplicitUseKindFlags"/>.
/// </summary>
[Flags]
public enum ImplicitUseTargetFlags
{
    /// <summary>
    /// Default is Itself (0x1); members are only included with Members or WithMembers (0x3).
    /// </summary>
    Default = Itself,
    Itself = 0x1,

    /// <summary>
    /// Members of entity marked with attribute are considered used.
    /// </summary>
    Members = 0x2,

    /// <summary>
    /// Entity marked with attribute and all its members considered used.
    /// </summary>
    WithMembers = Itself | Members
}
