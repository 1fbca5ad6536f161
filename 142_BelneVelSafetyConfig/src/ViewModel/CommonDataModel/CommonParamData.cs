/*
 * Builds the common parameter set of this layout on top of the base data. The constructor first
 * picks the software options parameter table, then FillParameters lets the base fetch its
 * parameters. After that, this class fetches cartesian monitoring, rescue system, second brake and
 * mastering type from the enum repository, each with this object as owner. The three switches
 * report their changes to OnHardwareParameterChanged, but mastering type does not.
 * UpdateMasteringtypeParameter later swaps the access objects and rereads mastering type alone.
 */
namespace BelneVel.SafetyConfig.ViewModel.CommonDataModel
{
    using BelneVel.Atoms.Device;
    using Common.BusConfiguration;
    using Interfaces;
    using SafeGridParameters;
    using Model;
    using BelneVel.Interfaces.Safety;
    using BelneVel.SafetyConfig.Common;
    using BelneVel.SafetyConfig.Interfaces;

    /// <summary>
    /// Global settings of the current parameter layout: the 8.3 settings plus mastering type,
    /// rescue system and second brake.
    /// </summary>
    public sealed class CommonParamData : CommonParamDataBase
    {
        internal CommonParamData(
                                    ISafetyConfigBaseVM viewModel,
                                    IEnumParameterRepository enumRepo,
                                    IDoubleParameterRepository doubleRepo,
                                    IDeviceController deviceController,
                                    ICommunicationInterface communicationInterface)
            : base(viewModel, deviceController, communicationInterface)
        {
            // Must be set before FillParameters, because FillParameters reads the parameter ids
            // from this table; in the other order the id lookups would hit a null table.
            this.SoftwareOptionsParam = new SoftwareOptionsParameter83();
            this.FillParameters(enumRepo, doubleRepo);
        }

        public override IEnumValueData MasteringType { get; set; }

        public override IEnumValueData RescueSystemEnabled { get; protected set; }

        public override IEnumValueData SecondBrakeEnabled { get; protected set; }

        protected override void FillParameters(IEnumParameterRepository enumParamRepository, IDoubleParameterRepository doubleParamRepository)
        {
            // Base parameters are filled first, so the base set is complete before the
            // layout-specific entries are added.
            base.FillParameters(enumParamRepository, doubleParamRepository);

            this.CartesianMonitoringEnabled = enumParamRepository.GetParameterById(this, this.SoftwareOptionsParam.CartesianMonitoringEnabledId);
            this.CartesianMonitoringEnabled.ValueChanged += this.OnHardwareParameterChanged;
            this.RescueSystemEnabled = enumParamRepository.GetParameterById(this, this.SoftwareOptionsParam.RescueSystemEnabled);
            this.RescueSystemEnabled.ValueChanged += this.OnHardwareParameterChanged;
            this.SecondBrakeEnabled = enumParamRepository.GetParameterById(this, this.SoftwareOptionsParam.SecondBrakeEnabled);
            this.SecondBrakeEnabled.ValueChanged += this.OnHardwareParameterChanged;
            // Mastering type gets no ValueChanged handler, so editing it never goes through
            // OnHardwareParameterChanged.
            this.MasteringType = enumParamRepository.GetParameterById(this, new AdjustmentMonitoringParameter().MasteringType);
        }

        /// <summary>
        /// Reloads only the mastering type, e.g. after it was put back to its default.
        /// </summary>
        public void UpdateMasteringtypeParameter(IParameterAccess paramAccess, ISafetyConfigData metadataAccess)
        {
            // The access objects are replaced before the reload, so the reload below sees the new
            // ones.
            this.ParameterAccess = paramAccess;
            this.MetadataAccess = metadataAccess;
            // reloadValues true rereads the stored value; resetChanges false keeps the changed
            // flag as it was.
            this.MasteringType.UpdateParameters(true, false);
        }
    }
}
