/*
 * Finds inspection functions for API version 0.2.0. It walks the components listed in the
 * component framework configuration, maps each one to the assembly that defines it, and keeps only
 * assemblies whose file location lies under a given root path. Each kept assembly is scanned for
 * types assignable to InspectionFunction, and those with a public parameterless constructor are
 * instantiated. Every assembly that yields at least one instance becomes one
 * InspectionFunctionsSource. Both methods are lazy iterators, so nothing is read, loaded or
 * created until the caller enumerates. A failure while handling one configuration or one type is
 * logged and only that item is skipped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Syritia.Components;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.InspectionFunctionApi.V0_2_0.Contracts;
using BelneVel.InspectionFunctionApi.V0_2_0.Resources;

namespace BelneVel.InspectionFunctionApi.V0_2_0
{
    public class InspectionFunctionApiComponent : SyritiaComponent, IInspectionFunctionSourceProvider
    {
        #region Private Fields

        private readonly ILogger logger;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionFunctionApiComponent"/> class.
        /// </summary>
        public InspectionFunctionApiComponent()
        {
            this.logger = new Logger();
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Gets the inspection functions sources from all references of the assembly
        /// that could contain inspection functions.
        /// </summary>
        /// <param name="inspectionFunctionsRootPath">The root path of the inspection functions.</param>
        /// <returns>The read-only list of inspection functions sources.</returns>
        /// <exception cref="ArgumentException">Thrown if argument is null or empty.</exception>
        public IEnumerable<InspectionFunctionsSource> GetInspectionFunctionsSources(string inspectionFunctionsRootPath)
        {
            // This method is an iterator, so the argument check runs only when enumeration starts,
            // not at the call itself.
            if (string.IsNullOrEmpty(inspectionFunctionsRootPath))
            {
                throw new ArgumentException("Argument is null or empty", "inspectionFunctionsRootPath");
            }

            this.logger.WriteInfo("Get inspection function sources for API version 0.2.0");

            // The direct cast throws if the stored configuration is not a
            // ComponentReferenceConfiguration array. It sits outside the per-component try, so
            // such a failure ends the enumeration.
            ComponentReferenceConfiguration[] configurations = (ComponentReferenceConfiguration[])base.ConfigurationService.ReadConfiguration("Syritia.SyritiaComponentFramework.Components");
            // Holds the locations of assemblies already scanned, so several components defined in
            // one assembly produce a single source instead of duplicates.
            List<string> evaluatedAssemblies = new List<string>();
            Type inspectionFunctionType = typeof(InspectionFunction);

            if (configurations == null ||
                !configurations.Any())
            {
                this.logger.WriteInfo("No component reference configurations could be found for API version 0.2.0");
                yield break;
            }

            foreach (ComponentReferenceConfiguration configuration in configurations)
            {
                InspectionFunctionsSource inspectionFunctionsSource = null;
                // The source is only assigned inside this try and is yielded after it, because C#
                // does not allow yield return inside a try block that has a catch clause. Any
                // exception leaves the source null, so that component is skipped.
                try
                {
                    IComponent component = base.ComponentFramework.GetComponent(configuration.Name);
                    if (component == null)
                    {
                        this.logger.WriteInfo("Component '" + configuration.Name + "' could not be fetched from component framework with hascode '" + base.ComponentFramework.GetHashCode() + "'.");
                        continue;
                    }

                    Assembly assembly = Assembly.GetAssembly(component.GetType());
                    string assemblyLocation = assembly.Location;

                    // The root path test is a case-insensitive plain prefix match. With root
                    // C:\Funcs, both c:\funcs\A.dll and C:\FuncsExtra\B.dll pass.
                    if (evaluatedAssemblies.Contains(assemblyLocation) ||
                        !assembly.Location.ToLowerInvariant().StartsWith(inspectionFunctionsRootPath.ToLowerInvariant()))
                    {
                        this.logger.WriteInfo("Evaluated assembly with location '" + assembly.Location + "' contains '" + assemblyLocation + "' or does not start with '" + inspectionFunctionsRootPath + "'. Assembly is skipped.");
                        continue;
                    }

                    // The location is recorded only after it passes both checks, so an assembly
                    // outside the root is checked and skipped again for each of its components.
                    evaluatedAssemblies.Add(assemblyLocation);

                    // GetTypes throws if some types cannot be loaded, and the catch below turns
                    // that into a logged skip of the whole assembly. Abstract subclasses also
                    // match this filter; they are dropped in GetInspectionFunctions because they
                    // cannot be constructed.
                    List<Type> derivedTypes = assembly.GetTypes().Where(type => type != inspectionFunctionType && inspectionFunctionType.IsAssignableFrom(type)).ToList();
                    if (derivedTypes.Any())
                    {
                        // The list is built here so the source holds fixed instances. Passing the
                        // lazy sequence instead would create new function objects every time the
                        // source's list is enumerated.
                        List<InspectionFunction> functions = GetInspectionFunctions(derivedTypes).ToList();
                        if (functions.Any())
                        {
                            inspectionFunctionsSource = new InspectionFunctionsSource(assemblyLocation, functions);
                        }
                        else
                        {
                            this.logger.WriteInfo("There are no inspection functions within assembly '" + assembly.FullName + "'.");
                        }
                    }
                    else
                    {
                        this.logger.WriteInfo("There are no inspection function derived types within assembly '" + assembly.FullName + "'.");
                    }
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError("General", ex);
                }

                if (inspectionFunctionsSource != null)
                {
                    yield return inspectionFunctionsSource;
                }
            }
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Iterates over the derived types and instantiates them if they are valid.
        /// </summary>
        /// <param name="derivedTypes">The derived types.</param>
        /// <returns>The inspection functions that could be fetched.</returns>
        private static IEnumerable<InspectionFunction> GetInspectionFunctions(IEnumerable<Type> derivedTypes)
        {
            // A null sequence yields nothing instead of throwing.
            if (derivedTypes == null)
            {
                yield break;
            }

            foreach (Type derivedType in derivedTypes)
            {
                // Stays null when creation throws, so both the failure and success paths reach the
                // single yield below. That yield sits outside the try for the same language reason
                // as in the caller.
                InspectionFunction inspectionFunction = null;
                try
                {
                    // GetConstructor with Type.EmptyTypes finds only a public parameterless
                    // instance constructor. Types whose constructors all take arguments or are
                    // protected, as InspectionFunction's own are, are logged and skipped.
                    if (derivedType.GetConstructor(Type.EmptyTypes) == null)
                    {
                        string message =
                            Resources.Resources.GetInspectionFunctionsSourcesConstructorErrorMessage.FormatCurrent(
                                derivedType.FullName);
                        DebugLogger.WriteError("General", message);
                        continue;
                    }

                    // ReSharper disable once AssignNullToNotNullAttribute
                    inspectionFunction = Activator.CreateInstance(derivedType) as InspectionFunction;
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(
                        "General",
                        ex,
                        Resources.Resources.GetInspectionFunctionsSourcesExceptionTitle);
                }

                if (inspectionFunction != null)
                {
                    yield return inspectionFunction;
                }
            }
        }

        #endregion
    }
}
