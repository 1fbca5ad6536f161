/*
 * Declares an attribute that carries a list of static-analysis rule identifiers to suppress. It
 * can mark any kind of target once, is not inherited, and requires at least one identifier.
 */
using System;

namespace BelneVel.UpdateManager.Utils
{
    [AttributeUsage(
        AttributeTargets.All,
        Inherited = false,
        AllowMultiple = false)]
    [SonarSuppression(new[] { "S1309", "S1450" })]
    public class SonarSuppressionAttribute :Attribute
    {
        private readonly string[] suppressedRules;

        public SonarSuppressionAttribute(params string[] suppressedRules)
        {
            if (suppressedRules == null)
            {
                throw new ArgumentNullException(nameof(suppressedRules));
            }

            // An empty list throws ArgumentException; an explicit null array throws
            // ArgumentNullException.
            if (suppressedRules.Length == 0)
            {
                throw new ArgumentException(nameof(suppressedRules));
            }

            this.suppressedRules = suppressedRules;
        }
    }
}
