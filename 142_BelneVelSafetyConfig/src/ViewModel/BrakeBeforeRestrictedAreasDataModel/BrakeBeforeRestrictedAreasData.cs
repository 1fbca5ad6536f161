/*
 * Holds the enable switch of the braking-before-restricted-areas option. From it the class derives
 * whether the option exists in the loaded configuration, is switched on, may be switched on, and
 * is consistent. Availability is found by asking the parameter access for the switch's parameter
 * info, and every other flag builds on it. Toggling the switch runs the updater over the whole
 * view model, then raises change notifications for the dependent flags.
 */
using System;
using System.Linq;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Model;
using BelneVel.SafetyConfig.ViewModel.PlausibilityCheck;
using BelneVel.SafetyConfig.ViewModel.ValueData;

namespace BelneVel.SafetyConfig.ViewModel.BrakeBeforeRestrictedAreasDataModel
{
    /// <summary>
    /// The option "braking before restricted areas": its enable switch and the checks whether it
    /// may be and is correctly configured for the robot's axes.
    /// </summary>
    public class BrakeBeforeRestrictedAreasData : ParameterDataObject, ISafetyBrakeBeforeRestrictedAreasData, INamedObject
    {
        private readonly ISafetyBrakeBeforeRestrictedAreasUpdater updater;

        public BrakeBeforeRestrictedAreasData(ISafetyConfigBaseVM viewModel, ISafetyBrakeBeforeRestrictedAreasUpdater updater,
            IParameterAccess parameterAccess, ISafetyConfigData metadataAccess)
            : base(viewModel)
        {
            this.updater = updater ?? throw new ArgumentNullException(nameof(updater));
            // The switch starts as false and must exist before UpdateParameterObject runs, because
            // IsAvailable reads Enabled.Id.
            this.Enabled = new EnumValueData(this, new BrakingBeforeRestrictedAreasParameter().EnabledId, false, this.OnEnabledChanged);
            // If either access object is missing, no values are loaded and IsAvailable stays false
            // until a later UpdateParameterObject call.
            if (parameterAccess != null && metadataAccess != null)
            {
                this.UpdateParameterObject(parameterAccess, metadataAccess, true, true);
            }
        }

        public IEnumValueData Enabled { get; }

        public string Name => "BrakingBeforeRestrictedAreas";

        /// <summary>
        /// True when the loaded safety configuration has the option.
        /// </summary>
        public bool IsAvailable
        {
            get
            {
                try
                {
                    // A null parameter access counts as unavailable, and so does a
                    // ParameterInfoFailedException, so configurations without the parameter do not
                    // throw here.
                    return this.ParameterAccess?.GetParameterInfo(this.Enabled.Id) != null;
                }
                catch (ParameterInfoFailedException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Example: a switch value of true still reads as not activated when the configuration
        /// lacks the option.
        /// </summary>
        public bool IsActivated => this.IsAvailable && this.Enabled.CurrentBoolValue;

        /// <summary>
        /// The option may be switched on only while every axis of the robot approves ramp stops.
        /// </summary>
        public bool IsConfigurationAllowed =>
            this.IsAvailable && !BrakeBeforeRestrictedAreasPlausibility.ContainsNotApprovedBreakingBeforeAxes(this.Axes);

        /// <summary>
        /// Only "on but not allowed" is invalid; an option that is off is always valid.
        /// </summary>
        public bool IsConfigurationValid => !this.IsActivated || this.IsConfigurationAllowed;

        /// <summary>
        /// Missing axis data yields an empty array rather than null.
        /// </summary>
        private ISafetyAxis[] Axes => this.ViewModel.AxisData?.Axes?.ToArray() ?? new ISafetyAxis[0];

        /// <summary>
        /// Configurations without the option keep the switch unloaded.
        /// </summary>
        public override void UpdateParameterObject(IParameterAccess paramAccess, ISafetyConfigData metadataAccess, bool reloadValues, bool resetChanges)
        {
            // The accessors are stored before the availability check because that check reads
            // ParameterAccess.
            this.ParameterAccess = paramAccess;
            this.MetadataAccess = metadataAccess;
            if (this.IsAvailable)
            {
                base.UpdateParameterObject(paramAccess, metadataAccess, reloadValues, resetChanges);
            }
        }

        public void UpdateBrakingBeforeParameters()
        {
            // The general change notification is raised only when the updater reports a change.
            if (this.updater.UpdateParameters(this.ViewModel))
            {
                this.FirePropertyChanged();
            }
        }

        private void OnEnabledChanged(object sender, EventArgs e)
        {
            this.UpdateBrakingBeforeParameters();
            // These notifications follow the update, so listeners see the parameters already
            // adjusted.
            this.FirePropertyChanged("IsActivated", "IsConfigurationValid");
        }
    }
}
