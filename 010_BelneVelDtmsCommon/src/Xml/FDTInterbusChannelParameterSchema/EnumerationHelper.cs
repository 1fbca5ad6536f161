/*
 * Converts the two-valued logic enumeration of the Interbus channel parameter schema to and from
 * its schema text, "positive" and "negative", and throws InvalidOperationException on anything
 * else.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Common.Xml.FDTInterbusChannelParameterSchema
{
    static class EnumerationHelper
    {
        internal static logic Parselogic(string value)
        {
            switch (value)
            {
                case "positive":
                    return logic.positive;
                case "negative":
                    return logic.negative;
                default:
                    throw new InvalidOperationException(value + " is invalid for logic");
            }
        }

        /// <summary>
        /// Call this as EnumerationHelper.ToString(value), because value.ToString() binds to
        /// Enum.ToString instead.
        /// </summary>
        internal static string ToString(this logic value)
        {
            switch (value)
            {
                case logic.positive:
                    return "positive";
                case logic.negative:
                    return "negative";
                default:
                    throw new InvalidOperationException(value.ToString() + " is invalid fo logic");
            }
        }
    }
}
