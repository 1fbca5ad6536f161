using BelneVel.Common.Technology.TechHandler2.FileWork;

namespace BelneVel.Common.Technology.TechHandler2
{
    /// <summary>
    /// A child fold of a converted fold with its parameters; the parent provider names the
    /// provider, command and variant the child is converted to (no provider: left as it is).
    /// </summary>
    public class ChildConvertData
    {
        public FoldModelFold ChildFold { get; set; }

        public InlineFormParameters InlineFormParameters { get; set; }

        public string ProviderNameToConvertTo { get; set; }

        public string ProviderCommandToConvertTo { get; set; }

        public string ProviderVariantToConvertTo { get; set; }
    }
}
