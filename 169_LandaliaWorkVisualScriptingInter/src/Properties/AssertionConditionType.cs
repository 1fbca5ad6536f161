#nullable enable
namespace Landalia.WorkVisual.Scripting.Interactive.Properties;

/// <summary>
/// Specifies the condition type for an assertion.
/// </summary>
public enum AssertionConditionType
{
    /// <summary>
    /// Explicit values keep the numbers fixed if members are reordered.
    /// </summary>
    IS_TRUE = 0,
    IS_FALSE = 1,
    IS_NULL = 2,
    IS_NOT_NULL = 3,
}
