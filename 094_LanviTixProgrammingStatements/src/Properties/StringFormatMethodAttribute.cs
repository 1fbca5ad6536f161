/*
 * Declares a sealed attribute that stores the name of one parameter, passed to its constructor and
 * exposed through a read-only property.
 */
using System;
namespace LanviTix.Programming.Statements.Properties
{
    [AttributeUsage(
        AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Delegate)]
    internal sealed class StringFormatMethodAttribute : Attribute
    {
        public StringFormatMethodAttribute([NotNull] string formatParameterName)
        {
            // The name is stored as given, without any check that a parameter of that name exists.
            FormatParameterName = formatParameterName;
        }
        [NotNull]
        public string FormatParameterName { get; }
    }
}
