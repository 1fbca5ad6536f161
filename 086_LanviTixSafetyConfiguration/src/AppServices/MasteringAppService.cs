/*
 * Translates the mastering settings of a controller between the public enums and the raw numeric
 * values stored in the common safety data. Getters read CurrentEnumValue.Value and map it with a
 * switch. Setters convert through private overloads and write the number as an invariant-culture
 * string. Each change raises the matching event with this service as sender. Values that have no
 * mapping in either direction raise InvalidOperationException rather than being stored or guessed.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;

using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;

namespace LanviTix.SafetyConfiguration.AppServices
{
    [Export(typeof(IMasteringAppService))]
    public class MasteringAppService : IMasteringAppService
    {
        /// <summary>
        /// Raw values of the MasteringInput parameter; the getter and ConvertNewValue must agree on
        /// these numbers, or a value written by a setter would no longer read back.
        /// </summary>
        private const uint MasteringInputAtCabinet = 0;
        private const uint MasteringInputByProfiSafe = 1;

        /// <summary>
        /// Raw values of the MasteringType parameter, mapped the same way as the input constants
        /// above.
        /// </summary>
        private const uint MasteringTypeExternalConfirmation = 1;

        private const uint MasteringTypeReferenceSwitch = 0;

        private readonly ISafetyCommonDataProv modelDataProvider;

        [ImportingConstructor]
        public MasteringAppService([Import] ISafetyCommonDataProv modelDataProvider)
        {
            this.modelDataProvider = modelDataProvider;
        }

        public event EventHandler<MasteringChangedEventArg> MasteringTestInputChanged;

        public event EventHandler<MasteringChangedEventArg> MasteringTypeChanged;

        public MasteringTestInput GetMasteringTestInput(string controllerId)
        {
            // The number stored in the model is switched on directly, so any stored value other
            // than 0 or 1 ends in the default branch.
            var currentValue = this.modelDataProvider.GetCommonData(controllerId).MasteringInput.CurrentEnumValue;
            switch (currentValue.Value)
            {
                case MasteringInputAtCabinet:
                    return MasteringTestInput.AtCabinet;

                case MasteringInputByProfiSafe:
                    return MasteringTestInput.ByProfiSafeTestable;

                default:
                    // The stored label is used in the message because the raw number alone would
                    // not show which setting was found.
                    throw new InvalidOperationException("Unable to identify mastering test input: " +
                                                        currentValue.Label);
            }
        }

        public MasteringType GetMasteringType(string controllerId)
        {
            var currentValue = this.modelDataProvider.GetCommonData(controllerId).MasteringType.CurrentEnumValue;
            switch (currentValue.Value)
            {
                case MasteringTypeReferenceSwitch:
                    return MasteringType.ReferenceSwitch;

                case MasteringTypeExternalConfirmation:
                    return MasteringType.ExternalConfirmation;

                default:
                    throw new InvalidOperationException("Unable to identify mastering type: " + currentValue.Label);
            }
        }

        public void ResetToDefault(string controllerId)
        {
            // Input is reset and announced before the type is reset, so a
            // MasteringTestInputChanged handler sees the old mastering type still in place.
            this.modelDataProvider.GetCommonData(controllerId).MasteringInput.ToDefault();
            this.MasteringTestInputChanged?.Invoke(this, new MasteringChangedEventArg(controllerId));

            this.modelDataProvider.GetCommonData(controllerId).MasteringType.ToDefault();
            this.MasteringTypeChanged?.Invoke(this, new MasteringChangedEventArg(controllerId));
        }

        public void SetMasteringTestInput(MasteringTestInput value, string controllerId)
        {
            var internalValue = ConvertNewValue(value);
            // ByProfiSafeTestable converts to 1 and is stored as the string "1"; the enum value is
            // checked by ConvertNewValue before anything is written.
            this.modelDataProvider.GetCommonData(controllerId).MasteringInput.CurrentValue =
                internalValue.ToString(CultureInfo.InvariantCulture);
            this.MasteringTestInputChanged?.Invoke(this, new MasteringChangedEventArg(controllerId));
        }

        public void SetMasteringType(MasteringType value, string controllerId)
        {
            var internalValue = ConvertNewValue(value);
            this.modelDataProvider.GetCommonData(controllerId).MasteringType.CurrentValue =
                internalValue.ToString(CultureInfo.InvariantCulture);
            this.MasteringTypeChanged?.Invoke(this, new MasteringChangedEventArg(controllerId));
        }

        /// <summary>
        /// Overload picked by argument type. A cast integer such as (MasteringType)7 reaches the
        /// default branch, so invalid values never reach the model.
        /// </summary>
        private static uint ConvertNewValue(MasteringType newValue)
        {
            switch (newValue)
            {
                case MasteringType.ReferenceSwitch:
                    return MasteringTypeReferenceSwitch;

                case MasteringType.ExternalConfirmation:
                    return MasteringTypeExternalConfirmation;

                default:
                    throw new InvalidOperationException("Unable to set mastering type: " + newValue);
            }
        }

        private static uint ConvertNewValue(MasteringTestInput newValue)
        {
            switch (newValue)
            {
                case MasteringTestInput.AtCabinet:
                    return MasteringInputAtCabinet;

                case MasteringTestInput.ByProfiSafeTestable:
                    return MasteringInputByProfiSafe;

                default:
                    throw new InvalidOperationException("Unable to set mastering test input: " + newValue);
            }
        }
    }
}
