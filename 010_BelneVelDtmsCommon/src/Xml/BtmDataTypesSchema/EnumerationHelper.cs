/*
 * Converts the usage enumeration to and from its exact XML text, with one switch for each
 * direction.
 */
namespace BelneVel.Dtms.Common.Xml.BtmDataTypesSchema
{
    using System;

#pragma warning disable 1591

    internal static class EnumerationHelper
    {
        internal static usage Parseusage (string value)
        {
            switch (value)
            {
                case "contained": return usage.contained;
                case "input": return usage.input;
                case "output": return usage.output;
                case "eventSource": return usage.eventSource;
                case "eventSink": return usage.eventSink;
            }
            // Any other text, including a different letter case, throws InvalidOperationException.
            throw new InvalidOperationException(value + " is invalid for usage");
        }

        /// <summary>
        /// An enum's own ToString wins over this extension in value.ToString() syntax, so it must
        /// be called as EnumerationHelper.ToString(value).
        /// </summary>
        internal static string ToString (this usage value)
        {
            switch (value)
            {
                case usage.contained: return "contained";
                case usage.input: return "input";
                case usage.output: return "output";
                case usage.eventSource: return "eventSource";
                case usage.eventSink: return "eventSink";
            }
            // Reached only for a numeric value outside the named members, such as a cast integer.
            throw new InvalidOperationException(value.ToString() + " is invalid fo usage");
        }
    }
}
