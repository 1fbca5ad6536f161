/*
 * Builds and caches the list of inspection functions for API version 1.0.0. The constructor checks
 * its inputs and that the directory exists. The first call of GetAllInspectionFunctions asks the
 * component framework for the 1.0.0 source provider component. It merges the functions of every
 * source returned for the directory into one list and appends two functions this class creates
 * itself. Later calls return that same list without reloading, so the framework component and the
 * directory are consulted only once per provider instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.InspectionCore.VersionDependent.ApiV1_0_0.Contracts;
using BelneVel.InspectionCoreFunctions.VersionDependent.ApiV1_0_0;
using BelneVel.InspectionFunctionApi.V1_0_0.Contracts;

namespace BelneVel.InspectionCore.VersionDependent.ApiV1_0_0
{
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
        /// Fails fast. A null framework or directory throws ArgumentNullException, and a path that
        /// is not an existing directory throws ArgumentException, so no provider is ever built for
        /// a missing folder.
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
            // The framework's hash code is logged so that log entries show which framework
            // instance this provider is bound to.
            DebugLogger.WriteInfo(InspectionLogCategory, "API version 1.0.0 dependent inspection function provider uses component framework with hashcode '" + componentFramework.GetHashCode() + "'.");
            this.componentFramework = componentFramework;
            this.inspectionFunctionDirectory = inspectionFunctionDirectory;
        }

        #endregion Constructors

        #region IInspectionFunctionProvider Members

        /// <summary>
        ///     Gets all inspection functions (build-in, build by user ,build externally).
        /// </summary>
        /// <returns>A list of all inspection functions</returns>
        public IList<InspectionFunction> GetAllInspectionFunctions()
        {
            // The list is built only while the field is still null. Afterwards the same instance
            // is returned, so changes a caller makes to it are seen by every later caller.
            if(apiV100InspectionFunctions == null)
            {
                IEnumerable<InspectionFunctionsSource> inspectionFunctionsSources = GetInspectionFunctionsSources();
                // Example: two sources holding 3 and 2 functions give 5 entries here, and the two
                // functions added below make 7. With no source provider, the list holds only those
                // 2.
                apiV100InspectionFunctions = inspectionFunctionsSources.SelectMany(source => source.InspectionFunctions).ToList();

                // Add 1.0.0 speciifc build-in inspection functions
                var isOptionInstalledFunction = new IsSpecifiedOptionInstalledInspectionFunction();
                apiV100InspectionFunctions.Add(isOptionInstalledFunction);

                var isOptionInstalledWithVersionRangesFunction = new IsSpecifiedOptionInstalledInspectionFunctionWithVersionRanges();
                apiV100InspectionFunctions.Add(isOptionInstalledWithVersionRangesFunction);
            }
            return apiV100InspectionFunctions;
        }

        #endregion IInspectionFunctionProvider Members

        #region Non-Public Methods

        private IList<InspectionFunction> apiV100InspectionFunctions = null;

        private IEnumerable<InspectionFunctionsSource> GetInspectionFunctionsSources()
        {
            // The component is looked up by its name string and cast with as, so a missing
            // component and one of another type both end up null.
            var inspectionFunctionSourceProvider = componentFramework.GetComponent("BelneVel.InspectionFunctionApi.V1_0_0.InspectionFunctionApiComponent") as IInspectionFunctionSourceProvider;
            if(inspectionFunctionSourceProvider == null)
            {
                DebugLogger.WriteInfo(InspectionLogCategory, "API version 1.0.0: Inspection function source provider is null.");
                return Enumerable.Empty<InspectionFunctionsSource>();
            }

            return inspectionFunctionSourceProvider.GetInspectionFunctionsSources(inspectionFunctionDirectory);
        }

        #endregion Non-Public Methods
    }
}
