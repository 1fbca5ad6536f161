/*
 * Keeps a safety-configuration view model's parameters in line with three product options: safe
 * operation, range monitoring and single brake. Save checks for parameter updates, logs the save,
 * writes device management and mediator data, clears change tracking, and reports success or a
 * SafetyConfigException through events and its bool result. SetProductSpecificParameterValues
 * turns the options into enable flags, space settings and tool activations. OnActivate and
 * OnConnected refresh the common data and check for parameter updates, the latter inside a trace
 * bracket.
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
    public class SafetyConfigBaseVM83 : SafetyConfigBaseVMBase2
    {
        #region Constructors

        /// <summary>
        /// Internal, so only code in the same assembly can build it from an application environment
        /// and communication interface.
        /// </summary>
        internal SafetyConfigBaseVM83(
            [NotNull] ISafetyApplicationEnvironment safetyApplicationEnvironment,
            [NotNull] Interfaces.IDataModelBuilder dataModelBuilder,
            [NotNull] Interfaces.ISafetyPlausibilityEngineBuilder plausibilityEngineBuilder,
            [NotNull] ICommunicationInterface communicationInterface )
        : base( safetyApplicationEnvironment, dataModelBuilder, plausibilityEngineBuilder, communicationInterface )
        {
        }

        protected SafetyConfigBaseVM83( [NotNull] Interfaces.ISafetyConfigMediator mediator,
                                      [NotNull] SafetyProducts.ISafetyProductService safetyProductService,
                                      [NotNull] Interfaces.IDataModelBuilder dataModelBuilder,
                                      [NotNull] Interfaces.ISafetyPlausibilityEngineBuilder plausibilityEngineBuilder )
            : base( mediator, safetyProductService, dataModelBuilder, plausibilityEngineBuilder )
        {
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Returns true after all steps in the try have run, and false when a SafetyConfigException
        /// is caught; other exception types propagate.
        /// </summary>
        [ExcludeFromAutomaticTest]
        public override bool Save()
        {
            AssertViewModelState( SafetyConfigState.Ok );

            try
            {
                SCHelpers.Trace.WriteLine( System.Diagnostics.TraceEventType.Information, "Saving safety configuration..." );

                // Parameter updates are checked before the log entry and before any data is
                // written, so the save includes what this check changes.
                CheckForParameterUpdates();

                AddChangeLogEntry( "ChangeLog_ConfigurationSaved" );

                // Device management changes are saved first, then the mediator saves the
                // configuration.
                DeviceManagementData.SaveChanges( false );
                Mediator.Save();

                // Change tracking is reset against the just-saved state, without reloading values.
                UpdateAll( reloadValues: false, resetChanges: true );

                FirePropertyChanged( nameof( ProjectData ) );
                FirePropertyChanged( nameof( SafeOperationEnabled ) );

                // The cached view is cleared before ChangeLogEntriesView is announced, so the
                // notification follows a cleared field.
                collectionView = null;
                FirePropertyChanged( nameof( ChangeLogEntriesView ) );

                RaiseSafetyConfigSavedEvent();
            }
            catch ( BelneVel.SafetyConfig.Common.SafetyConfigException exception )
            {
                // The exception's message key goes into the change log. Steps that already
                // completed in the try are not undone.
                AddChangeLogEntry( exception.MessageKey );
                RaiseSafetyConfigExceptionEvent( exception );
                return false;
            }

            return true;
        }

        /// <summary>
        /// Worked example: only SafeSingleBrakeOption is true. SafeOperationEnabled is left alone,
        /// reduced Cartesian and axis velocity become false, safety stop becomes true, cell space
        /// monitoring becomes false, every space is deactivated, and every tool is deactivated.
        /// </summary>
        [ExcludeFromAutomaticTest]
        public override void SetProductSpecificParameterValues()
        {
            AssertViewModelState( SafetyConfigState.Ok );

            SCHelpers.TraceVerbose( "Set product specific parameter values." );

            // SafeOperationEnabled is forced to false only when all three options are off. It is
            // never set to true here.
            if ( ( false == SafeOperationOption )
                && ( false == SafeRangeMonitoringOption ) && ( false == SafeSingleBrakeOption ) )
            {
                if ( CommonData.SafeOperationEnabled.SetValue( false ) )
                {
                    SCHelpers.TraceVerbose( " - Set \"{0}\" to {1}.", "SafeOperationEnabled", false );
                }
            }

            // Reduced Cartesian velocity follows safe operation alone. Each SetValue result only
            // decides whether the trace line is written.
            if ( CommonData.ReducedCartesianVelocityEnabled.SetValue( SafeOperationOption ) )
            {
                SCHelpers.TraceVerbose( " - Set \"{0}\" to {1}.", "ReducedCartesianVelocityEnabled", SafeOperationOption );
            }

            if ( AxisData.ReducedVelocityEnabled.SetValue( SafeOperationOption || SafeRangeMonitoringOption ) )
            {
                SCHelpers.TraceVerbose( " - Set \"{0}\" to {1}.", "ReducedVelocityEnabled",
                                        SafeOperationOption || SafeRangeMonitoringOption );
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

            // With range monitoring, every space gets the disabled maximum velocity. Spaces whose
            // range type differs from their axis space type are switched to it and deactivated.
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
                // Without range monitoring or safe operation, all spaces are deactivated. With
                // safe operation, space activation is kept.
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

            // Refreshes value visibility for every space whose Activation is an EnumValueData,
            // whatever the options.
            foreach ( var monSpace in SpaceData.MonitoringSpaces )
            {
                (monSpace.Activation as EnumValueData)?.RefreshValuesVisibility();
            }

            // toolIndex rises only in the enabling branch, so the first tool alone is enabled.
            // Example: two tools with range monitoring only; tool 0 is enabled and tool 1 is
            // disabled.
            int toolIndex = 0;

            foreach ( var tool in ToolData.Tools )
            {
                if ( SafeOperationOption || SafeRangeMonitoringOption )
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

                // When SafeOperationOption is on, tools after the first keep their activation.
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
        /// Base activation comes first. The common data is updated only if it implements
        /// ICommonSafetyDataInternal, and CurrentConfigData is announced before parameter updates
        /// are checked.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();

            (CommonData as Interfaces.ICommonSafetyDataInternal)?.Update();

            FirePropertyChanged( nameof( CurrentConfigData ) );

            CheckForParameterUpdates();

        }


        #endregion Public Methods

        #region Protected Methods

        protected override void OnConnected()
        {
            // The bracket is disposed when the block ends, so all connection steps, including a
            // throwing one, fall inside it.
            using ( SCHelpers.CreateBracket( "Connected view model" ) )
            {
                base.OnConnected();

                ((Interfaces.ICommonSafetyDataInternal)CommonData)?.Update();

                // Parameter updates are checked only in the Ok state. The cast above throws if
                // CommonData does not implement the interface, and is skipped only when it is
                // null.
                if ( this.State == SafetyConfigState.Ok )
                {
                    CheckForParameterUpdates();
                }
            }
        }
        #endregion Protected Methods
    }
}
