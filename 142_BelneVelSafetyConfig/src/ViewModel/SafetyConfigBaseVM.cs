/*
 * Keeps a safety-configuration view model's parameters in line with the purchased product options.
 * It also resets them to defaults and persists them. ResetAllToDefaults resets each data group and
 * the drive numbers, then reapplies controller-specific and product-specific values. Save checks
 * for parameter updates, logs the save, writes tool, CIP safety, device management, mediator and
 * SCID data, clears change tracking, and reports success or a SafetyConfigException through events
 * and its bool result. SetProductSpecificParameterValues turns four option flags into enable
 * flags, space settings and tool activations. OnActivate and OnConnected refresh the common data
 * and check for parameter updates.
 */
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ViewModel.ValueData;
using BelneVel.SafetyConfig.ViewModel.Helpers;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common.BusConfiguration;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.Common.Attributes;
using BelneVel.CoreUtil.Attributes;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
using BelneVel.SafetyConfig.SafeGridParameters;

namespace BelneVel.SafetyConfig.ViewModel
{
    [UsesAutoNotify]
    public class SafetyConfigBaseVM : SafetyConfigBaseVMBase2
    {
        #region Constructors

        protected internal SafetyConfigBaseVM(
            [NotNull] ISafetyApplicationEnvironment safetyApplicationEnvironment,
            [NotNull] Interfaces.IDataModelBuilder dataModelBuilder,
            [NotNull] Interfaces.ISafetyPlausibilityEngineBuilder plausibilityEngineBuilder,
            [NotNull] ICommunicationInterface communicationInterface )
        : base( safetyApplicationEnvironment, dataModelBuilder, plausibilityEngineBuilder, communicationInterface )
        {
        }

        protected SafetyConfigBaseVM( [NotNull] Interfaces.ISafetyConfigMediator mediator,
                                      [NotNull] SafetyProducts.ISafetyProductService safetyProductService,
                                      [NotNull] Interfaces.IDataModelBuilder dataModelBuilder,
                                      [NotNull] Interfaces.ISafetyPlausibilityEngineBuilder plausibilityEngineBuilder )
            : base( mediator, safetyProductService, dataModelBuilder, plausibilityEngineBuilder )
        {
        }

        /// <summary>
        /// Set by a field initializer, so each instance builds one AdjustmentMonitoringParameter
        /// just to read this id for ExternalMasteringEnabled.
        /// </summary>
        protected readonly uint MasteringTypeExternalConfirmationId = new AdjustmentMonitoringParameter().MasteringTypeExternalConfirmation;

        #endregion Constructors

        #region Properties

        public override IDynamicSafetyToolData DynamicToolData
        {
            // Uses as, so this yields null whenever ToolData does not implement
            // IDynamicSafetyToolData.
            get { return ToolData as IDynamicSafetyToolData; }
        }

