/*
 * Attribute that carries a single boolean, which its BoolAttribute base stores.
 */
using BelneVel.Common.Technology.InlineFormGeneration.Attributes;

namespace BelneVel.Common.Technology.Krl.Attributes
{
    public class DontSaveInModuleParametersAttribute : BoolAttribute
    {
        public DontSaveInModuleParametersAttribute(bool value)
            : base(value)
        {
        }
    }
}
