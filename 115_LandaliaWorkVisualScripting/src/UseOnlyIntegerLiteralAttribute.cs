using System;

namespace Landalia.WorkVisual.Scripting
{
    /// <summary>
    /// Marks a script API value that scripts set only with an integer literal.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
    public class UseOnlyIntegerLiteralAttribute : Attribute
    {
    }
}
