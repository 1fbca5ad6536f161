/*
 * Presents and edits the settings of one numbered safety space on one controller, and keeps them
 * in step with the space-monitoring app service. The constructor loads the current values with the
 * initializing flag set, so the setters do not write them back. It then subscribes to the
 * service's change events. Each handler ignores other controllers and spaces and assigns through
 * the public setters, which write to the service only outside initialization and only while its
 * option evaluates true for the controller. Four commands switch between axis-specific and
 * Cartesian ranges and between protected space and workspace, and two composed lock conditions
 * gate the Cartesian and VMax controls.
 */
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
using LanviTix.SafetyConfiguration.Contracts.Validation;
using LanviTix.SafetyConfiguration.UI.Properties;
using LanviTix.Utils;
using LanviTix.Utils.Commands;
using LanviTix.Utils.LockConditions;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;

namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring.SpaceConfiguration
{
    /// <summary>
    /// Every editable property follows one pattern: return early on an unchanged value, store it,
    /// forward it to the service when allowed, then raise change notification. Dispose detaches the
    /// view model from the service and is also triggered from inside the safety-option handler.
    /// </summary>
    public sealed class CommonSpaceDataViewModel : InputErrorAware, IDisposable
    {
        public CommonSpaceDataViewModel(uint spaceNumber,
                                        string controllerId,
                                        ISpaceMonitoringAppServiceOptionProxy appService,
                                        ISpaceMonitoringCartesianAppServiceOptionProxy cartesianAppService,
                                        IDataResetConfirmationMessageBox messageBox)
        {
            // SpaceNumber and controllerId must be set before loading and subscribing, because the
            // loader and every event filter compare against them.
            SpaceNumber = spaceNumber;
            this.controllerId = controllerId;
            this.appService = appService;
            this.cartesianAppService = cartesianAppService;
            // Loading runs before the lock conditions exist, which is why the VMaxValidIf setter
            // reaches VMaxActivatedLockCondition with a null-conditional call. If the option does
            // not evaluate true, nothing is loaded and every field keeps its default, for example
            // a null Name and a VMax of 0.
            LoadSelectedSpaceData();
            AddListeners();
            messageBoxService = messageBox;

            // The predicate is true when there is no controller id or the Cartesian option is not
            // available for it. Because it is composed with the simulation lock through an Or,
            // either condition alone is enough to lock.
            var lockCon_SopMissing = new LockCondition((lc) => string.IsNullOrEmpty(controllerId) || !cartesianAppService.EvaluateOption(controllerId),
                                                       Resources.LockOptionSopRequired);
            CartesianLockCondition = new OrComposedLockCondition(new List<ILockCondition>
                                                                     {
                                                                         lockCon_SopMissing,
                                                                         SimulationLockCondition.Instance
                                                                     });

            // The predicate is true whenever VMaxMonitorable is false. It is only re-read when
            // RaiseRequerySuggested is called, which the VMaxValidIf setter does after every
            // change.
            var lockCon_NotMonitored = new LockCondition((lc) => !VMaxMonitorable,
                                                         Resources.VMaxActivationNeededLockCondition);
            VMaxActivatedLockCondition = new OrComposedLockCondition(new List<ILockCondition>
                                                                         {
                                                                             lockCon_NotMonitored,
                                                                             SimulationLockCondition.Instance
                                                                         });
        }

        /// <summary>
        /// Locks are released first, then the service handlers are removed so that no further event
        /// can update this instance, and then RestoreValidValues runs.
        /// </summary>
        public void Dispose()
        {
            CartesianLockCondition?.Dispose();
            VMaxActivatedLockCondition?.Dispose();
            RemoveListeners();
            RestoreValidValues();
        }

        public SpaceActivation Activation
        {
            get
            {
                return activation;
            }
            set
            {
                if (Equals(value, activation))
                {
                    return;
                }

                activation = value;
                // Outside initialization, a change is pushed to the service only while the option
                // evaluates true. Otherwise the new value stays local but is still announced to
                // bindings.
                if (!initializing && appService.EvaluateOption(controllerId))
                {
                    appService.SetSpaceActivation(value, SpaceNumber, controllerId);
                }

                NotifyOfPropertyChange(() => Activation);
            }
        }

        /// <summary>
        /// Each command is created on first access and cached in its field, so bindings always
        /// receive the same instance.
        /// </summary>
        public ICommand AxisProtectedSpaceButtonClick => axisProtectCommand ?? (axisProtectCommand = new RelayCommand(SetAxisProtectedSpace));

        public ICommand AxisWorkSpaceButtonClick => axisWorkCommand ?? (axisWorkCommand = new RelayCommand(SetAxisWorkSpace));

        public ILockCondition CartesianLockCondition { get; }

        public ICommand CartesianProtectedSpaceButtonClick => cartesianProtectCommand ?? (cartesianProtectCommand = new RelayCommand(SetCartesianProtectedSpace));

        public ICommand CartesianWorkspaceButtonClick => cartesianWorkCommand ?? (cartesianWorkCommand = new RelayCommand(SetCartesianWorkSpace));

        /// <summary>
        /// The four flags combine RangeType with IsProtectedSpace, so at most one of them is true.
        /// For example, Cartesian with IsProtectedSpace false gives only IsCartesianWorkSpace. If
        /// RangeType is any other value, all four flags are false.
        /// </summary>
        public bool IsAxisProtectedSpace => RangeType == SpaceRangeType.AxSpecific && IsProtectedSpace;

        public bool IsAxisWorkSpace => RangeType == SpaceRangeType.AxSpecific && !IsProtectedSpace;

        public bool IsCartesianProtectedSpace => RangeType == SpaceRangeType.Cartesian && IsProtectedSpace;

        public bool IsCartesianWorkSpace => RangeType == SpaceRangeType.Cartesian && !IsProtectedSpace;

        public bool IsProtectedSpace
        {
            get
            {
                return isProtectedSpace;
            }
            set
            {
                if (Equals(value, isProtectedSpace))
                {
                    return;
                }

                isProtectedSpace = value;
                if (!initializing && appService.EvaluateOption(controllerId))
                {
                    appService.SetProtectedSpace(value, SpaceNumber, controllerId);
                }

                // IsProtectedSpace is notified here. The bindings that depend on protection also
                // go through the four Is* properties, which UpdateRangeTypeToggleButtons refreshes.
                NotifyOfPropertyChange(() => IsProtectedSpace);
                UpdateRangeTypeToggleButtons();
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                if (Equals(value, name))
                {
                    return;
                }

                name = value;
                if (!initializing && appService.EvaluateOption(controllerId))
                {
                    appService.SetSpaceName(value, SpaceNumber, controllerId);
                }

                NotifyOfPropertyChange(() => Name);
            }
        }

        public SpaceRangeType RangeType
        {
            get
            {
                return rangeType;
            }
            set
            {
                if (Equals(value, rangeType))
                {
                    return;
                }

                rangeType = value;
                if (!initializing && appService.EvaluateOption(controllerId))
                {
                    appService.SetRangeType(value, SpaceNumber, controllerId);
                }

                NotifyOfPropertyChange(() => RangeType);
                // Changing the range type flips which pair of the four toggle flags can be true,
                // so all four are re-announced here.
                UpdateRangeTypeToggleButtons();
            }
        }

        /// <summary>
        /// The setter is private and is used only by the constructor, so a view model stays bound
        /// to one space for its whole lifetime.
        /// </summary>
        public uint SpaceNumber
        {
            get
            {
                return spaceNumber;
            }
            private set
            {
                if (value == spaceNumber)
                {
                    return;
                }

                spaceNumber = value;
                NotifyOfPropertyChange(() => SpaceNumber);
            }
        }

        public bool StopAtBoundaries
        {
            get
            {
                return stopAtBoundaries;
            }
            set
            {
                if (Equals(value, stopAtBoundaries))
                {
                    return;
                }

                stopAtBoundaries = value;
                if (!initializing && appService.EvaluateOption(controllerId))
                {
                    appService.SetStopAtBoundaries(value, SpaceNumber, controllerId);
                }

                NotifyOfPropertyChange(() => StopAtBoundaries);
            }
        }

        public bool StopIfMasteringTestNotYetDone
        {
            get
            {
                return stopIfMasteringTestNotYetDone;
            }
            set
            {
                if (Equals(value, stopIfMasteringTestNotYetDone))
                {
                    return;
                }

                stopIfMasteringTestNotYetDone = value;
                if (!initializing && appService.EvaluateOption(controllerId))
                {
                    appService.SetStopIfMasteringTestNotYetDone(value, SpaceNumber, controllerId);
                }

                NotifyOfPropertyChange(() => StopIfMasteringTestNotYetDone);
            }
        }

        public double VMax
        {
            get
            {
                return vMax;
            }
            set
            {
                if (Equals(value, vMax))
                {
                    return;
                }

                vMax = value;
                if (!initializing && appService.EvaluateOption(controllerId))
                {
                    appService.SetMaximumVelocity(value, SpaceNumber, controllerId);
                }

                NotifyOfPropertyChange(() => VMax);
            }
        }

        public ILockCondition VMaxActivatedLockCondition { get; }

        /// <summary>
        /// Compares the enum's underlying values. NoCondition, and anything declared below it,
        /// gives false; any member above it gives true.
        /// </summary>
        public bool VMaxMonitorable => VMaxValidIf > SpaceVMaxValidIf.NoCondition;

        /// <summary>
        /// Only the loader and the maximum-velocity handler set this, taking the unit that comes
        /// with the velocity value.
        /// </summary>
        public string VMaxUnit
        {
            get
            {
                return vMaxUnit;
            }
            private set
            {
                if (value == vMaxUnit)
                {
                    return;
                }

                vMaxUnit = value;
                NotifyOfPropertyChange(() => VMaxUnit);
            }
        }

        public SpaceVMaxValidIf VMaxValidIf
        {
            get
            {
                return vMaxValidIf;
            }
            set
            {
                if (Equals(value, vMaxValidIf))
                {
                    return;
                }

                vMaxValidIf = value;
                if (!initializing && appService.EvaluateOption(controllerId))
                {
                    appService.SetMaximumVelocityValidIf(value, SpaceNumber, controllerId);
                }

                NotifyOfPropertyChange(() => VMaxValidIf);
                // VMaxMonitorable is derived from VMaxValidIf and has no setter of its own, so it
                // has to be announced here.
                NotifyOfPropertyChange(() => VMaxMonitorable);
                // This re-evaluates the VMax lock after a change, so controls that depend on
                // velocity monitoring lock or unlock at once.
                VMaxActivatedLockCondition?.RaiseRequerySuggested();
            }
        }

        /// <summary>
        /// The nine subscriptions must match RemoveListeners exactly. A handler left attached would
        /// keep this instance alive through the service and go on reacting after Dispose.
        /// </summary>
        private void AddListeners()
        {
            appService.NameChanged += AppService_NameChanged;
            appService.SpaceActivationChanged += AppService_ActivationChanged;
            appService.IsProtectedSpaceChanged += AppService_IsProtectedChanged;
            appService.RangeTypeChanged += AppService_RangeTypeChanged;
            appService.StopAtBoundariesChanged += AppService_StopAtBoundariesChanged;
            appService.StopOnMissingMasteringTestChanged += AppService_StopOnMissingMasteringTestChanged;
            appService.MaximumVelocityValidIfChanged += AppService_MaximumVelocityValidIfChanged;
            appService.MaximumVelocityChanged += AppService_MaximumVelocityChanged;
            appService.SafetyOptionsChanged += AppService_SafetyOptionsChanged;
        }

        /// <summary>
        /// The service raises these events for every space and controller, so events for other
        /// spaces are dropped. The new value is read from the sender cast to the expected DTO type,
        /// and the event is ignored if the sender is not that type.
        /// </summary>
        private void AppService_ActivationChanged(object sender, SpaceEventArgs e)
        {
            if (!e.ControllerId.Equals(controllerId) || e.SpaceNumber != SpaceNumber)
            {
                return;
            }

            var safetySpace = sender as ISafetySpaceDto;
            if (safetySpace == null)
            {
                return;
            }

            Activation = safetySpace.Activation;
        }

        private void AppService_IsProtectedChanged(object sender, SpaceEventArgs e)
        {
            if (!e.ControllerId.Equals(controllerId) || e.SpaceNumber != SpaceNumber)
            {
                return;
            }

            var safetySpace = sender as ISafetySpaceDto;
            if (safetySpace == null)
            {
                return;
            }

            IsProtectedSpace = safetySpace.IsProtectedSpace;
        }

        private void AppService_MaximumVelocityChanged(object sender, SpaceEventArgs e)
        {
            if (!e.ControllerId.Equals(controllerId) || e.SpaceNumber != SpaceNumber)
            {
                return;
            }

            // A null ValidationInfo means a plain value change carried by the sender. Otherwise
            // the event carries a validation result: CheckValidationResult is fed the result under
            // the property name "VMax", and the validated value and its unit replace the current
            // ones.
            if (e.ValidationInfo == null)
            {
                var safetySpaceVelocity = sender as ISafetySpaceVelocityDto;
                if (safetySpaceVelocity == null)
                {
                    return;
                }

                VMax = safetySpaceVelocity.MaximumVelocity.Value;
                VMaxUnit = safetySpaceVelocity.MaximumVelocity.Unit;
            }
            else
            {
                CheckValidationResult("VMax", e.ValidationInfo.MaxVelocityValidation);
                VMax = e.ValidationInfo.MaxVelocityValidation.ValidatedValue;
                VMaxUnit = e.ValidationInfo.MaxVelocityValidation.Unit;
            }
        }

        private void AppService_MaximumVelocityValidIfChanged(object sender, SpaceEventArgs e)
        {
            if (!e.ControllerId.Equals(controllerId) || e.SpaceNumber != SpaceNumber)
            {
                return;
            }

            var safetySpaceVelocity = sender as ISafetySpaceVelocityDto;
            if (safetySpaceVelocity == null)
            {
                return;
            }

            VMaxValidIf = safetySpaceVelocity.MaximumVelocityValidIf;
        }

        private void AppService_NameChanged(object sender, SpaceEventArgs e)
        {
            if (!e.ControllerId.Equals(controllerId) || e.SpaceNumber != SpaceNumber)
            {
                return;
            }

            if (e.ValidationInfo == null)
            {
                var safetySpace = sender as ISafetySpaceDto;
                if (safetySpace == null)
                {
                    return;
                }

                Name = safetySpace.SpaceName;
            }
            else
            {
                // The property name passed here has to match the bound property, so that the
                // validation state is matched to the Name field.
                CheckValidationResult("Name", e.ValidationInfo.NameValidation);
                Name = e.ValidationInfo.NameValidation.ValidatedValue;
            }
        }

        private void AppService_RangeTypeChanged(object sender, SpaceEventArgs e)
        {
            if (!e.ControllerId.Equals(controllerId) || e.SpaceNumber != SpaceNumber)
            {
                return;
            }

            var safetySpace = sender as ISafetySpaceDto;
            if (safetySpace == null)
            {
                return;
            }

            RangeType = safetySpace.RangeType;
        }

        /// <summary>
        /// Safety options apply to the whole controller, so only the controller id is checked. The
        /// Cartesian lock is requeried because the option it tests may have changed. When the base
        /// option no longer holds, the view model disposes itself and stops listening for events.
        /// </summary>
        private void AppService_SafetyOptionsChanged(object sender, SafetyOptionChangedEventArgs e)
        {
            if (!e.ControllerId.Equals(controllerId))
            {
                return;
            }

            CartesianLockCondition.RaiseRequerySuggested();
            if (!appService.EvaluateOption(controllerId))
            {
                Dispose();
            }
        }

        private void AppService_StopAtBoundariesChanged(object sender, SpaceEventArgs e)
        {
            if (!e.ControllerId.Equals(controllerId) || e.SpaceNumber != SpaceNumber)
            {
                return;
            }

            var safetySpace = sender as ISafetySpaceStoppingDto;
            if (safetySpace == null)
            {
                return;
            }

            StopAtBoundaries = safetySpace.StopAtBoundaries;
        }

        private void AppService_StopOnMissingMasteringTestChanged(object sender, SpaceEventArgs e)
        {
            if (!e.ControllerId.Equals(controllerId) || e.SpaceNumber != SpaceNumber)
            {
                return;
            }

            var safetySpace = sender as ISafetySpaceStoppingDto;
            if (safetySpace == null)
            {
                return;
            }

            StopIfMasteringTestNotYetDone = safetySpace.StopIfMasteringTestNotYetDone;
        }

        /// <summary>
        /// With initializing set, the setters below update the fields and raise notifications
        /// without writing anything back to the service. VMaxValidIf is assigned before VMax, and
        /// VMaxUnit is set directly through its private setter.
        /// </summary>
        private void LoadSelectedSpaceData()
        {
            if (!appService.EvaluateOption(controllerId))
            {
                return;
            }

            // The flag is cleared only at the end of the method. If one of the DTO calls throws,
            // the flag stays true and every later setter skips its write-back.
            initializing = true;
            ISafetySpaceDto safetySpace = appService.GetSpaceDto(SpaceNumber, controllerId);
            ISafetySpaceStoppingDto safetySpaceStopping = appService.GetSpaceStoppingDto(SpaceNumber, controllerId);
            ISafetySpaceVelocityDto safetySpaceVelocity = appService.GetSpaceVelocityDto(SpaceNumber, controllerId);

            Name = safetySpace.SpaceName;
            Activation = safetySpace.Activation;
            IsProtectedSpace = safetySpace.IsProtectedSpace;
            RangeType = safetySpace.RangeType;
            StopAtBoundaries = safetySpaceStopping.StopAtBoundaries;
            StopIfMasteringTestNotYetDone = safetySpaceStopping.StopIfMasteringTestNotYetDone;
            VMaxValidIf = safetySpaceVelocity.MaximumVelocityValidIf;
            VMax = safetySpaceVelocity.MaximumVelocity.Value;
            VMaxUnit = safetySpaceVelocity.MaximumVelocity.Unit;
            initializing = false;
        }

        private void RemoveListeners()
        {
            appService.NameChanged -= AppService_NameChanged;
            appService.SpaceActivationChanged -= AppService_ActivationChanged;
            appService.IsProtectedSpaceChanged -= AppService_IsProtectedChanged;
            appService.RangeTypeChanged -= AppService_RangeTypeChanged;
            appService.StopAtBoundariesChanged -= AppService_StopAtBoundariesChanged;
            appService.StopOnMissingMasteringTestChanged -= AppService_StopOnMissingMasteringTestChanged;
            appService.MaximumVelocityValidIfChanged -= AppService_MaximumVelocityValidIfChanged;
            appService.MaximumVelocityChanged -= AppService_MaximumVelocityChanged;
            appService.SafetyOptionsChanged -= AppService_SafetyOptionsChanged;
        }

        /// <summary>
        /// The four button handlers differ only in target range type and protection. If the switch
        /// is refused, IsProtectedSpace stays unchanged, but the toggle flags are still
        /// re-announced so bound buttons show the model state again rather than the clicked state.
        /// </summary>
        private void SetAxisProtectedSpace(object obj)
        {
            if (SetSpaceToAxisSpecific())
            {
                IsProtectedSpace = true;
            }

            UpdateRangeTypeToggleButtons();
        }

        private void SetAxisWorkSpace(object obj)
        {
            if (SetSpaceToAxisSpecific())
            {
                IsProtectedSpace = false;
            }

            UpdateRangeTypeToggleButtons();
        }

        private void SetCartesianProtectedSpace(object obj)
        {
            if (SetSpaceToCartesian())
            {
                IsProtectedSpace = true;
            }

            UpdateRangeTypeToggleButtons();
        }

        private void SetCartesianWorkSpace(object obj)
        {
            if (SetSpaceToCartesian())
            {
                IsProtectedSpace = false;
            }

            UpdateRangeTypeToggleButtons();
        }

        /// <summary>
        /// Returns false without any change when the option is unavailable. Leaving a Cartesian
        /// space that holds non-default data asks the user first, and a refusal returns false. For
        /// example, Cartesian with non-default data and a declined dialog gives false, with
        /// RangeType still Cartesian. When the space is already axis-specific there is no prompt,
        /// and the assignment is a no-op that returns true.
        /// </summary>
        private bool SetSpaceToAxisSpecific()
        {
            if (!appService.EvaluateOption(controllerId))
            {
                return false;
            }

            if (RangeType == SpaceRangeType.Cartesian && !appService.IsCartesianSpaceDefault(SpaceNumber, controllerId) && !messageBoxService.UserAcceptsDataReset())
            {
                return false;
            }

            RangeType = SpaceRangeType.AxSpecific;
            return true;
        }

        /// <summary>
        /// Availability is checked through the Cartesian option proxy, while the default-data check
        /// goes through the main app service, against the axis-specific data that would be
        /// discarded.
        /// </summary>
        private bool SetSpaceToCartesian()
        {
            if (!cartesianAppService.EvaluateOption(controllerId))
            {
                return false;
            }

            // Shown only when leaving an axis-specific space whose data differs from the defaults.
            // Switching from any other range type needs no confirmation.
            if (RangeType == SpaceRangeType.AxSpecific && !appService.IsAxisSpecificSpaceDefault(SpaceNumber, controllerId) && !messageBoxService.UserAcceptsDataReset())
            {
                return false;
            }

            RangeType = SpaceRangeType.Cartesian;
            return true;
        }

        /// <summary>
        /// The four flags have no backing fields, so bindings learn of changes only through these
        /// explicit notifications after RangeType or IsProtectedSpace changes.
        /// </summary>
        private void UpdateRangeTypeToggleButtons()
        {
            NotifyOfPropertyChange(() => IsAxisProtectedSpace);
            NotifyOfPropertyChange(() => IsAxisWorkSpace);
            NotifyOfPropertyChange(() => IsCartesianProtectedSpace);
            NotifyOfPropertyChange(() => IsCartesianWorkSpace);
        }

        private readonly ISpaceMonitoringAppServiceOptionProxy appService;
        private readonly ISpaceMonitoringCartesianAppServiceOptionProxy cartesianAppService;
        private readonly string controllerId;
        /// <summary>
        /// Assigned after loading and subscribing in the constructor. It is first used by the
        /// range-type switches, which run only from commands.
        /// </summary>
        private readonly IDataResetConfirmationMessageBox messageBoxService;
        private SpaceActivation activation;
        private ICommand axisProtectCommand;
        private ICommand axisWorkCommand;
        private ICommand cartesianProtectCommand;
        private ICommand cartesianWorkCommand;
        /// <summary>
        /// True only while LoadSelectedSpaceData is copying values from the service. While it is
        /// true, every setter skips writing back to the service.
        /// </summary>
        private bool initializing;

        private bool isProtectedSpace;

        private string name;
        private SpaceRangeType rangeType;
        private uint spaceNumber;
        private bool stopAtBoundaries;
        private bool stopIfMasteringTestNotYetDone;

        private double vMax;
        private string vMaxUnit;
        private SpaceVMaxValidIf vMaxValidIf;
    }
}
