/*
 * Stores one string given to the constructor and exposes it read-only through Value; it may be
 * null, as IsKrlEntryAttribute passes.
 */
using System;

namespace BelneVel.Common.Technology.InlineFormGeneration.Attributes
{
    public class StringAttribute : Attribute
    {
        private readonly string s;

        public StringAttribute(string value)
        {
            s = value;
        }

        public string Value
        {
            get { return s; }
        }
    }
}
