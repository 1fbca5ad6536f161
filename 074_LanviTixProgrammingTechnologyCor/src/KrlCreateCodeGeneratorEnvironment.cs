using JetBrains.Annotations;
using LanviTix.Programming.Statements.Commands.Krl;
using Landalia.TechnologyCore;
using Landalia.TechnologyCore.InlineForms;
using BelneVel.Krl2.DataModel;

namespace LanviTix.Programming.TechnologyCore
{
    /// <summary>
    /// Implements the <see cref="ICodeGeneratorEnvironment"/> for KRL creation.
    /// Used in program creation scenarios to delegate generation task to <see cref="IInlineForm"/>.
    /// </summary>
    /// <seealso cref="Landalia.TechnologyCore.ICodeGeneratorEnvironment" />
    internal class KrlCreateCodeGeneratorEnvironment : ICodeGeneratorEnvironment
    {
        /// <summary>
        /// No null check is made here, so a null context fails only when one of its members is
        /// first used.
        /// </summary>
        [NotNull] private readonly IKrlStatementCreationContext creationContext;

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlCreateCodeGeneratorEnvironment"/> class.
        /// </summary>
        /// <param name="creationContext">The creation context.</param>
        public KrlCreateCodeGeneratorEnvironment(IKrlStatementCreationContext creationContext)
        {
            this.creationContext = creationContext;
        }

        public IModuleVariables ModuleVariables => creationContext.ModuleVariables;

        /// <summary>
        /// Gets a <see cref="IModuleVariables"/> of the matching module (program) identified by the hintPath or <see langword="null" />, if not found.
        /// </summary>
        /// <param name="hintPath">The related module path.</param>
        /// <returns>The <see cref="IModuleVariables"/> belonging to the program specified by the hint path.</returns>
        public IModuleVariables GetModuleVariables(string hintPath)
        {
            // Delegates to the model variables of the creation context; the result is null when no
            // module matches the hint path.
            return creationContext.ModelVariables.GetModuleVariables(hintPath);
        }
    }
}
