/*
 * Holds one object set at construction and read through Value; the min, max and step attributes
 * pass a double, which arrives boxed.
 */
using System;

namespace BelneVel.Common.Technology.InlineFormGeneration.Attributes
{
    public class ValueAttribute:Attribute
    {
        public ValueAttribute(object value)
        {
            Value = value;
        }

        public object Value
        {
            get;
            private set;
        }
    }
}
