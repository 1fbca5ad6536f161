using System;

namespace Landalia.WorkVisual.Scripting
{
    /// <summary>
    /// Marks a script API member for the generated scripting documentation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property)]
    public class AddToDocumentationAttribute : Attribute
    {
    }
}
