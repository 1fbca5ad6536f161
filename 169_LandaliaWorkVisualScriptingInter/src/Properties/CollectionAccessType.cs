#nullable enable
using System;

namespace Landalia.WorkVisual.Scripting.Interactive.Properties;

/// <summary>
/// Specifies how a collection is accessed.
/// </summary>
[Flags]
public enum CollectionAccessType
{
    None = 0x0,
    Read = 0x1,
    ModifyExistingContent = 0x2,
    /// <summary>
    /// 0x6 is 0x2 | 0x4, so updated content includes ModifyExistingContent.
    /// </summary>
    UpdatedContent = 0x6,
}
