namespace BelneVel.Krl2.Annotations {
    using System;

    /// <summary>
    ///   Indicates the condition state of the marked parameter when the method returns
    ///   <c>true</c>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter), System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class AssertionConditionAttribute : Attribute {
        /// <summary>
        /// Used together with AssertionMethod. The stored value tells analysis which state of this
        /// parameter lets execution continue.
        /// </summary>
        public AssertionConditionAttribute(AssertionConditionType conditionType) {
            ConditionType = conditionType;
        }

        public AssertionConditionType ConditionType { get; private set; }
    }
}
