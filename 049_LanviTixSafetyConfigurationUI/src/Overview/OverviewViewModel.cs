/*
 * Holds the overview shown for one controller: display name, activation code as uppercase hex,
 * last-modified timestamp, configuration version, and the monitoring switch. SetControllerContext
 * loads these values and subscribes to that controller's configuration data access.
 * ClearControllerContext resets the values and detaches those handlers. While a context is set,
 * parameter changes, saves, and monitoring or option changes for the same controller re-read every
 * value through UpdatePropertyValues and ask SafeMonitoringLock to re-evaluate. Removing the
 * current controller clears the context.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Runtime.CompilerServices;
using System.Text;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;
using LanviTix.SafetyConfiguration.Contracts.SafeMonitoring;
using LanviTix.SafetyConfiguration.Contracts.SafetyConfigMetaData;
using LanviTix.SafetyConfiguration.UI.Properties;
using BelneVel.Interfaces.Safety;
using LanviTix.Utils.LockConditions;

namespace LanviTix.SafetyConfiguration.UI.Overview
{
    [Export(typeof(IOverviewViewModel))]
    public sealed class OverviewViewModel : PropertyChangedBase, IOverviewViewModel
    {
        private readonly ISyritiaFrameworkDataAccess syritiaFrameworkDataAccess;
        private readonly IDeviceControllerTracker controllerTracker;
        private readonly ISafetyConfigMetaDataAppService metaDataAppService;
        private readonly ISafeMonitoringAppServiceOptionProxy safeMonitoringAppService;

        private string activationCode;
        private bool activationCodeUnsaved;
        /// <summary>
        /// Null while no controller is shown. SetControllerContext and ClearControllerContext set
        /// and clear it together with dataAccess, and UpdatePropertyValues relies on dataAccess
        /// being set whenever this field is.
        /// </summary>
        private string controllerIdentifier;
        private string controllerName;
        private ISafetyConfigDataAccess dataAccess;
        private string lastModifiedTimeStamp;
        private bool safeMonitoringEnabled;
        private int version;

        [ImportingConstructor]
        public OverviewViewModel(
            [Import] ISyritiaFrameworkDataAccess syritiaFrameworkDataAccess,
            [Import] ISafeMonitoringAppServiceOptionProxy safeMonitoringAppService,
            [Import] ISafetyConfigMetaDataAppService metaDataAppService,
            [Import] IDeviceControllerTracker controllerTracker)
        {
            this.syritiaFrameworkDataAccess = syritiaFrameworkDataAccess;
            this.safeMonitoringAppService = safeMonitoringAppService;
            this.metaDataAppService = metaDataAppService;
            this.controllerTracker = controllerTracker;

            // The first condition reads controllerIdentifier each time it is evaluated. It holds
            // when no controller is shown or the controller's monitoring option evaluates false,
            // and it is combined with the shared simulation lock. Because the lambda is evaluated
            // lazily, every context change calls RaiseRequerySuggested.
            SafeMonitoringLock = new OrComposedLockCondition(new List<ILockCondition>
            {
                new LockCondition(_ => controllerIdentifier == null || !safeMonitoringAppService.EvaluateOption(controllerIdentifier), Resources.LockOptionSopOrSrmOrSsbRequired),
                SimulationLockCondition.Instance
            });

            controllerTracker.ControllerRemoved += OnControllerRemoved;

            safeMonitoringAppService.MonitoringChanged += OnSafeMonitoringChanged;
            safeMonitoringAppService.SafetyOptionsChanged += OnSafetyOptionsChanged;
        }

        public string ActivationCode
        {
            get => activationCode;
            private set
            {
                activationCode = value;
                NotifyOfPropertyChange(() => ActivationCode);
            }
        }

        public bool ActivationCodeUnsaved
        {
            get => activationCodeUnsaved;
            private set
            {
                activationCodeUnsaved = value;
                NotifyOfPropertyChange(() => ActivationCodeUnsaved);
            }
        }

        public string ControllerName
        {
            get => controllerName;
            set
            {
                controllerName = value;
                NotifyOfPropertyChange(() => ControllerName);
            }
        }

        public string LastModifiedTimeStamp
        {
            get => lastModifiedTimeStamp;
            private set
            {
                lastModifiedTimeStamp = value;
                NotifyOfPropertyChange(() => LastModifiedTimeStamp);
            }
        }

        public int Version
        {
            get => version;
            private set
            {
                version = value;
                NotifyOfPropertyChange(() => Version);
            }
        }

        public void ClearControllerContext()
        {
            // The id is cleared before SafeMonitoringEnabled is reset at the end. That setter
            // therefore finds no controller and sends nothing to the service.
            controllerIdentifier = null;
            ControllerName = string.Empty;
            ActivationCode = string.Empty;
            LastModifiedTimeStamp = string.Empty;
            Version = 0;
            // Detaching these handlers stops saves or edits on the previous controller's data from
            // refreshing this overview.
            if (dataAccess != null)
            {
                dataAccess.ParameterValueChanged -= OnParameterValueChanged;
                dataAccess.DataSaved -= OnDataSaved;
            }
            dataAccess = null;
            ActivationCodeUnsaved = false;
            SafeMonitoringLock.RaiseRequerySuggested();
            SafeMonitoringEnabled = false;
        }

        public void SetControllerContext(string controllerId)
        {
            controllerIdentifier = controllerId;
            ControllerName = controllerTracker.GetDeviceControllerDto(controllerId).DisplayName;
            ISafetyConfigMetaDataDto metaData = metaDataAppService.GetSafetyConfigMetaDataDto(controllerIdentifier);
            ActivationCode = ConvertActivationCode(metaData.ActivationCode);
            LastModifiedTimeStamp = OverviewTimeStampFormatter.AsFormattedString(metaData.LastModifiedTimeStamp);
            Version = metaData.Version;
            // Handlers on the previous data access are removed before the new one is fetched.
            // Repeated calls, even for the same controller, therefore don't stack duplicate
            // subscriptions.
            if (dataAccess != null)
            {
                dataAccess.ParameterValueChanged -= OnParameterValueChanged;
                dataAccess.DataSaved -= OnDataSaved;
            }
            dataAccess = syritiaFrameworkDataAccess.GetSafetyConfigDataAccess(controllerId);
            // The unsaved flag starts from the data access's own changed-values state, and later
            // parameter and save events refresh it.
            ActivationCodeUnsaved = dataAccess.ValuesChanged;
            dataAccess.ParameterValueChanged += OnParameterValueChanged;
            dataAccess.DataSaved += OnDataSaved;
            SafeMonitoringLock.RaiseRequerySuggested();
            // This writes the backing field, so the stored state is not written back to the
            // service. The change notification is raised explicitly afterwards.
            safeMonitoringEnabled = safeMonitoringAppService.GetMonitoringState(controllerIdentifier);
            NotifyOfPropertyChange(() => SafeMonitoringEnabled);
        }

        public bool SafeMonitoringEnabled
        {
            get => safeMonitoringEnabled;
            set
            {
                if (safeMonitoringEnabled == value) return;

                safeMonitoringEnabled = value;
                // The new value is always cached and notified. It reaches the service only when a
                // controller is shown and its monitoring option evaluates true.
                if (controllerIdentifier != null && safeMonitoringAppService.EvaluateOption(controllerIdentifier))
                {
                    safeMonitoringAppService.SetMonitoringState(controllerIdentifier, safeMonitoringEnabled);
                }
                NotifyOfPropertyChange(() => SafeMonitoringEnabled);
            }
        }

        public ILockCondition SafeMonitoringLock { get; }

        private static string ConvertActivationCode(uint activationCodeUint)
        {
            // The code produces two lowercase hex digits per byte in BitConverter order, then
            // upper-cases the whole string, so the result is always eight characters. For example,
            // on a little-endian machine 0x12345678 gives bytes 78 56 34 12 and the string
            // "78563412".
            var bytes = BitConverter.GetBytes(activationCodeUint);

            var hex = new StringBuilder(bytes.Length * 2);
            foreach (var b in bytes)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString().ToUpperInvariant();
        }

        private void OnControllerRemoved(object sender, ControllerChangedEventArgs e)
        {
            if (controllerIdentifier == null || !controllerIdentifier.Equals(e.ControllerId))
                return;
            ClearControllerContext();
        }

        private void OnDataSaved(object sender, EventArgs e)
        {
            // No controller id check is needed, because this handler is attached only to the
            // current controller's data access.
            if (controllerIdentifier == null)
                return;
            UpdatePropertyValues();
            SafeMonitoringLock?.RaiseRequerySuggested();
        }

        private void OnParameterValueChanged(object sender, EventArgs e)
        {
            if (controllerIdentifier == null)
                return;
            UpdatePropertyValues();
            SafeMonitoringLock?.RaiseRequerySuggested();
        }

        private void OnSafeMonitoringChanged(object sender, SafeMonitoringEventArgs e)
        {
            if (controllerIdentifier == null || !controllerIdentifier.Equals(e.ControllerId))
                return;
            UpdatePropertyValues();
            SafeMonitoringLock?.RaiseRequerySuggested();
        }

        private void OnSafetyOptionsChanged(object sender, SafetyOptionChangedEventArgs e)
        {
            if (controllerIdentifier == null || !controllerIdentifier.Equals(e.ControllerId))
                return;
            UpdatePropertyValues();
            SafeMonitoringLock?.RaiseRequerySuggested();
        }

        private void UpdatePropertyValues()
        {
            // Every value is re-read, not only the one the event concerned.
            ControllerName = controllerTracker.GetDeviceControllerDto(controllerIdentifier).DisplayName;
            ISafetyConfigMetaDataDto metaData = metaDataAppService.GetSafetyConfigMetaDataDto(controllerIdentifier);
            ActivationCode = ConvertActivationCode(metaData.ActivationCode);
            LastModifiedTimeStamp = OverviewTimeStampFormatter.AsFormattedString(metaData.LastModifiedTimeStamp);
            Version = metaData.Version;
            // This assignment goes through the setter. A state that differs from the cached one is
            // therefore also written to the service when the option evaluates true.
            SafeMonitoringEnabled = safeMonitoringAppService.GetMonitoringState(controllerIdentifier);
            // Each caller checks controllerIdentifier first, and dataAccess is set together with
            // it, so dataAccess is not null here.
            ActivationCodeUnsaved = dataAccess.ValuesChanged;
        }
    }
}
