/*
 * Exposes the mastering type enum parameter as MasteringTypeValues, but only on firmware newer
 * than 8.4. The support check reads the firmware version from the device controller again in the
 * constructor and on every get and set. When the firmware is unsupported, the constructor skips
 * all setup and both accessors throw before touching the raw codes. Otherwise it works like the
 * other enum wrappers: codes from AdjustmentMonitoringParameter are cached, default and current
 * values are mapped by comparison, and writes are converted, asserted and saved.
 */
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel;
using BelneVel.SafetyConfig.ViewModel.Helpers;
using BelneVel.SafetyConfig.WorkVisualImpl;
using BelneVel.AtomsServices.ExtensionMethods;
using System;

namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features.GlobalParameters
{
    public class MasteringType : SafetyParamBase<MasteringTypeValues>
    {
        /// <summary>
        /// These stay 0 on unsupported firmware. Reads and writes are blocked in that case, so the
        /// zeros are never compared.
        /// </summary>
        private readonly uint externalConfirmationValue;
        private readonly uint referenceSwitchValue;

        private readonly ISafetyConfigWorkVisualVM viewModel;

        public MasteringType(ISafetyConfigWorkVisualVM viewModel)
        {
            this.viewModel = viewModel;
            if (MasteringTypeNotSupported())
            {
                // Do not assign any value. Parameters with dependency to this 
                // parameter cannot check for correct setting so they will have
                // null values.
            }
            else
            {
                AdjustmentMonitoringParameter IDs = new AdjustmentMonitoringParameter();
                externalConfirmationValue = IDs.MasteringTypeExternalConfirmation;
                referenceSwitchValue = IDs.MasteringTypeReferenceSwitch;

                uint value = viewModel.CommonData.MasteringType.DefaultEnumValue.Value;

                if (value == referenceSwitchValue)
                {
                    Default = MasteringTypeValues.ReferenceSwitch;
                }
                else if (value == externalConfirmationValue)
                {
                    Default = MasteringTypeValues.ExternalConfirmation;
                }
                else
                {
                    throw new ScriptException("Unable to identify mastering type default value: " + viewModel.CommonData.MasteringType.DefaultEnumValue.Label);
                }
            }
        }

        protected override MasteringTypeValues GetValue()
        {
            if (MasteringTypeNotSupported())
            {
                // The message uses the short class name, giving "MasteringType not available for
                // this firmware version."
                throw new ScriptException(GetType().Name + " not available for this firmware version.");
            }

            uint value = viewModel.CommonData.MasteringType.CurrentEnumValue.Value;

            if (value == referenceSwitchValue)
            {
                return MasteringTypeValues.ReferenceSwitch;
            }
            else if (value == externalConfirmationValue)
            {
                return MasteringTypeValues.ExternalConfirmation;
            }
            else
                throw new ScriptException("Unable to identify mastering type: " + viewModel.CommonData.MasteringType.CurrentEnumValue.Label);
        }

        protected override void SetValue(MasteringTypeValues newValue)
        {
            // This check comes before conversion. On unsupported firmware both cached codes are 0,
            // so ConvertNewValue would otherwise return 0 for either member.
            if (MasteringTypeNotSupported())
            {
                throw new ScriptException(GetType().Name + " not available for this firmware version.");
            }

            uint convertedValue = ConvertNewValue(newValue);

            viewModel.CommonData.MasteringType.SetValue(convertedValue);
            AssertParameterSetting(newValue, viewModel.CommonData.MasteringType.Label);

            viewModel.Save();
        }

        private uint ConvertNewValue(MasteringTypeValues newValue)
        {
            if (newValue == MasteringTypeValues.ReferenceSwitch)
            {
                return referenceSwitchValue;
            }
            else if (newValue == MasteringTypeValues.ExternalConfirmation)
            {
                return externalConfirmationValue;
            }
            else
                throw new ScriptException($"Unable to set mastering type: {newValue}");
        }

        private bool MasteringTypeNotSupported()
        {
            // The version is fetched on every call rather than cached, so the result reflects
            // whatever GetFirmwareVersion returns at that moment.
            System.Version deviceVersion = viewModel.DeviceController.GetFirmwareVersion();

            // The bound is inclusive: 8.3 and 8.4 count as unsupported, while 8.5 and 9.0 count as
            // supported.
            return deviceVersion <= new System.Version(8, 4);
        }
    }
}
