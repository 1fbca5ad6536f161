/*
 * Builds the inspection function sources for API 1.0.0 from the framework's component
 * configuration. Each configured component is fetched and the assembly that defines its type is
 * located. Assemblies under the given root path are then scanned for types derived from
 * InspectionFunction. Each such assembly is scanned once and becomes one source, holding one new
 * instance per derived type that has a public parameterless constructor. Results stream lazily,
 * and a component or type that fails is logged and skipped, so the rest of the sequence still
 * comes through.
 */
using Syritia.Components;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.InspectionFunctionApi.V1_0_0.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace BelneVel.InspectionFunctionApi.V1_0_0
{
	/// <summary>
	/// Discovers inspection functions of API version 1.0.0 in the assemblies of the configured
	/// components installed under a given root path, one source per assembly (the name 122's 1.0.0
	/// provider asks the component framework for, see <see cref="Config.Configs"/>).
	/// </summary>
	public class InspectionFunctionApiComponent : SyritiaComponent, IInspectionFunctionSourceProvider
	{
		private readonly ILogger logger = new V1_1_0.Logger();

		public IEnumerable<InspectionFunctionsSource> GetInspectionFunctionsSources(string inspectionFunctionsRootPath)
		{
			// Because the method is an iterator, this check runs on the first MoveNext, not when
			// the method is called.
			if (string.IsNullOrEmpty(inspectionFunctionsRootPath))
			{
				throw new ArgumentException("Argument is null or empty", "inspectionFunctionsRootPath");
			}
			logger.WriteInfo("Get inspection function sources for API version 1.0.0");
			ComponentReferenceConfiguration[] componentReferenceConfigurations = (ComponentReferenceConfiguration[])base.ConfigurationService.ReadConfiguration("Syritia.SyritiaComponentFramework.Components");
			if (componentReferenceConfigurations == null || !componentReferenceConfigurations.Any())
			{
				logger.WriteInfo("No component reference configurations could be found for API version 1.0.0");
				yield break;
			}
			// Holds the assembly locations already scanned, so several components from one
			// assembly yield a single source.
			List<string> evaluatedAssemblies = new List<string>();
			foreach (ComponentReferenceConfiguration componentReferenceConfiguration in componentReferenceConfigurations)
			{
				InspectionFunctionsSource inspectionFunctionsSource = null;
				try
				{
					System.ComponentModel.IComponent component = base.ComponentFramework.GetComponent(componentReferenceConfiguration.Name);
					Assembly assembly = component == null ? null : Assembly.GetAssembly(component.GetType());
					string assemblyLocation = assembly?.Location;
					// The root test is a case-insensitive string prefix, so root "C:\IF" accepts
					// "c:\if\a.dll".
					if (assemblyLocation == null || evaluatedAssemblies.Contains(assemblyLocation) || !assemblyLocation.ToLowerInvariant().StartsWith(inspectionFunctionsRootPath.ToLowerInvariant()))
					{
						continue;
					}
					// The location is recorded before scanning, so an assembly whose GetTypes call
					// throws is not tried again for a later component.
					evaluatedAssemblies.Add(assemblyLocation);
					List<InspectionFunction> functions = GetInspectionFunctions(assembly.GetTypes()
						.Where(type => type != typeof(InspectionFunction) && typeof(InspectionFunction).IsAssignableFrom(type))).ToList();
					if (functions.Any())
					{
						inspectionFunctionsSource = new InspectionFunctionsSource(assemblyLocation, functions);
					}
				}
				catch (Exception ex)
				{
					logger.WriteError(ex.ToString());
				}
				// The yield sits outside the try because C# allows no yield return inside a try
				// block that has a catch clause.
				if (inspectionFunctionsSource != null)
				{
					yield return inspectionFunctionsSource;
				}
			}
		}

		private static IEnumerable<InspectionFunction> GetInspectionFunctions(IEnumerable<Type> derivedTypes)
		{
			foreach (Type derivedType in derivedTypes)
			{
				InspectionFunction func = null;
				try
				{
					// GetConstructor with Type.EmptyTypes finds only a public parameterless
					// instance constructor; types without one are logged and skipped.
					if (derivedType.GetConstructor(Type.EmptyTypes) == null)
					{
						DebugLogger.WriteError("General", V1_1_0.Resources.Resources.GetInspectionFunctionsSourcesConstructorErrorMessage.FormatCurrent(derivedType.FullName));
						continue;
					}
					func = Activator.CreateInstance(derivedType) as InspectionFunction;
				}
				catch (Exception ex)
				{
					DebugLogger.WriteError("General", ex, V1_1_0.Resources.Resources.GetInspectionFunctionsSourcesExceptionTitle);
				}
				if (func != null)
				{
					yield return func;
				}
			}
		}
	}
}
