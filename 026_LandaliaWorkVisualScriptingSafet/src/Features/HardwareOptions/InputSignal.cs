/*
 * Maps the peripheral contactor parameter to the three InputSignalType members. The constructor
 * caches the codes for notUsed, externalPlc and krc from SoftwareOptionsParameter83 and maps the
 * default. GetValue and ConvertNewValue translate in opposite directions using those fields.
 * SetValue writes the converted code, asserts it against the label and saves.
 */
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel.Helpers;
using BelneVel.SafetyConfig.WorkVisualImpl;

namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features.HardwareOptions
{
    public class InputSignal : SafetyParamBase<InputSignalType>
    {
        /// <summary>
        /// These cached raw codes are shared by the default mapping, GetValue and ConvertNewValue.
        /// All three chains must stay in step when a member is added.
        /// </summary>
        private readonly uint notUsed;
        private readonly uint externalPlc;
        private readonly uint krc;

        private readonly ISafetyConfigWorkVisualVM viewModel;

        public InputSignal(ISafetyConfigWorkVisualVM viewModel)
        {
            this.viewModel = viewModel;

            SoftwareOptionsParameter83 IDs = new SoftwareOptionsParameter83();
            notUsed = IDs.PeripheralContactorNotUsed;
            externalPlc = IDs.PeripheralContactorByExternalPlc;
            krc = IDs.PeripheralContactorByKrc;

            // An unknown default stops construction, and the message carries the default entry's
            // label.
            uint value = viewModel.CommonData.PeripheralContactor.DefaultEnumValue.Value;

            if (value == notUsed)
            {
                Default = InputSignalType.NotUsed;
            }
            else if (value == externalPlc)
            {
                Default = InputSignalType.ExternalPlc;
            }
            else if (value == krc)
            {
                Default = InputSignalType.Krc;
            }
            else
            {
                throw new ScriptException("Unable to identify input signal default value: " + viewModel.CommonData.PeripheralContactor.DefaultEnumValue.Label);
            }
        }

        protected override InputSignalType GetValue()
        {
            // Unlike the default, the current code is looked up on every read. A code outside the
            // three throws, and the message carries the current entry's label.
            uint value = viewModel.CommonData.PeripheralContactor.CurrentEnumValue.Value;

            if (value == notUsed)
            {
                return InputSignalType.NotUsed;
            }
            else if (value == externalPlc)
            {
                return InputSignalType.ExternalPlc;
            }
            else if (value == krc)
            {
                return InputSignalType.Krc;
            }
            else
                throw new ScriptException("Unable to identify input signal: " + viewModel.CommonData.PeripheralContactor.CurrentEnumValue.Label);
        }

        protected override void SetValue(InputSignalType newValue)
        {
            uint convertedValue = ConvertNewValue(newValue);

            viewModel.CommonData.PeripheralContactor.SetValue(convertedValue);
            AssertParameterSetting(newValue, viewModel.CommonData.PeripheralContactor.Label);

            viewModel.Save();
        }

        private uint ConvertNewValue(InputSignalType newValue)
        {
            if (newValue == InputSignalType.NotUsed)
            {
                return notUsed;
            }
            else if (newValue == InputSignalType.ExternalPlc)
            {
                return externalPlc;
            }
            else if (newValue == InputSignalType.Krc)
            {
                return krc;
            }
            else
                throw new ScriptException($"Unable to set input signal: {newValue}");
        }
    }
}
