/*
 * Checks a controller's secondary configuration and, when it does not match, reports one error
 * with one repair option. Analyze asks the match object first. On a mismatch it picks one of two
 * resource message keys by the controller's firmware version. It then yields an error whose
 * solution carries the field-bus node returned by that match. The solution's callback removes that
 * node inside an object-store transaction and also removes its DTM proxy from the FDT container.
 */
using System;
using System.Collections.Generic;
using Syritia.Fdt.Container;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Common.ResourceAccess;
using BelneVel.ProjectAnalysis.Analyzers;
using BelneVel.ProjectAnalysis.Contracts;
using BelneVel.SafetyConfig.Common.BusConfiguration;

namespace BelneVel.SafetyConfig.Analyzers {
    /// <summary>
    ///     Analyzer for the KRC4 secondary configuration of a controller
    /// </summary>
    [ExcludeFromAutomaticTest]
    public class Krc4SecondaryVersionAnalyzer : AnalyzerBase<IDeviceController> {
        private const string ErrorInvalidKrc4SecondaryConfiguration = "Error_InvalidKRC4SecondaryConfiguration";
        private const string ErrorInvalidKrc4SecondarySafetyInterface = "Error_InvalidKRC4SecondarySafetyInterface";
        private const string RemoveKRC4Secondary = "RemoveKRC4Secondary";
        private readonly ISyritiaFdtContainer fdtContainer;
        private readonly IKrc4SecondaryControllerMatch krc4SecondaryControllerMatch;
        private IIndexedResourceAccessor safetyWorkVisualResources;

        /// <summary>
        ///     Constructor
        /// </summary>
        public Krc4SecondaryVersionAnalyzer(ISyritiaFdtContainer fdtContainer) {
            // The match logic is created here, while the resource accessor is left null and built
            // lazily on first use.
            this.fdtContainer = fdtContainer;
            krc4SecondaryControllerMatch = new Krc4SecondaryControllerMatch();
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        internal Krc4SecondaryVersionAnalyzer(IKrc4SecondaryControllerMatch krc4SecondaryControllerMatch, IIndexedResourceAccessor indexedResourceAccessor, ISyritiaFdtContainer fdtContainer) {
            // Takes the match logic and resource accessor from the caller instead of creating
            // them.
            this.krc4SecondaryControllerMatch = krc4SecondaryControllerMatch;
            safetyWorkVisualResources = indexedResourceAccessor;
            this.fdtContainer = fdtContainer;
        }

        /// <summary>
        /// Created on first use and cached in the field; an accessor passed to the internal
        /// constructor is used unchanged.
        /// </summary>
        private IIndexedResourceAccessor SafetyResources => safetyWorkVisualResources ?? (safetyWorkVisualResources = new FrameworkResourceAccessor("SafetyConfig"));

        /// <summary>
        ///     Analyze the object
        /// </summary>
        public override IEnumerable<AnalyzerResult> Analyze(IDeviceController objectToAnalyze) {
            // A match ends the sequence with no results; on a mismatch the out node is still
            // passed to the solution below.
            if (krc4SecondaryControllerMatch.Krc4SecondaryMatchesController(objectToAnalyze, out IFieldBusNode fsoEFieldBusNode)) {
                yield break;
            }

            string key = ErrorInvalidKrc4SecondaryConfiguration;
            string result = SafetyResources.GetString(this, key);
            // A null or unparsable firmware string makes this constructor throw, and since Analyze
            // is an iterator that happens only when results are enumerated.
            var firmwareVersion = new Version(objectToAnalyze.FirmwareVersion);
            // Example: 8.3.1 lies in [8.0.0, 8.7.6) and gets the safety-interface message, while
            // 8.7.6 or 7.9 keeps the general one.
            if (firmwareVersion >= new Version(8, 0, 0) && firmwareVersion < new Version(8, 7, 6)) {
                key = ErrorInvalidKrc4SecondarySafetyInterface;
                result = SafetyResources.GetString(this, key);
            }

            yield return AnalyzerResult.Error(this, key, result, new[] {GetSolutions(fsoEFieldBusNode)});
        }

        private bool RemoveKrc4Secondary(object arg) {
            // Any argument that is not a field-bus node counts as done and returns true without
            // changes.
            if (!(arg is IFieldBusNode fsoEFieldBusNode)) {
                return true;
            }

            bool result = true;
            // Node removal and proxy cleanup share one transaction, closed by EndUpdate; the
            // result is false only if the container rejects removing a found proxy.
            using (var osTrans = new OsTrans(fsoEFieldBusNode)) {
                fsoEFieldBusNode.Remove();
                IDtmProxy dtmProxyBySystemTag = fdtContainer.GetDtmProxyBySystemTag(fsoEFieldBusNode.SystemTag);
                if (dtmProxyBySystemTag != null) {
                    result = fdtContainer.RemoveChild(dtmProxyBySystemTag);
                }

                osTrans.EndUpdate();
            }

            return result;
        }

        private IEnumerable<Solution> GetSolutions(IFieldBusNode fsoEFieldBusNode) {
            // Pairs the localized removal label with the removal callback and the node it acts on.
            yield return new Solution(SafetyResources.GetString(this, RemoveKRC4Secondary), RemoveKrc4Secondary, fsoEFieldBusNode);
        }
    }
}
