/*
 * Property editor for braking-before-restricted-areas designators: it ties the Activation switch
 * and a per-controller kinematics list to the app service for the selected controller.
 * SetActiveObjects sets controllerId, which every handler and the safe monitoring lock read.
 * Selecting anything else restores values and clears that state through CleanUp. Service events
 * for activation, safe monitoring and controller removal are filtered by controllerId, so only the
 * controller being edited affects the view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.SqlClient;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.BrakingBefore;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using LanviTix.SafetyConfiguration.Contracts.SafeMonitoring;
using LanviTix.SafetyConfiguration.UI.Overview;
using LanviTix.SafetyConfiguration.UI.Properties;
using LanviTix.Utils.LockConditions;

namespace LanviTix.SafetyConfiguration.UI.BrakingBefore
{
    [Export(typeof(IPropertyEditor))]
    public class BrakingBeforeRestrictedAreaPropertyEditorViewModel : InputErrorAware, IPropertyEditor
    {
        private readonly IBrakingBeforeRestrictedAreasAppServiceOptionProxy appService;
        private bool activation;
        private string controllerId;
        /// <summary>
        /// This list is owned by the editor and is replaced or cleared only through SetupSafetyData
        /// and CleanUp, which dispose the old list first.
        /// </summary>
        private KinematicsListViewModel kinematicsListViewModel;

        public ILockCondition SimulationLock => SimulationLockCondition.Instance;

        public ILockCondition SafeMonitoringLockCondition { get; }

        public IOverviewViewModel OverviewViewModel { get; }

        public KinematicsListViewModel KinematicsListViewModel
        {
            get => kinematicsListViewModel;
            private set
            {
                kinematicsListViewModel = value;
                NotifyOfPropertyChange(() => KinematicsListViewModel);
            }
        }

        [ImportingConstructor]
        public BrakingBeforeRestrictedAreaPropertyEditorViewModel(
            [Import] IBrakingBeforeRestrictedAreasAppServiceOptionProxy appService,
            [Import] IOverviewViewModel overviewViewModel,
            [Import] IDeviceControllerTracker controllerTracker,
            [Import] ISafeMonitoringAppService safeMonAppService)
        {
            this.appService = appService;

            OverviewViewModel = overviewViewModel;

            appService.ActivationChanged += AppService_ActivationChanged;
            controllerTracker.ControllerRemoved += ControllerTracker_ControllerRemoved;

            safeMonAppService.MonitoringChanged += SafeMonAppService_MonitoringChanged;
            // The predicate holds while no controller is selected or GetMonitoringState returns
            // false for it; it is combined with SimulationLock through OrComposedLockCondition.
            var safeMonitoringCondition = new LockCondition(lc => controllerId == null || !safeMonAppService.GetMonitoringState(controllerId), Resources.LockSafeMonitoring);
            SafeMonitoringLockCondition = new OrComposedLockCondition(
                new List<ILockCondition>
                {
                    safeMonitoringCondition,
                    SimulationLock
                });
        }

        /// <summary>
        /// Initialize, SortProperties and SetFilter are empty because this editor has no setup
        /// step, ordering or filtering.
        /// </summary>
        public void Initialize()
        {
        }

        public bool CanHandle(object obj)
        {
            return obj is IBrakingBeforeRestrictedAreasDesignator;
        }

        public void SortProperties(SortOrder sortOrder)
        {
        }

        public void SetFilter(string filterText)
        {
        }

        public void SetActiveObjects(object item, IList<INamed> items)
        {
            if (item is IBrakingBeforeRestrictedAreasDesignator designator)
            {
                // controllerId must be set before SetupSafetyData, which passes it to every
                // service call.
                controllerId = designator.ControllerId;
                SetupSafetyData();

                //Set iss3 overview context.
                OverviewViewModel.SetControllerContext(controllerId);
            }
            else
            {
                RestoreValidValues();
                CleanUp();
            }
        }

        public bool TranslateRotateVisibility { get; set; }
        public bool DefinesName => true;

        public bool Activation
        {
            get => activation;
            set
            {
                // Returning early on an equal value avoids repeated service calls and
                // notifications when a refresh reassigns the same state.
                if (value == activation)
                {
                    return;
                }

                activation = value;

                // The service is called only when a controller is selected and the option is
                // available; otherwise the flag changes only locally. SetupSafetyData and the
                // event handler also assign this property, so a reloaded state that differs from
                // the current one is sent back to the service as an activate or deactivate call.
                if (controllerId != null && appService.EvaluateOption(controllerId))
                {
                    if (activation)
                    {
                        appService.ActivateBrakingBeforeRestrictedAreas(controllerId);
                    }
                    else
                    {
                        appService.DeactivateBrakingBeforeRestrictedAreas(controllerId);
                    }
                }

                NotifyOfPropertyChange(() => Activation);
            }
        }

        private void SetupSafetyData()
        {
            // The previous list is disposed before it is replaced, so its tracker subscription and
            // axis view models are released.
            KinematicsListViewModel?.Dispose();
            KinematicsListViewModel = null;
            // In that case no list is assigned and Activation counts as off.
            if (!appService.EvaluateOption(controllerId))
            {
                Activation = false;
                return;
            }

            KinematicsListViewModel = new KinematicsListViewModel(controllerId, appService);
            Activation = appService.GetActivationState(controllerId);
            // Requests a re-evaluation of the lock now that controllerId points at a new
            // controller.
            SafeMonitoringLockCondition.RaiseRequerySuggested();
        }

        private void AppService_ActivationChanged(object sender, BrakeBeforeRestrictedAreasEventArgs e)
        {
            if (controllerId == null || !controllerId.Equals(e.ControllerId))
            {
                return;
            }

            //validation info is only set if there are errors. If no errors are present the validation info is null
            if (e.ValidationInfo == null)
            {
                // With no errors, the state is reloaded from the service and counts as off when
                // the option is unavailable.
                Activation = appService.EvaluateOption(controllerId) && appService.GetActivationState(controllerId);
            }
            else
            {
                // The validation result is recorded before the validated value is assigned, so it
                // is already in place when Activation raises its change notification.
                this.CheckValidationResult(nameof(Activation), e.ValidationInfo.ActivationValidation);
                Activation = e.ValidationInfo.ActivationValidation.ValidatedValue;
            }
        }

        private void CleanUp()
        {
            // Clearing controllerId first makes later service events ignored and makes the safe
            // monitoring predicate hold.
            controllerId = null;

            KinematicsListViewModel?.Dispose();
            KinematicsListViewModel = null;

            //Clear iss3 overview context.
            OverviewViewModel.ClearControllerContext();
        }

        private void SafeMonAppService_MonitoringChanged(object sender, SafeMonitoringEventArgs e)
        {
            if (controllerId == null || !controllerId.Equals(e.ControllerId))
            {
                return;
            }

            // Requests a re-evaluation of the lock after the monitoring state of the current
            // controller changes.
            SafeMonitoringLockCondition.RaiseRequerySuggested();
        }

        private void ControllerTracker_ControllerRemoved(object sender, ControllerChangedEventArgs e)
        {
            if (controllerId == null || !controllerId.Equals(e.ControllerId))
            {
                return;
            }

            // Removing the edited controller drops its context just as deselecting it does, but
            // without RestoreValidValues.
            CleanUp();
        }
    }
}