        public bool ExternalMasteringEnabled
        {
            get
            {
                // Reads the current enum value of the mastering type from the common data on every
                // get; nothing is cached.
                var   mastType = this.CommonData.MasteringType.CurrentEnumValue.Value;
                // True only for the external-confirmation mastering type id.
                return (mastType == this.MasteringTypeExternalConfirmationId);
            }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Resets every data group first and applies the three specific-value passes last, so any
        /// parameter those passes set ends up with their value rather than the plain default.
        /// </summary>
        [ExcludeFromAutomaticTest]
        public override void ResetAllToDefaults()
        {
            AssertViewModelState( SafetyConfigState.Ok );

            AddChangeLogEntry( "ChangeLog_ResetAllToDefaults" );

            // The common data is the one group reset with null instead of MachineData.Values.
            SafetyConfigResetter.ResetParameterObjectToDefaults( Mediator, (Interfaces.IParameterDataObject)CommonData, null );
            SafetyConfigResetter.ResetParameterObjectToDefaults( Mediator, (Interfaces.IParameterDataObject)AxisData, MachineData.Values );
            SafetyConfigResetter.ResetParameterObjectToDefaults( Mediator, (Interfaces.IParameterDataObject)SpaceData, MachineData.Values );
            SafetyConfigResetter.ResetParameterObjectToDefaults( Mediator, (Interfaces.IParameterDataObject)ToolData, MachineData.Values );
            SafetyConfigResetter.ResetParameterObjectToDefaults( Mediator, (Interfaces.IParameterDataObject)BrakeBeforeRestrictedAreasData, MachineData.Values );

            // Drive numbers are reset through an atoms element access built from the mediator's
            // device controller, after all parameter groups.
            SafetyConfigResetter.ResetAllUsedDriveNumbers( this.CreateAtomsElementAccess( Mediator.DeviceController ), Mediator.DeviceController );

            // Calls through DynamicToolData, so this step needs ToolData to implement
            // IDynamicSafetyToolData.
            DynamicToolData.ResetAllToDefaults();

            // Order matters: forced controller values, then controller defaults, then product
            // options, with each later pass able to overwrite the one before.
            ForceControllerSpecificParameterValues();
            SetControllerSpecificDefaultValues();
            SetProductSpecificParameterValues();
        }

        /// <summary>
        /// Returns true after every step below has run, and false when a SafetyConfigException is
        /// caught; other exception types propagate to the caller.
        /// </summary>
        [ExcludeFromAutomaticTest]
        public override bool Save()
        {
            AssertViewModelState( SafetyConfigState.Ok );

            try
            {
                SCHelpers.Trace.WriteLine( System.Diagnostics.TraceEventType.Information, "Saving safety configuration..." );

                // Parameter updates are checked before the change log entry, so the save covers
                // any values this check changes.
                CheckForParameterUpdates();

                AddChangeLogEntry( "ChangeLog_ConfigurationSaved" );

                ( ToolData as IDynamicSafetyToolData )?.SpherePool.RefreshSphereIndexes();

                // Sphere indexes are refreshed just above, only when the tool data is dynamic,
                // before CIP safety data is written to the object store.
                CommonData.SaveCipSafetyDataToObjectStore();

                // Device management changes are saved before the mediator saves the configuration.
                DeviceManagementData.SaveChanges( false );
                Mediator.Save();

                // Runs after persisting, so change tracking is reset against what was just saved,
                // without reloading the values.
                UpdateAll( reloadValues: false, resetChanges: true );

                FirePropertyChanged( nameof( ProjectData ) );
                FirePropertyChanged( nameof( SafeOperationEnabled ) );

                // The cached view is dropped before ChangeLogEntriesView is announced, so the
                // notification follows a cleared field.
                collectionView = null;
                FirePropertyChanged( nameof( ChangeLogEntriesView ) );

                // SCID data is stored last, after the UI notifications and just before the saved
                // event is raised.
                ScidData.SaveDataToObjectStore();
                RaiseSafetyConfigSavedEvent();
            }
            catch ( BelneVel.SafetyConfig.Common.SafetyConfigException exception )
            {
                // The exception's message key goes into the change log. Steps that already ran
                // inside the try are not undone here.
                AddChangeLogEntry( exception.MessageKey );
                RaiseSafetyConfigExceptionEvent( exception );
                return false;
            }

            return true;
        }

        /// <summary>
        /// Worked example: only SafeVelocityMonitoringOption is true. SafeOperationEnabled is left
        /// alone, reduced Cartesian and axis velocity become true, safety stop and cell space
        /// monitoring become false, every space is deactivated, and only the first tool stays
        /// active.
        /// </summary>
        [ExcludeFromAutomaticTest]
        public override void SetProductSpecificParameterValues()
        {
            AssertViewModelState( SafetyConfigState.Ok );

            SCHelpers.TraceVerbose( "Set product specific parameter values." );

            // SafeOperationEnabled is forced to false only when all four options are off. This
            // method never sets it to true.
            if ( ( false == SafeOperationOption ) && ( false == SafeRangeMonitoringOption ) && ( false == SafeSingleBrakeOption ) 
                && ( false == SafeVelocityMonitoringOption ) )
            {
                if ( CommonData.SafeOperationEnabled.SetValue( false ) )
                {
                    SCHelpers.TraceVerbose( " - Set \"{0}\" to {1}.", "SafeOperationEnabled", false );
                }
            }

            // Each SetValue result only decides whether the trace line is written; the value
            // passed is applied in either case.
            if ( CommonData.ReducedCartesianVelocityEnabled.SetValue( SafeOperationOption || SafeVelocityMonitoringOption ) )
            {
                SCHelpers.TraceVerbose( " - Set \"{0}\" to {1}.", "ReducedCartesianVelocityEnabled", SafeOperationOption || SafeVelocityMonitoringOption );
            }

            if ( AxisData.ReducedVelocityEnabled.SetValue( SafeOperationOption || SafeRangeMonitoringOption 
                                            || SafeVelocityMonitoringOption ) )
            {
                SCHelpers.TraceVerbose( " - Set \"{0}\" to {1}.", "ReducedVelocityEnabled", 
                                        SafeOperationOption || SafeRangeMonitoringOption || SafeVelocityMonitoringOption );
            }

            if ( AxisData.SafetyStopEnabled.SetValue( SafeOperationOption || SafeSingleBrakeOption ) )
            {
                SCHelpers.TraceVerbose( " - Set \"{0}\" to {1}.", "SafetyStopEnabled", SafeOperationOption || SafeSingleBrakeOption );
            }

            if ( SpaceData.CellSpaceMonitoringEnabled.SetValue( SafeOperationOption ) )
            {
                SCHelpers.TraceVerbose( " - Set \"{0}\" to {1}.", "CellSpaceMonitoringEnabled", SafeOperationOption );
            }

            // Built with null only to read the disabled velocity and disabled activation values.
            var rangeParameter = new RangeMonitoringParameter( null );

            // With range monitoring, every space gets the disabled maximum velocity. Only spaces
            // whose range type is not their axis space type are switched to it and deactivated.
            if ( SafeRangeMonitoringOption )
            {
                foreach ( var monSpace in SpaceData.MonitoringSpaces )
                {
                    if ( monSpace.MaximumVelocityValidIf.SetValue( rangeParameter.DisabledMaximumVelocity ) )
                    {
                        SCHelpers.TraceVerbose( " - Set maximum velocity of space {0} to disabled maximum velocity value.", monSpace.Name );
                    }

                    if ( monSpace.RangeType.Value != monSpace.AxisSpaceType )
                    {
                        if ( monSpace.RangeType.SetValue( monSpace.AxisSpaceType ) )
                        {
                            SCHelpers.TraceVerbose( " - Set range type of space {0} to axis space.", monSpace.Name );
                        }

                        if ( monSpace.Activation.SetValue( rangeParameter.DisabledSpaceValue ) )
                        {
                            SCHelpers.TraceVerbose( " - Set activation of space {0} to disabled because it is not an axis space.", monSpace.Name );

                        }
                    }
                }
            }
            else
            {
                // With neither range monitoring nor safe operation, all spaces are deactivated.
                // With safe operation alone, space activation is left as it is.
                if ( !SafeOperationOption )
                {
                    foreach ( var monSpace in SpaceData.MonitoringSpaces )
                    {
                        if ( monSpace.Activation.SetValue( rangeParameter.DisabledSpaceValue ) )
                        {
                            SCHelpers.TraceVerbose( " - Set activation of space {0} to disabled.", monSpace.Name );
                        }
                    }
                }
            }

            // Runs for every space whatever the options, but only when Activation is an
            // EnumValueData.
            foreach ( var monSpace in SpaceData.MonitoringSpaces )
            {
                (monSpace.Activation as EnumValueData)?.RefreshValuesVisibility();
            }

            // Worked example: three tools with only SafeRangeMonitoringOption. Tool 0 is enabled
            // and toolIndex becomes 1, so tools 1 and 2 fall through and are disabled.
            int toolIndex = 0;

            foreach ( var tool in ToolData.Tools )
            {
                if ( SafeOperationOption || SafeRangeMonitoringOption || SafeVelocityMonitoringOption )
                {
                    if ( toolIndex == 0 )
                    {
                        if ( tool.Activation.SetValue( true ) )
                        {
                            SCHelpers.TraceVerbose( " - Set activation of tool {0} to enabled.", tool.Name );
                        }
                        ++toolIndex;
                        continue;
                    }
                }

                // With SafeOperationOption, every tool after the first keeps its current
                // activation.
                if ( !SafeOperationOption )
                {
                    if ( tool.Activation.SetValue( false ) )
                    {
                        SCHelpers.TraceVerbose( " - Set activation of tool {0} to disabled.", tool.Name );
                    }
                }
            }
        }

        /// <summary>
        /// Base activation runs first. The common data is updated only if it implements
        /// ICommonSafetyDataInternal, and CurrentConfigData is announced before parameter updates
        /// are checked.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();

            ( CommonData as Interfaces.ICommonSafetyDataInternal )?.Update();

            FirePropertyChanged( nameof( CurrentConfigData ) );

            CheckForParameterUpdates();

        }


        #endregion Public Methods

        #region Protected Methods

        protected override void OnConnected()
        {
            base.OnConnected();

            ((Interfaces.ICommonSafetyDataInternal)CommonData)?.Update();

            // Unlike OnActivate, parameter updates are checked only in the Ok state. The cast
            // above throws if CommonData does not implement the interface, and is skipped only
            // when it is null.
            if ( this.State == SafetyConfigState.Ok )
            {
                this.CheckForParameterUpdates();
            }
        }
        #endregion Protected Methods
    }

}
