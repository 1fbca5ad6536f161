/*
 * Defines a sealed parameter set over the shared common base, using SoftwareOptionsParameter83 as
 * its software-options table. The table is installed before the shared fill because the fill reads
 * parameter ids from it. Unlike the 82 set, this one loads CartesianMonitoringEnabled and logs its
 * edits as hardware changes. MasteringType reads as null, and rescue-system and second-brake
 * access throws NotSupportedException.
 */
namespace BelneVel.SafetyConfig.ViewModel.CommonDataModel
{
    using System;
    using BelneVel.Atoms.Device;
    using Common.BusConfiguration;
    using Interfaces;
    using SafeGridParameters;
    using Model;
    using BelneVel.Interfaces.Safety;
    using BelneVel.SafetyConfig.Interfaces;

    public sealed class CommonParamData83 : CommonParamDataBase
    {
        internal CommonParamData83(
                                    ISafetyConfigBaseVM viewModel, 
                                    IEnumParameterRepository enumRepo, 
                                    IDoubleParameterRepository doubleRepo, 
                                    IDeviceController deviceController, 
                                    ICommunicationInterface communicationInterface)
            : base(viewModel, deviceController, communicationInterface)
        {
            this.SoftwareOptionsParam = new SoftwareOptionsParameter83();
            this.FillParameters(enumRepo, doubleRepo);
        }
        
        [ExcludeFromDataReflection]
        public override IEnumValueData MasteringType
        {
            get
            {
                // Reading yields null rather than throwing; only assignment raises
                // NotSupportedException.
                return null;
            }

            set
            {
                throw new NotSupportedException();
            }
        }
        
        [ExcludeFromDataReflection]
        public override IEnumValueData RescueSystemEnabled
        {
            get
            {
                throw new NotSupportedException();
            }

            protected set
            {
                throw new NotSupportedException();
            }
        }

        [ExcludeFromDataReflection]
        public override IEnumValueData SecondBrakeEnabled
        {
            get
            {
                throw new NotSupportedException();
            }

            protected set
            {
                throw new NotSupportedException();
            }
        }
        
        protected override void FillParameters(IEnumParameterRepository enumParamRepository, IDoubleParameterRepository doubleParamRepository)
        {
            base.FillParameters(enumParamRepository, doubleParamRepository);

            // Runs after the base fill, using the same repository and this table's id. The
            // hardware handler groups its edits with the other hardware parameters into one
            // change-log entry.
            this.CartesianMonitoringEnabled = enumParamRepository.GetParameterById(this, this.SoftwareOptionsParam.CartesianMonitoringEnabledId);
            this.CartesianMonitoringEnabled.ValueChanged += this.OnHardwareParameterChanged;
        }
    }
}
