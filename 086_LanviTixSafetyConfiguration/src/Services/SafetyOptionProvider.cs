/*
 * Reports which safety option package each controller has and announces changes to it. Reads go
 * through a per-controller cache, filled from the controller's option descriptions on a miss.
 * Install and remove notifications from the controller option package events handler overwrite the
 * cache entry and then raise SafetyOptionsChanged. A controller with no recognised safety option
 * gets a StandardSafetyPackage rather than null. An option counts as a safety option when its
 * identifier exactly matches the name of a SafetyOptionType other than None.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;
using LanviTix.SafetyConfiguration.OptionHandling;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.ControllerOptionPackageEventsImplementation;

namespace LanviTix.SafetyConfiguration.Services
{
    [Export(typeof(ISafetyOptionProvider))]
    public class SafetyOptionProvider : ISafetyOptionProvider
    {
        private readonly IDeviceControllerTracker controllerTracker;
        /// <summary>
        /// Keyed by the controller identifier on reads and by the path returned by the tracker on
        /// notifications.
        /// </summary>
        private readonly SafetyOptionCache cache = new SafetyOptionCache();

        private readonly IEnumerable<string> safetyOptionIdentifiers = Enum.GetValues(typeof(SafetyOptionType)).Cast<SafetyOptionType>()
            .Where(val => val != SafetyOptionType.None)
            .Select(val => SafetyOptionTypeConverter.ToName(val));

        [ImportingConstructor]
        public SafetyOptionProvider(
            [Import] IDeviceControllerTracker controllerTracker)
        {
            this.controllerTracker = controllerTracker;
            // The composition constructor subscribes to the shared singleton events handler.
            ControllerOptionPackageEventsHandler.Instance.ControllerOptionPackageOperationExecuted += OnControllerOptionPackageOperationExecuted;
        }

        /// <summary>
        /// Takes the events handler as a parameter, so a source other than the singleton can be
        /// supplied.
        /// </summary>
        internal SafetyOptionProvider(IDeviceControllerTracker controllerTracker, IControllerOptionPackageEventsHandler optionEventsHandler)
        {
            this.controllerTracker = controllerTracker;
            optionEventsHandler.ControllerOptionPackageOperationExecuted += OnControllerOptionPackageOperationExecuted;
        }

        public event EventHandler<SafetyOptionChangedEventArgs> SafetyOptionsChanged;

        public ISafetyOptionPackage GetInstalledSafetyOptionPackage(string controllerId)
        {
            // A cached package is returned as it is; on a miss the controller is read and the
            // result, which is never null, is stored.
            ISafetyOptionPackage option = cache.Get(controllerId);

            if (!(option is null))
            {
                return option;
            }

            option = GetCurrentOptionFromController(controllerId);
            cache.Set(controllerId, option);
            return option;
        }

        public bool IsSafetyOptionPackageInstalled(SafetyOptionType optionType, string controllerId)
            => GetInstalledSafetyOptionPackage(controllerId).SafetyOptionType.Equals(optionType);

        private static ISafetyOptionPackage CreateSafetyOption(SafetyOptionType safetyOptionType, Version optionVersion)
        {
            // None, and any value without its own case, falls back to StandardSafetyPackage, which
            // takes no version.
            switch (safetyOptionType)
            {
                case SafetyOptionType.Safe_Operation:
                    return new SafeOperation(optionVersion);
                case SafetyOptionType.Safe_Range_Monitoring:
                    return new SafeRangeMonitoring(optionVersion);
                case SafetyOptionType.Safe_Single_Brake:
                    return new SafeSingleBrake(optionVersion);
                case SafetyOptionType.Safe_Velocity_Monitoring:
                    return new SafeVelocityMonitoring(optionVersion);
                default:
                    return new StandardSafetyPackage();
            }
        }

        private ISafetyOptionPackage GetCurrentOptionFromController(string controllerId)
        {
            // The first option description that parses as a safety option wins; later descriptions
            // are not examined.
            foreach (IOptionDescription option in controllerTracker.GetDeviceControllerDto(controllerId).Options)
            {
                if (TryParseSafetyOptionDescription(option, out SafetyOptionType safetyOptionType, out Version optionVersion))
                {
                    return CreateSafetyOption(safetyOptionType, optionVersion);
                }
            }
            return CreateSafetyOption(SafetyOptionType.None, null);
        }

        private void InvokeSafetyOptionChangedEvent(string controllerId, bool isUpdate)
        {
            // Reads the type back from the cache, so the cache entry must be set before this is
            // called.
            var args = new SafetyOptionChangedEventArgs(controllerId, cache.Get(controllerId).SafetyOptionType, isUpdate);
            SafetyOptionsChanged?.Invoke(this, args);
        }

        private void OnControllerOptionPackageOperationExecuted(object sender, ControllerOptionPackageEventsArgs eventArgs)
        {
            // Operations on options that are not safety options are ignored.
            if (!TryParseSafetyOptionDescription(eventArgs.LandaliaOptionPackage.Option, out SafetyOptionType option, out Version optionVersion))
            {
                return;
            }

            string controllerPath = controllerTracker.GetControllerPath(eventArgs.DeviceController);

            // Event types other than Installed and Removed leave the cache unchanged and raise
            // nothing.
            switch (eventArgs.ControllerOptionPackageEventType)
            {
                case ControllerOptionPackageEventTypes.Installed:
                    cache.Set(controllerPath, CreateSafetyOption(option, optionVersion));
                    InvokeSafetyOptionChangedEvent(controllerPath, eventArgs.OptionPackageUpdate);
                    break;
                case ControllerOptionPackageEventTypes.Removed:
                    // A removal stores the standard package instead of clearing the entry, so
                    // later reads return it rather than rereading the controller's options.
                    cache.Set(controllerPath, CreateSafetyOption(SafetyOptionType.None, null));
                    InvokeSafetyOptionChangedEvent(controllerPath, eventArgs.OptionPackageUpdate);
                    break;
            }
        }

        private bool TryParseSafetyOptionDescription(IOptionDescription description, out SafetyOptionType safetyOptionType, out Version optionVersion)
        {
            // A null description, or an identifier that does not exactly match any safety name
            // (case matters here), yields None with a null version.
            if (description is null || !safetyOptionIdentifiers.Contains(description.Identifier))
            {
                optionVersion = null;
                safetyOptionType = SafetyOptionType.None;
                return false;
            }
            // Falls back to MinVersion when no Version is set; both may be null.
            optionVersion = description.Version ?? description.MinVersion;
            safetyOptionType = SafetyOptionTypeConverter.ToType(description.Identifier);
            return true;
        }
    }
}
