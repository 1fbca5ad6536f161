/*
 * Builds, once per process, the list of statement-to-KRL transformers declared in this assembly. A
 * type is included when it carries an Export attribute whose contract type is
 * ILanviTixStatementToKrlTransformer, and it is created with its parameterless constructor.
 */
namespace LanviTix.ProgrammingCore.Transformation.ModelToKrl
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Reflection;

    internal static class DefaultTransformers
    {
        static DefaultTransformers()
        {
            // A static constructor runs once, before the first access to Transformers.
            Transformers = GetAssemblyTransformers();
        }

        public static IReadOnlyList<ILanviTixStatementToKrlTransformer> Transformers { get; }

        private static IReadOnlyList<ILanviTixStatementToKrlTransformer> GetAssemblyTransformers()
        {
            Type type = typeof(ILanviTixStatementToKrlTransformer);
            List<ILanviTixStatementToKrlTransformer> statementTransformers = new List<ILanviTixStatementToKrlTransformer>();
            foreach (Type t in typeof(DefaultTransformers).Assembly.GetTypes().Where(t => type.IsAssignableFrom(type)))
            {
                if (t.GetCustomAttributes<ExportAttribute>().Any(a => a.ContractType == type))
                {
                    // Activator.CreateInstance needs a public parameterless constructor and throws
                    // if there is none.
                    statementTransformers.Add((ILanviTixStatementToKrlTransformer)Activator.CreateInstance(t));
                }
            }

            return statementTransformers;
        }
    }
}
