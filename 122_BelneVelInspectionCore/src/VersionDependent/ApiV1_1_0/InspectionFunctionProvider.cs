/*
 * Builds and caches the list of inspection functions for API version 1.1.0. The constructor first
 * checks the framework and that the directory exists. The first call of GetAllInspectionFunctions
 * then collects the functions of every source the 1.1.0 source provider component returns for that
 * directory. It appends a project-file function and, in DEBUG builds only, a script function that
 * receives the framework's object store. Later calls return the cached list without asking the
 * framework again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.InspectionCore.VersionDependent.ApiV1_1_0.Contracts;
using BelneVel.InspectionCoreFunctions.VersionDependent.ApiV1_1_0;
using BelneVel.InspectionFunctionApi.V1_1_0.Contracts;

namespace BelneVel.InspectionCore.VersionDependent.ApiV1_1_0
{
    using Syritia.ObjectStore;
    using System.IO;

    public class InspectionFunctionProvider : IInspectionFunctionProvider
    {
        #region Fields

        private const string InspectionLogCategory = "Inspection";
        private readonly ISyritiaComponentFramework componentFramework;
        private readonly string inspectionFunctionDirectory;


        #endregion Fields

        #region Constructors

        /// <summary>
        /// A null framework or directory throws ArgumentNullException, and a path that is not an
        /// existing directory throws ArgumentException, so the directory must exist when the
        /// provider is created.
        /// </summary>
        public InspectionFunctionProvider([NotNull] ISyritiaComponentFramework componentFramework, string inspectionFunctionDirectory)
        {
            if(componentFramework == null)
            {
                throw new ArgumentNullException(nameof(componentFramework));
            }
            if(inspectionFunctionDirectory == null)
            {
                throw new ArgumentNullException(nameof(inspectionFunctionDirectory));
            }
            if(!Directory.Exists(inspectionFunctionDirectory))
            {
                throw new ArgumentException("The inspection Function directory '{0}' does not exist!".FormatInvariant(inspectionFunctionDirectory));
            }
            DebugLogger.WriteInfo(InspectionLogCategory, "API version 1.1.0 dependent inspection function provider uses component framework with hashcode '" + componentFramework.GetHashCode() + "'.");
            this.componentFramework = componentFramework;
            this.inspectionFunctionDirectory = inspectionFunctionDirectory;
        }

        #endregion Constructors

        #region Non-Public Methods

        private IEnumerable<InspectionFunctionsSource> GetInspectionFunctionsSources()
        {
            // Looked up by name and cast with as, so a missing component or one of another type
            // yields null, and the list then holds only the functions this class adds itself.
            var inspectionFunctionSourceProvider = componentFramework.GetComponent("BelneVel.InspectionFunctionApi.V1_1_0.InspectionFunctionApiComponent") as IInspectionFunctionSourceProvider;
            if(inspectionFunctionSourceProvider == null)
            {
                DebugLogger.WriteInfo(InspectionLogCategory, "API version 1.1.0: Inspection function source provider is null.");
                return Enumerable.Empty<InspectionFunctionsSource>();
            }

            return inspectionFunctionSourceProvider.GetInspectionFunctionsSources(inspectionFunctionDirectory);
        }

        #endregion Non-Public Methods

        #region IInspectionFunctionProvider Members

        /// <summary>
        ///     Gets all inspection functions (build-in, build by user ,build externally).
        /// </summary>
        /// <returns>A list of all inspection functions</returns>
        public IList<InspectionFunction> GetAllInspectionFunctions()
        {
            // Loading happens only while the field is null. Every later call returns the same list
            // instance, including any changes callers made to it.
            if(apiV110InspectionFunctions == null)
            {
                IEnumerable<InspectionFunctionsSource> inspectionFunctionsSources = GetInspectionFunctionsSources();
                // Example: sources with 3 and 2 functions give 5 entries. The project-file
                // function makes 6, and a DEBUG build adds the script function for 7.
                apiV110InspectionFunctions = inspectionFunctionsSources.SelectMany(source => source.InspectionFunctions).ToList();

                // Add 1.1.0 speciifc build-in inspection functions
                InspectProjectFilesFunction inspectProjectFiles = new InspectProjectFilesFunction();
                apiV110InspectionFunctions.Add(inspectProjectFiles);

                // Must run after the field has been assigned, because the method adds straight to
                // that list.
                AddScriptFunction();
            }

            return apiV110InspectionFunctions;
        }

        /// <summary>
        /// With Conditional("DEBUG"), the compiler removes calls to this method wherever DEBUG is
        /// not defined, so builds without DEBUG never contain the script function.
        /// </summary>
        [Conditional("DEBUG")]
        private void AddScriptFunction()
        {
            // A direct cast: a service of another type throws InvalidCastException, while a null
            // result is passed on to the function's constructor.
            var objectStore = (IObjectStore)componentFramework.GetService(typeof(IObjectStore));
            var inspectWithScript = new InspectWithScriptFunction(objectStore);
            apiV110InspectionFunctions.Add(inspectWithScript);
        }

        /// <summary>
        /// Null until the first GetAllInspectionFunctions call and never reset afterwards.
        /// </summary>
        private IList<InspectionFunction> apiV110InspectionFunctions = null;

        #endregion IInspectionFunctionProvider Members
    }
}
