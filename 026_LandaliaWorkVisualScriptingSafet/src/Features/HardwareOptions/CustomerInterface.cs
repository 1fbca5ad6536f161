/*
 * Translates the customer interface enum parameter between raw uint codes and the five
 * CustomerInterfaceType members. The constructor caches the five codes from
 * SoftwareOptionsParameter83 and maps the default. GetValue maps the current code through the same
 * comparison chain. SetValue runs the reverse chain in ConvertNewValue, writes the code, asserts
 * it against the label and saves. A code or enum value outside the five throws ScriptException
 * naming the offending label or value.
 */
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel.Helpers;
using BelneVel.SafetyConfig.WorkVisualImpl;

namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features.HardwareOptions
{
    public class CustomerInterface : SafetyParamBase<CustomerInterfaceType>
    {
        /// <summary>
        /// All three mapping chains compare against these five fields, and each chain must list the
        /// same five cases to stay symmetrical.
        /// </summary>
        private readonly uint automatic;
        private readonly uint discreteWithOperatingModeOutput;
        private readonly uint discreteC5MicroWithJr;
        private readonly uint discreteC5MicroWithJrAndOperatingModeOutput;
        private readonly uint profisafeWithMedical2ndBrake;

        private readonly ISafetyConfigWorkVisualVM viewModel;

        public CustomerInterface(ISafetyConfigWorkVisualVM viewModel)
        {
            this.viewModel = viewModel;

            SoftwareOptionsParameter83 IDs = new SoftwareOptionsParameter83();
            automatic = IDs.AutomaticCustomerInterface;
            discreteWithOperatingModeOutput = IDs.DiscreteWithOperatingModeOutput;
            discreteC5MicroWithJr = IDs.DiscreteC5MicroWithJr;
            discreteC5MicroWithJrAndOperatingModeOutput = IDs.DiscreteC5MicroWithJrAndOperatingModeOutput;
            profisafeWithMedical2ndBrake = IDs.ProfisafeWithMedical2ndBrake;

            // Codes are compared in a fixed order, automatic first. If two IDs ever shared a code,
            // the earlier branch would decide which enum member is returned.
            uint value = viewModel.CommonData.CustomerInterface.DefaultEnumValue.Value;

            if (value == automatic)
            {
                Default = CustomerInterfaceType.Automatic;
            }
            else if (value == discreteWithOperatingModeOutput)
            {
                Default = CustomerInterfaceType.DiscreteWithOperatingModeOutput;
            }
            else if (value == discreteC5MicroWithJr)
            {
                Default = CustomerInterfaceType.DiscreteC5MicroWithJr;
            }
            else if (value == discreteC5MicroWithJrAndOperatingModeOutput)
            {
                Default = CustomerInterfaceType.DiscreteC5MicroWithJrAndOperatingModeOutput;
            }
            else if (value == profisafeWithMedical2ndBrake)
            {
                Default = CustomerInterfaceType.ProfisafeWithMedical2ndBrake;
            }
            else
            {
                // Failing here makes HardwareOptions construction fail as well, because it builds
                // this wrapper in its constructor.
                throw new ScriptException("Unable to identify customer interface default value: " + viewModel.CommonData.CustomerInterface.DefaultEnumValue.Label);
            }
        }

        protected override CustomerInterfaceType GetValue()
        {
            // The current raw code is read on each call, and nothing is cached between reads.
            uint value = viewModel.CommonData.CustomerInterface.CurrentEnumValue.Value;

            if (value == automatic)
            {
                return CustomerInterfaceType.Automatic;
            }
            else if (value == discreteWithOperatingModeOutput)
            {
                return CustomerInterfaceType.DiscreteWithOperatingModeOutput;
            }
            else if (value == discreteC5MicroWithJr)
            {
                return CustomerInterfaceType.DiscreteC5MicroWithJr;
            }
            else if (value == discreteC5MicroWithJrAndOperatingModeOutput)
            {
                return CustomerInterfaceType.DiscreteC5MicroWithJrAndOperatingModeOutput;
            }
            else if (value == profisafeWithMedical2ndBrake)
            {
                return CustomerInterfaceType.ProfisafeWithMedical2ndBrake;
            }
            else
                throw new ScriptException("Unable to identify customer interface: " + viewModel.CommonData.CustomerInterface.CurrentEnumValue.Label);
        }

        protected override void SetValue(CustomerInterfaceType newValue)
        {
            uint convertedValue = ConvertNewValue(newValue);

            // The enum parameter's SetValue takes the raw code, not the script enum.
            viewModel.CommonData.CustomerInterface.SetValue(convertedValue);
            AssertParameterSetting(newValue, viewModel.CommonData.CustomerInterface.Label);

            // Save comes after the assertion, so an assertion that throws skips it.
            viewModel.Save();
        }

        private uint ConvertNewValue(CustomerInterfaceType newValue)
        {
            if (newValue == CustomerInterfaceType.Automatic)
            {
                return automatic;
            }
            else if (newValue == CustomerInterfaceType.DiscreteWithOperatingModeOutput)
            {
                return discreteWithOperatingModeOutput;
            }
            else if (newValue == CustomerInterfaceType.DiscreteC5MicroWithJr)
            {
                return discreteC5MicroWithJr;
            }
            else if (newValue == CustomerInterfaceType.DiscreteC5MicroWithJrAndOperatingModeOutput)
            {
                return discreteC5MicroWithJrAndOperatingModeOutput;
            }
            else if (newValue == CustomerInterfaceType.ProfisafeWithMedical2ndBrake)
            {
                return profisafeWithMedical2ndBrake;
            }
            else
                throw new ScriptException("Unable to set customer interface: " + newValue.ToString());
        }
    }
}
