/*
 * Context handed to variable-creation callbacks. It carries the command parameters and optional
 * user data, and forwards module-variable access to the code generator environment. The
 * constructor checks that the environment and parameters are not null, so later members use them
 * without further checks.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.DataModel;

namespace Landalia.TechnologyCore.CodeGenerators
{
    internal class VariableGenerationContext : CodeGenerationContextBase, IVariableGenerationContext, ICodeGenerationContextWithUserData
    {
        [NotNull]
        public ICodeGeneratorEnvironment Environment { get; }

        public IDictionary<string, ICommandParameter> Parameters { get; }

        public VariableGenerationContext(
            [NotNull] ICodeGeneratorEnvironment environment,
            [NotNull] IDictionary<string, ICommandParameter> parameters,
            [CanBeNull] IDictionary<string, object> userData)
            : base(userData)
        {
            Environment = environment ?? throw new ArgumentNullException(nameof(environment));
            Parameters = parameters ?? throw new ArgumentNullException(nameof(parameters));
        }

        /// <summary>
        /// A null hint path is rejected before the lookup is passed to the environment.
        /// </summary>
        public IModuleVariables GetModuleVariables([NotNull] string hintPath)
        {
            if (hintPath == null) throw new ArgumentNullException(nameof(hintPath));
            return Environment.GetModuleVariables(hintPath);
        }

        /// <summary>
        /// Evaluated on each access, so it always reflects the environment's current module
        /// variables.
        /// </summary>
        public IModuleVariables ModuleVariables => Environment.ModuleVariables;
    }
}
