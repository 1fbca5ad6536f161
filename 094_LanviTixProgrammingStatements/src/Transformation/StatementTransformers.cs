/*
 * Builds two process-wide lists of statement transformers, one for each conversion direction, by
 * scanning this assembly once when the class is first used. A type enters a list when it carries
 * an ExportAttribute whose contract type is that list's interface. It is then created with
 * Activator.CreateInstance, so it needs a public parameterless constructor. A class exported for
 * both directions, like the transformers in this document, gets a separate instance in each list.
 * An exception during the scan or in a constructor surfaces as a TypeInitializationException on
 * every later access to the class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;

namespace LanviTix.Programming.Statements.Transformation
{
	public static class StatementTransformers
	{
		static StatementTransformers()
		{
			ToKrlTransformers = GetAssemblyToKrlTransformers();
			ToSimStatementTransformers = GetAssemblyToSimStatementTransformers();
		}

		public static IReadOnlyList<ILanviTixStatementToKrlTransformer> ToKrlTransformers { get; }
		public static IReadOnlyList<IKrlToLanviTixStatementTransformer> ToSimStatementTransformers { get; }

		private static IReadOnlyList<IKrlToLanviTixStatementTransformer> GetAssemblyToSimStatementTransformers()
		{
			var transformerDerivedTypes = typeof(StatementTransformers).Assembly.GetTypes()
				.Where(t => typeof(IKrlToLanviTixStatementTransformer).IsAssignableFrom(typeof(IKrlToLanviTixStatementTransformer)));

			var result = new List<IKrlToLanviTixStatementTransformer>();
			foreach (Type type in transformerDerivedTypes.Where(t => t
				.GetCustomAttributes(typeof(ExportAttribute))
				.Any(a => ((ExportAttribute)a).ContractType == typeof(IKrlToLanviTixStatementTransformer))))
			{
				// The cast succeeds only if the exported type really implements the interface; the
				// attribute alone does not ensure that.
				result.Add((IKrlToLanviTixStatementTransformer)Activator.CreateInstance(type));
			}
			return result;
		}

		private static IReadOnlyList<ILanviTixStatementToKrlTransformer> GetAssemblyToKrlTransformers()
		{
			var transformerDerivedTypes = typeof(StatementTransformers).Assembly.GetTypes()
				.Where (t => typeof(ILanviTixStatementToKrlTransformer).IsAssignableFrom(typeof(ILanviTixStatementToKrlTransformer)));

			var result = new List<ILanviTixStatementToKrlTransformer>();
			foreach (Type type in transformerDerivedTypes.Where(t => t
				.GetCustomAttributes(typeof(ExportAttribute))
				.Any(a => ((ExportAttribute)a).ContractType == typeof(ILanviTixStatementToKrlTransformer))))
			{
				result.Add((ILanviTixStatementToKrlTransformer)Activator.CreateInstance(type));
			}
			return result;
		}
	}
}
