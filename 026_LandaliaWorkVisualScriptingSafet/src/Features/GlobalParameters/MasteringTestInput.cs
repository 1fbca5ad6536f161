/*
 * Translates the mastering input enum parameter between its raw uint codes and the
 * MasteringTestInputValues script enum. The constructor takes the two codes from
 * SopGlobalParameter, caches them in fields and maps the default. GetValue maps the current raw
 * code the same way. SetValue reverses the mapping through ConvertNewValue before writing,
 * asserting and saving. Raw codes that match neither cached code are rejected with a
 * ScriptException on both paths.
 */
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel;
using BelneVel.SafetyConfig.ViewModel.Helpers;
using BelneVel.SafetyConfig.WorkVisualImpl;

namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features.GlobalParameters
{
    public class MasteringTestInput : SafetyParamBase<MasteringTestInputValues>
    {
        /// <summary>
        /// These codes are cached once, and every comparison in this class is made against these
        /// two fields.
        /// </summary>
        private readonly uint atCabinetValue;
        private readonly uint byBusInterfaceValue;

        private readonly ISafetyConfigWorkVisualVM viewModel;

        public MasteringTestInput(ISafetyConfigWorkVisualVM viewModel)
        {
            this.viewModel = viewModel;

            SopGlobalParameter IDs = new SopGlobalParameter();
            atCabinetValue = IDs.MasteringInputAtCabinet;
            byBusInterfaceValue = IDs.MasteringInputByProfiSafe;

            // An unrecognized default makes construction fail, so GlobalParameters, which builds
            // this wrapper, cannot be created either.
            uint value = viewModel.CommonData.MasteringInput.DefaultEnumValue.Value;

            if (value == atCabinetValue)
            {
                Default = MasteringTestInputValues.AtCabinet;
            }
            else if (value == byBusInterfaceValue)
            {
                Default = MasteringTestInputValues.ByBusInterface;
            }
            else
            {
                throw new ScriptException("Unable to identify mastering test input default value: " + viewModel.CommonData.MasteringInput.DefaultEnumValue.Label);
            }
        }

        protected override MasteringTestInputValues GetValue()
        {
            // The current value is mapped independently of Default. A configuration holding any
            // other code throws here even though construction succeeded.
            uint value = viewModel.CommonData.MasteringInput.CurrentEnumValue.Value;

            if (value == atCabinetValue)
            {
                return MasteringTestInputValues.AtCabinet;
            }
            else if (value == byBusInterfaceValue)
            {
                return MasteringTestInputValues.ByBusInterface;
            }
            else
                throw new ScriptException("Unable to identify mastering test input: " + viewModel.CommonData.MasteringInput.CurrentEnumValue.Label);
        }

        protected override void SetValue(MasteringTestInputValues newValue)
        {
            uint convertedValue = ConvertNewValue(newValue);

            // The raw code is written first and checked afterwards, and Save comes only after
            // AssertParameterSetting returns.
            viewModel.CommonData.MasteringInput.SetValue(convertedValue);
            AssertParameterSetting(newValue, viewModel.CommonData.MasteringInput.Label);

            viewModel.Save();
        }

        private uint ConvertNewValue(MasteringTestInputValues newValue)
        {
            if (newValue == MasteringTestInputValues.AtCabinet)
            {
                return atCabinetValue;
            }
            else if (newValue == MasteringTestInputValues.ByBusInterface)
            {
                return byBusInterfaceValue;
            }
            else
                throw new ScriptException($"Unable to set mastering test input: {newValue}");
        }
    }
}
