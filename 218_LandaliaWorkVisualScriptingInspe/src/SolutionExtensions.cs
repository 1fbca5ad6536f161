using JetBrains.Annotations;
using Landalia.WorkVisual.Scripting.Extensions;

namespace Landalia.WorkVisual.Scripting.InspectionPlan
{
    /// <summary>
    /// The priority and name pattern control how this extension's documentation is embedded;
    /// ExtensionName is the name scripts use to reach the extension.
    /// </summary>
    [EmbeddedDocumentation("Landalia.WorkVisual.Scripting.Documentation.*", Priority = 10006)]
    [ScriptExtension(typeof(SolutionExtensions), ExtensionName = "inspectionPlan")]
    public static class SolutionExtensions
    {
        /// <summary>
        ///     Create a script extension to start an inspection plan after each synchronization of the project.
        /// </summary>
        /// <param name="solution">Scripting Solution class.</param>
        /// <returns>Script extension.</returns>
        [PublicAPI]
        [AddToDocumentation]
        [DocumentationRevisions(Names = new[] { "WorkVisual 4.0.1", "7.3" }, RequiredControllerSoftwareVersions = new[] { "V8.6.2", "V8.6.2" }, BackwardsCompatible = false)]
        public static IInspectionPlanScriptRunner CreateInspectionPlanScriptRunner([NotNull] this IScriptingSolution solution)
        {
            // Throws on a null solution instead of failing inside GetContainer. The runner comes
            // from the solution's container, so its lifetime and sharing follow that container's
            // registration.
            return (solution ?? throw new System.ArgumentNullException(nameof(solution))).GetContainer().Resolve<IInspectionPlanScriptRunner>();
        }
    }
}
