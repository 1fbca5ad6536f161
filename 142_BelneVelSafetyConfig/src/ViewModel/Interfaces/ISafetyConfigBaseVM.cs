/*
 * Contract of the safety configuration view model. Through its base interfaces it is also a
 * disposable view model, a source of dynamic data access and a configuration descriptor. Its
 * members cover initialization with a mediator and product and machine data services, and reading
 * project, device and option state. They also cover plausibility checks, machine data comparison
 * and import, and parameter file export. Teardown goes through DisconnectFromProject, Uninitialize
 * and Dispose. Findings, exceptions and axis defaults reach listeners through three events.
 */
using System;
using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.ViewModel;
using BelneVel.CoreUtil.Attributes;
using BelneVel.CoreUtil.Logging;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.Scid;
using BelneVel.SafetyConfig.MachineData;
using BelneVel.SafetyConfig.SafetyProducts;
using BelneVel.SafetyConfig.ViewModel.MachineDataModel;
using BelneVel.AtomsServices.Interfaces.Safety;

namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface ISafetyConfigBaseVM : IViewModel, IDisposable, IDynamicSafetyConfigDataAccess, ISafetyConfigDescriptor
    {
        event EventHandler<EventArgs<ILocalizedMessage>> AxisValueSetToDefaultEvent;

        event EventHandler<EventArgs<IList<IPlausibilityResult>>> PlausibilityErrorsEvent;

        event EventHandler<EventArgs<SafetyConfigException>> SafetyConfigExceptionEvent;

        string ControllerName { get; }

        IDeviceController DeviceController { get; }

        ISafetyDeviceManagementData DeviceManagementData { get; }

        bool IsDataInitialized { get; }

        SafetyConfigException LastException { get; }

        IList<ParameterCompareData> ParameterCompareResult { get; }

        IList<ILocalizedMessage> ParameterUpdateResult { get; }

        ISafetyConfigData ProjectData { get; }

        IScidData ScidData { get; }

        /// <summary>
        /// The new modifier hides a Resources member of the same name from a base interface, so
        /// callers that hold ISafetyConfigBaseVM get this indexed accessor.
        /// </summary>
        new IIndexedResourceAccessor Resources { get; }

        /// <summary>
        /// Installed and Option flags come in four pairs, for SafeOperation, SafeRangeMonitoring,
        /// SafeSingleBrake and SafeVelocityMonitoring. Each flag is its own get-only value.
        /// </summary>
        bool SafeOperationInstalled { get; }

        bool SafeOperationOption { get; }

        bool SafeRangeMonitoringInstalled { get; }

        bool SafeRangeMonitoringOption { get; }

        bool SafeSingleBrakeInstalled { get; }

        bool SafeSingleBrakeOption { get; }

        bool SafeVelocityMonitoringInstalled { get; }

        bool SafeVelocityMonitoringOption { get; }
        SafetyDevice SafetyControl { get; }

        string SafetyOptionInstalled { get; }

        string SafetyOptionVersion { get; }

        IIndexedResourceAccessor SafetyParametersResources { get; }

        SafetyConfigState State { get; }

        ProtocolEntry AddChangeLogEntry(string messageKey, params string[] messageParams);

        void AddValueData(IValueData valueData);

        void AssertViewModelState(SafetyConfigState expectedState);

        void CheckForParameterUpdates();

        /// <summary>
        /// Uses the same data and config directory pair as CompareMachineData, ImportMachineData,
        /// ExportBinaryParameterFile and TryResolvePlausibilityErrors. The returned list has the
        /// same type as the PlausibilityErrorsEvent payload.
        /// </summary>
        IList<IPlausibilityResult> CheckPlausibility(bool firePlausibilityEvent, string dataDirectory,
            string configDirectory);

        void CompareMachineData(string dataDirectory, string configDirectory);

        void DisconnectFromProject(bool closeSession);

        /// <summary>
        /// messageLogger is marked CanBeNull, so implementations must accept a null logger.
        /// </summary>
        void DisplayWarnings([CanBeNull] IMessageLogger messageLogger, IList<ILocalizedMessage> messages);

        void ExportBinaryParameterFile(string filePath, string dataDirectory, string configDirectory);

        void ExportXmlParameterFile(string filePath);

        void ForceControllerSpecificParameterValues();

        void ImportMachineData(string dataDirectory, string configDirectory);

        void InitSafetyConfig(ISafetyConfigMediator mediator, ISafetyProductService safetyProductService, ISafetyMachineDataService safetyMachineDataService);

        /// <summary>
        /// Differs from the overload above only by the extra doUpdate flag.
        /// </summary>
        void InitSafetyConfig(ISafetyConfigMediator mediator, bool doUpdate, ISafetyProductService safetyProductService, ISafetyMachineDataService safetyMachineDataService);

        /// <summary>
        /// Shaped as an event handler taking EventArgs&lt;string&gt;, while
        /// AxisValueSetToDefaultEvent carries an ILocalizedMessage payload.
        /// </summary>
        void OnAxisValueSetToDefault(object sender, EventArgs<string> setToDefaultInfo);

        void RaiseSafetyConfigExceptionEvent(SafetyConfigException exception, bool logException);

        void RaiseSafetyConfigExceptionEvent(SafetyConfigException exception);

        void RefreshAllowedOverwrites(bool forceAllPossible);

        void Reload();

        void ResetAllToDefaults();

        void SetControllerSpecificDefaultValues();

        void SetProductSpecificParameterValues();

        void SynchronizeMasterSlaves();

        IList<IPlausibilityResult> TryResolvePlausibilityErrors(bool firePlausibilityEvent, string dataDirectory,
            string configDirectory);

        void Uninitialize();
    }
}
