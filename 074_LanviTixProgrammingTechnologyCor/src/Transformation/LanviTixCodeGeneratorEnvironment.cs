/*
 * Adapts a statement transformation context into the environment a code generator receives,
 * exposing the program's module variables.
 */
using System;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.DataModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
using Landalia.TechnologyCore;

namespace LanviTix.Programming.TechnologyCore.Transformation
{
    public class LanviTixCodeGeneratorEnvironment : ICodeGeneratorEnvironment
    {
        [NotNull]
        private readonly ILanviTixStatementTransformationContext context;

        public LanviTixCodeGeneratorEnvironment([NotNull] ILanviTixStatementTransformationContext context)
        {
            this.context = context ?? throw new ArgumentNullException(nameof(context));
            // Module variables are read once here, when the environment is built for a single code
            // generation call.
            ModuleVariables = context.ProgramData.ModuleVariables;
        }

        public IModuleVariables ModuleVariables { get; }

        /// <see cref="ModuleVariables"/>
        public IModuleVariables GetModuleVariables([NotNull] string hintPath)
        {
            if (hintPath == null)
                throw new ArgumentNullException(nameof(hintPath));

            // Unlike the ModuleVariables property, this queries the program data on each call,
            // keyed by hintPath.
            return context.ProgramData.GetModuleVariables(hintPath);
        }
    }
}
