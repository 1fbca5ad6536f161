using System;

namespace Landalia.WorkVisual.Scripting
{
    /// <summary>
    /// Marks a script API value that scripts set only with a string literal holding a file path.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
    public class UseOnlyFilePathStringLiteralAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets a value indicating whether an empty string literal is allowed as well.
        /// </summary>
        public bool AllowEmptyString { get; set; }
    }
}
