/*
 * Maps the operator safety acknowledge parameter between raw uint codes and the two
 * OperatorSafetyAckType members, ByButton and ExternalUnit. The constructor caches both codes from
 * SoftwareOptionsParameter83 and derives the default from them. Reads translate the current code
 * the same way. Writes convert back through ConvertNewValue, set the code, call
 * AssertParameterSetting with the label and then save the view model.
 */
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel.Helpers;
using BelneVel.SafetyConfig.WorkVisualImpl;

namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features.HardwareOptions
{
    public class OperatorSafetyAck : SafetyParamBase<OperatorSafetyAckType>
    {
        /// <summary>
        /// Both codes are read once here and used for every comparison in both directions.
        /// </summary>
        private readonly uint byButton;
        private readonly uint externalUnit;

        private readonly ISafetyConfigWorkVisualVM viewModel;

        public OperatorSafetyAck(ISafetyConfigWorkVisualVM viewModel)
        {
            this.viewModel = viewModel;

            SoftwareOptionsParameter83 IDs = new SoftwareOptionsParameter83();
            byButton = IDs.OperatorSafetyAckByButton;
            externalUnit = IDs.OperatorSafetyAckExternalUnit;

            uint value = viewModel.CommonData.OperatorSafetyAcknowledge.DefaultEnumValue.Value;

            // Any default code other than these two aborts construction, and HardwareOptions
            // construction with it.
            if (value == byButton)
            {
                Default = OperatorSafetyAckType.ByButton;
            }
            else if (value == externalUnit)
            {
                Default = OperatorSafetyAckType.ExternalUnit;
            }
            else
            {
                throw new ScriptException("Unable to identify operator safety acknowledge default value: " + viewModel.CommonData.OperatorSafetyAcknowledge.DefaultEnumValue.Label);
            }
        }

        protected override OperatorSafetyAckType GetValue()
        {
            // This is the same two-way test as in the constructor, applied to the current entry.
            // It can therefore throw at read time even after construction succeeded.
            uint value = viewModel.CommonData.OperatorSafetyAcknowledge.CurrentEnumValue.Value;

            if (value == byButton)
            {
                return OperatorSafetyAckType.ByButton;
            }
            else if (value == externalUnit)
            {
                return OperatorSafetyAckType.ExternalUnit;
            }
            else
                throw new ScriptException("Unable to identify operator safety acknowledge: " + viewModel.CommonData.OperatorSafetyAcknowledge.CurrentEnumValue.Label);
        }

        protected override void SetValue(OperatorSafetyAckType newValue)
        {
            uint convertedValue = ConvertNewValue(newValue);

            viewModel.CommonData.OperatorSafetyAcknowledge.SetValue(convertedValue);
            AssertParameterSetting(newValue, viewModel.CommonData.OperatorSafetyAcknowledge.Label);

            viewModel.Save();
        }

        private uint ConvertNewValue(OperatorSafetyAckType newValue)
        {
            if (newValue == OperatorSafetyAckType.ByButton)
            {
                return byButton;
            }
            else if (newValue == OperatorSafetyAckType.ExternalUnit)
            {
                return externalUnit;
            }
            else
                throw new ScriptException($"Unable to set operator safety ack: {newValue}");
        }
    }
}
