using System;

namespace Landalia.WorkVisual.Scripting
{
    /// <summary>
    /// Marks a script API value that scripts set only with a bool literal.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
    public class UseOnlyBoolLiteralAttribute : Attribute
    {
    }
}
