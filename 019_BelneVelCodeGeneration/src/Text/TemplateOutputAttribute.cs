using System;

namespace BelneVel.CodeGeneration.Text
{
    /// <summary>
    /// Meta-data attribute used to mark a property as the output of a class used in instantiation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class TemplateOutputAttribute : Attribute
    {
    }
}
