/*
 * Finds inspection functions in the assemblies of the components listed in the framework
 * configuration. For each listed component, its assembly is located, filtered by root path and by
 * whether it was already seen, and scanned for types assignable to InspectionFunction.
 * GetInspectionFunctions then creates an instance of each such type. Results are streamed with
 * yield, so all of this work runs only as the caller enumerates, one source per qualifying
 * assembly.
 */
using Syritia.Components;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.InspectionFunctionApi.V1_1_0.Contracts;
using BelneVel.InspectionFunctionApi.V1_1_0.Logic;
using BelneVel.InspectionFunctionApi.V1_1_0.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace BelneVel.InspectionFunctionApi.V1_1_0
{
	public class InspectionFunctionApiComponent : SyritiaComponent, IInspectionFunctionSourceProvider
	{
		private readonly ILogger logger;
		public InspectionFunctionApiComponent()
		{
			logger = new Logger();
		}

		/// <summary>
		/// Because this is an iterator, the ArgumentException below is raised on the first
		/// MoveNext, not when the method is called.
		/// </summary>
		public IEnumerable<InspectionFunctionsSource> GetInspectionFunctionsSources(string inspectionFunctionsRootPath)
		{
			if (string.IsNullOrEmpty(inspectionFunctionsRootPath))
			{
				throw new ArgumentException("Argument is null or empty", "inspectionFunctionsRootPath");
			}
			logger.WriteInfo("Get inspection function sources for API version 1.1.0");
			// The explicit array cast throws if the stored configuration has another type; this
			// happens outside the per-component try, so it ends the enumeration.
			ComponentReferenceConfiguration[] componentReferenceConfigurations = (ComponentReferenceConfiguration[])base.ConfigurationService.ReadConfiguration("Syritia.SyritiaComponentFramework.Components");
			// Holds the locations already handled, so several components from the same assembly
			// produce only one source.
			List<string> evaluatedAssemblies = new List<string>();
			Type inspectionFunctionType = typeof(InspectionFunction);
			if (componentReferenceConfigurations == null || !componentReferenceConfigurations.Any<ComponentReferenceConfiguration>())
			{
				logger.WriteInfo("No component reference configurations could be found for API version 1.1.0");
				yield break;
			}
			foreach (ComponentReferenceConfiguration componentReferenceConfiguration in componentReferenceConfigurations)
			{
				InspectionFunctionsSource inspectionFunctionsSource = null;
				try
				{
					System.ComponentModel.IComponent component = base.ComponentFramework.GetComponent(componentReferenceConfiguration.Name);
					if (component == null)
					{
						logger.WriteInfo("Component '" + componentReferenceConfiguration.Name + "' could not be fetched from component framework with hashcode '" + base.ComponentFramework.GetHashCode() + "'.");
						continue;
					}
					Assembly assembly = Assembly.GetAssembly(component.GetType());
					string assemblyLocation = assembly.Location;
					// The prefix test ignores case: with root "C:\Funcs", location
					// "c:\funcs\A.dll" passes while "D:\Other\B.dll" is skipped.
					if (evaluatedAssemblies.Contains(assemblyLocation) || !assembly.Location.ToLowerInvariant().StartsWith(inspectionFunctionsRootPath.ToLowerInvariant()))
					{
						logger.WriteInfo("Evaluated assembly with location '" + assembly.Location + "' contains '" + assemblyLocation + "' or does not start with '" + inspectionFunctionsRootPath + "'. Assembly is skipped.");
						continue;
					}
					// Recorded before scanning, so an assembly whose scan throws is not scanned
					// again for later components.
					evaluatedAssemblies.Add(assemblyLocation);
					// GetTypes can throw for assemblies with unloadable types; the catch below
					// logs it and that assembly yields nothing.
					List<Type> inspectionFunctionTypes = (from type in assembly.GetTypes()
						where (type != inspectionFunctionType) && inspectionFunctionType.IsAssignableFrom(type)
						select type).ToList();
					if (inspectionFunctionTypes.Any())
					{
						List<InspectionFunction> inspectionFunctions = GetInspectionFunctions(inspectionFunctionTypes).ToList();
						if (inspectionFunctions.Any())
						{
							inspectionFunctionsSource = new InspectionFunctionsSource(assemblyLocation, inspectionFunctions);
							logger.WriteInfo("Found functions:");
							foreach (InspectionFunction inspectionFunction in inspectionFunctions)
							{
								logger.WriteInfo(inspectionFunction.Name);
							}
						}
						else
						{
							logger.WriteInfo("There are no inspection functions within assembly '" + assembly.FullName + "'.");
						}
					}
					else
					{
						logger.WriteInfo("There are no inspection function derived types within assembly '" + assembly.FullName + "'.");
					}
				}
				catch (Exception ex)
				{
					logger.WriteError(ex.ToString());
				}
				if (inspectionFunctionsSource != null)
				{
					yield return inspectionFunctionsSource;
				}
			}
		}

		/// <summary>
		/// Instantiates each type through its public parameterless constructor. Types lacking one
		/// are logged and skipped, and creation failures are logged and skipped, so one bad type
		/// never stops the rest. A null input yields nothing.
		/// </summary>
		private static IEnumerable<InspectionFunction> GetInspectionFunctions(IEnumerable<Type> derivedTypes)
		{
			if (derivedTypes == null)
			{
				yield break;
			}
			foreach (Type derivedType in derivedTypes)
			{
				InspectionFunction func = null;
				try
				{
					if (derivedType.GetConstructor(Type.EmptyTypes) == null)
					{
						string errorMessage = Resources.Resources.GetInspectionFunctionsSourcesConstructorErrorMessage.FormatCurrent(derivedType.FullName);
						DebugLogger.WriteError("General", errorMessage);
						continue;
					}
					// The as cast gives null for an object that is not an InspectionFunction, and
					// such results are dropped by the check below.
					func = (Activator.CreateInstance(derivedType) as InspectionFunction);
				}
				catch (Exception ex)
				{
					DebugLogger.WriteError("General", ex, Resources.Resources.GetInspectionFunctionsSourcesExceptionTitle);
				}
				if (func != null)
				{
					yield return func;
				}
			}
		}
	}
}
