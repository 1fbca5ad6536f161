/*
 * Collects the inspection functions for API 0.2.0. It asks the component framework for a source
 * provider component, hands it the configured directory, and flattens the functions of every
 * returned source into one list. The constructor checks its arguments, checks that the directory
 * exists, and logs the framework's hash code. GetAllInspectionFunctions builds the list on its
 * first call and caches it in a field, so every later call returns that same list instance even if
 * the directory's contents change. When no provider can be obtained, an empty list is cached and
 * returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.InspectionCore.VersionDependent.ApiV0_2_0.Contracts;
using BelneVel.InspectionFunctionApi.V0_2_0.Contracts;

namespace BelneVel.InspectionCore.VersionDependent.ApiV0_2_0
{
    public class InspectionFunctionProvider : IInspectionFunctionProvider
    {
        private const string InspectionLogCategory = "Inspection";
        private readonly ISyritiaComponentFramework componentFramework;
        private readonly string inspectionFunctionDirectory;
        /// <summary>
        /// Null until the first GetAllInspectionFunctions call. Once assigned it is never rebuilt,
        /// and an empty result is cached the same way as a filled one.
        /// </summary>
        private IList<InspectionFunction> apiV020InspectionFunctions;

        public InspectionFunctionProvider([NotNull] ISyritiaComponentFramework componentFramework, string inspectionFunctionDirectory)
        {
            if (componentFramework == null)
            {
                throw new ArgumentNullException("componentFramework");
            }

            if (inspectionFunctionDirectory == null)
            {
                throw new ArgumentNullException("inspectionFunctionDirectory");
            }

            // The directory is checked only here, while its contents are read lazily on first use,
            // so the check does not cover later changes to the directory.
            if (!Directory.Exists(inspectionFunctionDirectory))
            {
                throw new ArgumentException("The inspection Function directory '{0}' does not exist!".FormatInvariant(inspectionFunctionDirectory));
            }

            DebugLogger.WriteInfo(InspectionLogCategory, "API version 0.2.0 dependent inspection function provider uses component framework with hashcode '" + componentFramework.GetHashCode() + "'.");

            this.componentFramework = componentFramework;
            this.inspectionFunctionDirectory = inspectionFunctionDirectory;
        }

        public IList<InspectionFunction> GetAllInspectionFunctions()
        {
            if (apiV020InspectionFunctions == null)
            {
                var inspectionFunctionsSources = GetInspectionFunctionsSources();
                // SelectMany plus ToList concatenates in source order. For example, sources with 2
                // and 3 functions give one list of 5: the first source's 2 followed by the
                // second's 3.
                apiV020InspectionFunctions =
                    inspectionFunctionsSources.SelectMany(source => source.InspectionFunctions).ToList();
            }

            return apiV020InspectionFunctions;
        }

        private IEnumerable<InspectionFunctionsSource> GetInspectionFunctionsSources()
        {
            // The as cast turns a component that does not implement
            // IInspectionFunctionSourceProvider into null, so such a component takes the same
            // empty-result path as a null return.
            var reporter = componentFramework.GetComponent("BelneVel.InspectionFunctionApi.V0_2_0.InspectionFunctionApiComponent") as IInspectionFunctionSourceProvider;
            if (reporter == null)
            {
                DebugLogger.WriteInfo(InspectionLogCategory, "API version 0.2.0: Inspection function source provider is null.");
                // An empty sequence rather than null lets the caller's SelectMany run, so an empty
                // list gets cached.
                return Enumerable.Empty<InspectionFunctionsSource>();
            }

            return reporter.GetInspectionFunctionsSources(inspectionFunctionDirectory);
        }
    }
}
