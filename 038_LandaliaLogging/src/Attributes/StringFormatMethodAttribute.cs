/*
 * Marks a constructor, method, property or delegate as taking a composite format string, and names
 * the parameter that holds it.
 */
using System;

namespace Landalia.Logging.Attributes
{
    /// <summary>
    /// Marks a method that behaves like <see cref="string.Format(string, object[])"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Delegate)]
    internal sealed class StringFormatMethodAttribute : Attribute
    {
        /// <summary>
        /// The name is stored exactly as passed; nothing here checks it.
        /// </summary>
        public StringFormatMethodAttribute([NotNull] string formatParameterName)
        {
            FormatParameterName = formatParameterName;
        }

        [NotNull]
        public string FormatParameterName { get; }
    }
}
