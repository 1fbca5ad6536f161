/*
 * Attribute that carries a single string, which its StringAttribute base stores.
 */
using BelneVel.Common.Technology.InlineFormGeneration.Attributes;

namespace BelneVel.Common.Technology.Krl.Attributes
{
    public class ParameterIdAttribute : StringAttribute
    {
        public ParameterIdAttribute(string value)
            : base(value)
        {
        }
    }
}
