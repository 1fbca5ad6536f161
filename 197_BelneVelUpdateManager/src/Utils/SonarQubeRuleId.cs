/*
 * Gives readable names to SonarQube C# analyzer rule keys as string constants, so code referring
 * to a rule can use the name instead of the raw key.
 */
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.UpdateManager.Utils
{
    /// <summary>
    /// The attribute keeps this constants-only class out of code coverage results.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class SonarQubeRuleId
    {
        // https://rules.sonarsource.com/csharp/RSPEC-XXXX

        public const string CognitiveComplexityHigh = "S3776";
        public const string CollapsibleIfs = "S1066";
        /// <summary>
        /// Every other constant here is an S-prefixed numeric key; this one is a plain name.
        /// </summary>
        public const string DuplicatedBlocks = "DuplicatedBlocks";
        public const string EventShouldBeInvoked = "S3264";
        public const string IfElseIf = "S126";
        public const string SuppressIssue = "S1309";
        public const string UnusedMethodParameter = "S1172";
        public const string FixDisposePattern = "S3881";
        public const string ImplementDisposePattern = "S2931";
        public const string UseStrongerHashing = "S2070";
        public const string ReduceConditionalOperators = "S1067";
        public const string CompareToDefaultValue = "S2955";
        public const string RemoveUnusedPrivateField = "S1144";
        public const string OverridingShouldDoMoreThanCallingBase = "S1185";
        public const string DeclareFieldAsLocal = "S1450";
        public const string DefaultSwitch = "S131";
        public const string TooManyParametersInCtor = "S107";
        public const string RemoveCastAndAddToInterface = "S3215";
    }
}
