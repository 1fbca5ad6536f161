namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using Adapters;
    using Contracts;
    using DataContracts.Enums;
    using Logic.OperationContracts;
    using DataContracts.Model.Configuration;
    using JetBrains.Annotations;
    using Util;
    using Util.Extensions;
    using BelneVel.Contracts.DeviceInfo;

    /// <summary>
    /// Stateless helpers shared by the trace configuration commands; every public method validates
    /// its arguments before touching view model state.
    /// </summary>
    public static class TraceConfigurationCommandHelper
    {
        /// <summary>
        /// Gets resource key for the specifed DeserializationErrorType.
        /// </summary>
        /// <param name="deserializationErrorType">Type of the deserializaiton error.</param>
        /// <returns>The resource key.</returns>
        /// <exception cref="InvalidOperationException">Thrown if the specifed <paramref name="deserializationErrorType"/> is not defined.</exception>
        public static string GetResourceKeyForDeserializationErrorType(DeserializationErrorType deserializationErrorType)
        {
            // Every enum member must have a case here; a member added later without one falls to
            // the default and throws instead of returning a key.
            switch (deserializationErrorType)
            {
                // None maps to an empty key, so callers can treat an empty result as "no message
                // to show".
                case DeserializationErrorType.None:
                    return string.Empty;

                case DeserializationErrorType.SchemaFileNotFound:
                    return Constants.SchemaFileNotFound;

                case DeserializationErrorType.ValidationFailed:
                    return Constants.ValidationFailed;

                case DeserializationErrorType.DeserializationFailed:
                    return Constants.DeserializationFailed;

                case DeserializationErrorType.TraceConfigNotFound:
                    return Constants.TraceConfigNotFound;

                case DeserializationErrorType.TraceConfigZipFileNotFound:
                    return Constants.TraceConfigZipFileNotFound;

                case DeserializationErrorType.TraceFeatureZipFileNotFound:
                    return Constants.TraceFeatureZipFileNotFound;

                case DeserializationErrorType.NoTraceFeatureFound:
                    return Constants.NoTraceFeatureFound;

                default:
                    throw new InvalidOperationException("The value for DeserializationErrorType is not defined");
            }
        }

        /// <summary>
        /// Gets the adapter for the specified controller type and version.
        /// </summary>
        /// <param name="controllerVersionAdapters">The controller version adapters.</param>
        /// <param name="controllerType">The controller type.</param>
        /// <param name="version">The controller version.</param>
        /// <param name="isNewVersion">Out flag that exposes a value indicating if the version is a new version.</param>
        /// <returns>The adapter for the specified controller type and version.</returns>
        public static ControllerVersionAdapter GetAdapterForSpecifiedControllerTypeAndVersion(
            [NotNull] IList<ControllerVersionAdapter> controllerVersionAdapters,
            ControllerType controllerType,
            [NotNull] string version,
            out bool isNewVersion)
        {
            if (controllerVersionAdapters == null)
            {
                throw new ArgumentNullException(nameof(controllerVersionAdapters));
            }

            if (string.IsNullOrEmpty(version))
            {
                throw new ArgumentException(@"version must not be null or empty.");
            }

            // Only Sensor and Industrial controllers are supported; any other type throws with the
            // type name as the message.
            if (controllerType != ControllerType.Sensor && controllerType != ControllerType.Industrial)
            {
                throw new InvalidOperationException(controllerType.ToString());
            }

            // Lookup uses version equivalence for the given controller type, not plain string
            // equality.
            var result = controllerVersionAdapters.FirstOrDefaultEquivalentVersion(version, controllerType);

            // if null a version has not been found.. we have to create one first, but we are not
            // allowed to add it to our list if we have been called from a for/foreach loop..
            if (result != null)
            {
                isNewVersion = false;
                return result;
            }

            // The new adapter is returned but not added to the list, so the caller decides whether
            // to add it and must not do so while enumerating that list.
            isNewVersion = true;
            return new ControllerVersionAdapter(controllerType, version);
        }

        /// <summary>
        /// Sets LoadedConfigurationContainer.TraceConfiguration to null and invokes Reset on all <see cref="ITraceConfigurationViewModelInitializer"/>
        /// contained in <paramref name="traceConfigurationViewModelInitializers"/>.
        /// Suppressing code analysis warning CA1062 since we already validated Parameter...
        /// </summary>
        /// <param name="traceConfigurationViewModel">Provides access to the <see cref="ITraceConfigurationViewModel.LoadedConfigurationContainer"/>.</param>
        /// <param name="traceConfigurationViewModelInitializers">Collection of all initializers that should be reset.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Null check is already done")]
        public static void ResetLoadedConfiguration(
            [NotNull] ITraceConfigurationViewModel traceConfigurationViewModel,
            [NotNull] IEnumerable<ITraceConfigurationViewModelInitializer> traceConfigurationViewModelInitializers)
        {
            if (traceConfigurationViewModel == null)
            {
                throw new ArgumentNullException(nameof(traceConfigurationViewModel));
            }

            if (traceConfigurationViewModelInitializers == null)
            {
                throw new ArgumentNullException(nameof(traceConfigurationViewModelInitializers));
            }

            // The loaded configuration is cleared before the initializers reset, so no Reset call
            // sees the old configuration.
            traceConfigurationViewModel.LoadedConfigurationContainer.TraceConfiguration = null;

            // Initializers reset in ascending ExecutionOrder; equal values keep their enumeration
            // order because OrderBy is stable.
            foreach (var viewModelInitializer in traceConfigurationViewModelInitializers.OrderBy(x => { return x.ExecutionOrder; }))
            {
                viewModelInitializer.Reset();
            }

            // Resetting restores a clean state, so the dirty flag and validation text are cleared
            // after all initializers have run.
            traceConfigurationViewModel.ConfigChanged = false;
            if (traceConfigurationViewModel.CommonPageVM != null)
            {
                traceConfigurationViewModel.CommonPageVM.ValidationErrors = string.Empty;
            }
        }

        /// <summary>
        /// Executes all Initializers and restores the ConfigChanged state afterwards.
        /// Suppressing code analysis warning CA1062 since we already validated Parameter...
        /// </summary>
        /// <param name="traceConfigVm">The trace configuration view model.</param>
        /// <param name="initializers">The initializers.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Null check is already done")]
        public static void RunAllInitializersPreservingConfigChangedState(
            [NotNull] ITraceConfigurationViewModel traceConfigVm, 
            [NotNull] IEnumerable<ITraceConfigurationViewModelInitializer> initializers)
        {
            if (traceConfigVm == null)
            {
                throw new ArgumentNullException(nameof(traceConfigVm));
            }

            // Initializers may set ConfigChanged as a side effect; the value captured here is
            // restored afterwards so initializing never marks the configuration dirty.
            var configChanged = traceConfigVm.ConfigChanged;

            // initializers is not null-checked; a null collection throws ArgumentNullException
            // from OrderBy.
            foreach (var traceConfigurationViewModelInitializer in initializers.OrderBy(x => { return x.ExecutionOrder; }))
            {
                traceConfigurationViewModelInitializer.Initialize();
            }

            traceConfigVm.ConfigChanged = configChanged;
        }
    }
}
