/*
 * Defines a sealed parameter set over the shared common base, using SoftwareOptionsParameter82 as
 * its software-options table. The constructor installs that table and then runs the shared
 * parameter fill, which reads its parameter ids from the table. This variant widens the ProfiSafe
 * test to include the selected customer interface. It leaves CartesianMonitoringEnabled null, and
 * its mastering-type, rescue-system and second-brake members throw NotSupportedException on any
 * access.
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

    public sealed class CommonParamData82 : CommonParamDataBase
    {
        internal CommonParamData82(
                                    ISafetyConfigBaseVM viewModel, 
                                    IEnumParameterRepository enumRepo, 
                                    IDoubleParameterRepository doubleRepo, 
                                    IDeviceController deviceController, 
                                    ICommunicationInterface communicationInterface)
            : base(viewModel, deviceController, communicationInterface)
        {
            // This must come before FillParameters, because the base fill reads parameter ids from
            // SoftwareOptionsParam and would dereference null otherwise.
            this.SoftwareOptionsParam = new SoftwareOptionsParameter82();
            this.FillParameters(enumRepo, doubleRepo);
        }

        public override bool IsProfiSafeInterface
        {
            get
            {
                // True when the device reports ProfiSafe, or when CustomerInterface holds either
                // ProfiSafe value of this options table. The base raises the change notification
                // for this property whenever CustomerInterface changes, so bindings re-read this
                // override.
                if (base.IsProfiSafeInterface)
                {
                    return true;
                }

                if (this.CustomerInterface.Value == SoftwareOptionsParam.ProfiSafeCustomerInterface || this.CustomerInterface.Value == SoftwareOptionsParam.ProfiSafeSmallRobotCustomerInterface)
                {
                    return true;
                }

                return false;
            }
        }

        [ExcludeFromDataReflection]
        public override IEnumValueData MasteringType
        {
            get
            {
                throw new NotSupportedException();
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

            // Explicitly null after the shared fill, so readers of CartesianMonitoringEnabled on
            // this variant must handle null, and no change handler is attached to it.
            this.CartesianMonitoringEnabled = null;
        }
    }
}
