/*
 * Turns values of several configuration enums into localized display strings from Resources for
 * WPF bindings, and turns those strings back into enum values. Convert sends any IEnumerable to
 * ConvertEnum, which picks a translator by the runtime type name, and sends everything else to
 * ConvertSingleValue, which picks one by pattern matching. Each enum has a single-value
 * translator, a list translator that loops over it, and a GetBack parser that compares text
 * against the same resource strings. A value survives a round trip only while the Translate
 * mapping and the GetBack mapping for its enum name the same resource string for the same member.
 * SafetyOptionType is the exception: both directions go through SafetyOptionTypeConverter.
 */
#pragma warning disable 1591

namespace LanviTix.SafetyConfiguration.UI
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using LanviTix.SafetyConfiguration.Contracts.Enums;
    using LanviTix.SafetyConfiguration.Contracts.OptionHandling;
    using UI.Properties;
    using UI.SpaceMonitoring.AxisSliders.SpaceMonOverview.Filter;

    /// <summary>
    /// Holds no state: every member it calls is static, so one instance can be shared by any number
    /// of bindings.
    /// </summary>
    public class EnumToTranslatedStringConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// The culture argument is not passed on; each string comes from the Resources properties
        /// as they read at call time. The parameter and targetType arguments are ignored in this
        /// direction.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Arrays of enum values, such as a ComboBox item source, take this branch and come
            // back as a string array of equal length. A null value fails the type test and reaches
            // ConvertSingleValue, whose default case returns it as null.
            if (value is IEnumerable valueAsEnumerable)
            {
                return ConvertEnum(valueAsEnumerable);
            }

            // A single enum value becomes one translated string. A value of any other type is
            // returned unchanged.
            return ConvertSingleValue(value);
        }

        /// <summary>
        /// Dispatches on the exact full name of the target type, so the types must match exactly.
        /// For a Nullable target such as SpaceActivation?, FullName is the generic Nullable name,
        /// no branch matches, and the method returns null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns null for a non-string value before any parsing, so a null from the view
            // never reaches the GetBack methods.
            if (targetType.FullName == null || !(value is string valueAsString))
            {
                return null;
            }

            // Each branch hands the string to the GetBack method for that enum. Those methods
            // throw ArgumentException for text that matches none of their resource strings, so a
            // binding that pushes free text here gets an exception, not null.
            if (targetType.FullName.Equals(typeof(SpaceActivation).FullName))
            {
                return GetBackSpaceActivation(valueAsString);
            }

            if (targetType.FullName.Equals(typeof(SpaceVMaxValidIf).FullName))
            {
                return GetBackSpaceVMaxValidIf(valueAsString);
            }

            if (targetType.FullName.Equals(typeof(SpaceFilterSetting).FullName))
            {
                return GetBackSpaceFilter(valueAsString);
            }

            if (targetType.FullName.Equals(typeof(MasteringType).FullName))
            {
                return GetBackMasteringType(valueAsString);
            }

            if (targetType.FullName.Equals(typeof(MasteringTestInput).FullName))
            {
                return GetBackMasteringTestInput(valueAsString);
            }

            if (targetType.FullName.Equals(typeof(CustomerInterfaceType).FullName))
            {
                return GetBackCustomerInterface(valueAsString);
            }

            if (targetType.FullName.Equals(typeof(Us2PeripheralContactor).FullName))
            {
                return GetBackUs2Contactor(valueAsString);
            }

            if (targetType.FullName.Equals(typeof(OperatorSafetyAck).FullName))
            {
                return GetBackOperatorSafetyAcknowledgment(valueAsString);
            }

            if (targetType.FullName.Equals(typeof(SafetyNetworkSnnInputMethod).FullName))
            {
                return GetBackSafetyNetworkSnnInputMethod(valueAsString);
            }

            // SafetyOptionType names are parsed by SafetyOptionTypeConverter.ToType. It is the
            // reverse partner of the ToName call used in ConvertEnum and ConvertSingleValue.
            if (targetType.FullName.Equals(typeof(SafetyOptionType).FullName))
            {
                return SafetyOptionTypeConverter.ToType(valueAsString);
            }

            // Default for unknown enumerations, should never be reached
            return null;
        }

        /// <summary>
        /// Chooses a translator by checking whether the runtime type's full name contains an enum's
        /// simple name. An array of SpaceActivation has the full name of the enum followed by [],
        /// so it matches the first check. The cast that follows needs a real array; another
        /// collection whose name contains the enum name passes the check but fails the cast.
        /// </summary>
        private static string[] ConvertEnum(IEnumerable value)
        {
            // Type.FullName can be null for some generic or open types. In that case the method
            // skips the name checks and formats each element with ToString.
            var valueType = value.GetType().FullName;
            if (valueType == null)
            {
                // Default for unknown enumerations.
                return value.Cast<object>().Select(val => val.ToString()).ToArray();
            }

            // The checks run in order and the first substring match wins. A new enum whose name
            // contains an earlier name, for example one ending in MasteringTypeExtra, would be
            // caught by the earlier branch unless it is placed above it.
            if (valueType.Contains(nameof(SpaceActivation)))
            {
                return TranslateSpaceActivation((SpaceActivation[])value);
            }

            if (valueType.Contains(nameof(SpaceVMaxValidIf)))
            {
                return TranslateVMaxValidIf((SpaceVMaxValidIf[])value);
            }

            if (valueType.Contains(nameof(SpaceFilterSetting)))
            {
                return TranslateSpaceFilter((SpaceFilterSetting[])value);
            }

            if (valueType.Contains(nameof(MasteringType)))
            {
                return TranslateMasteringType((MasteringType[])value);
            }

            if (valueType.Contains(nameof(MasteringTestInput)))
            {
                return TranslateMasteringTestInput((MasteringTestInput[])value);
            }

            if (valueType.Contains(nameof(CustomerInterfaceType)))
            {
                return TranslateCustomerInterface((CustomerInterfaceType[])value);
            }

            if (valueType.Contains(nameof(Us2PeripheralContactor)))
            {
                return TranslateUs2Contactor((Us2PeripheralContactor[])value);
            }

            if (valueType.Contains(nameof(OperatorSafetyAck)))
            {
                return TranslateOperatorSafetyAcknowledgement((OperatorSafetyAck[])value);
            }

            if (valueType.Contains(nameof(SafetyNetworkSnnInputMethod)))
            {
                return TranslateSafetyNetworkSnnInputMethod((SafetyNetworkSnnInputMethod[])value);
            }

            // Maps each element through SafetyOptionTypeConverter.ToName, so array and single
            // values get the same text.
            if (valueType.Contains(nameof(SafetyOptionType)))
            {
                return ((SafetyOptionType[])value).Select(SafetyOptionTypeConverter.ToName).ToArray();
            }

            // Default for unknown enumerations
            return value.Cast<object>().Select(val => val.ToString()).ToArray();
        }

        /// <summary>
        /// Type patterns on a boxed enum match only the exact enum type. A boxed int with value 1
        /// matches none of the cases and goes to default.
        /// </summary>
        private static object ConvertSingleValue(object value)
        {
            switch (value)
            {
                case SpaceActivation casted:
                    return TranslateSpaceActivation(casted);
                case SpaceVMaxValidIf casted:
                    return TranslateVMaxValidIf(casted);
                case SpaceFilterSetting casted:
                    return TranslateSpaceFilter(casted);
                case MasteringType casted:
                    return TranslateMasteringType(casted);
                case MasteringTestInput casted:
                    return TranslateMasteringTestInput(casted);
                case CustomerInterfaceType casted:
                    return TranslateCustomerInterface(casted);
                case Us2PeripheralContactor casted:
                    return TranslateUs2Contactor(casted);
                case OperatorSafetyAck casted:
                    return TranslateOperatorSafetyAcknowledgement(casted);
                case SafetyNetworkSnnInputMethod casted:
                    return TranslateSafetyNetworkSnnInputMethod(casted);
                case SafetyOptionType casted:
                    return SafetyOptionTypeConverter.ToName(casted);

                // For unknown values, return it unchanged, should never be reached
                default:
                    // Non-enum values and null pass through as they are, so the binding shows
                    // whatever their own string form is.
                    return value;
            }
        }

        /// <summary>
        /// Compares with string.Equals, which is ordinal and case-sensitive against the current
        /// resource text. For example, a lower-cased copy of Resources.Automatic does not match and
        /// throws. The checks run in order, so if two resources had the same text in some culture,
        /// the first enum member would always be returned.
        /// </summary>
        private static CustomerInterfaceType GetBackCustomerInterface(string value)
        {
            if (value.Equals(Resources.Automatic))
            {
                return CustomerInterfaceType.Automatic;
            }

            if (value.Equals(Resources.Discrete))
            {
                return CustomerInterfaceType.Discrete;
            }

            if (value.Equals(Resources.DiscreteC5MicroWithJr))
            {
                return CustomerInterfaceType.DiscreteC5MicroWithJr;
            }

            if (value.Equals(Resources.DiscreteC5MicroWithJrAndOperatingModeOutput))
            {
                return CustomerInterfaceType.DiscreteC5MicroWithJrAndOperatingModeOutput;
            }

            // The Profisafe member is shown under the ProfisafeWithMedical2ndBrake text, and
            // TranslateCustomerInterface uses the same pairing, so the round trip holds.
            if (value.Equals(Resources.ProfisafeWithMedical2ndBrake))
            {
                return CustomerInterfaceType.Profisafe;
            }

            // Reached for any unmatched text, including the plain ToString name that the
            // translators fall back to. For example, an undefined CustomerInterfaceType translates
            // to its number, and that number cannot be parsed back here.
            throw new ArgumentException("value");
        }

        private static MasteringTestInput GetBackMasteringTestInput(string value)
        {
            if (value.Equals(Resources.MasteringTestInputAtCabinet))
            {
                return MasteringTestInput.AtCabinet;
            }

            if (value.Equals(Resources.MasteringTestInputByBusInterface))
            {
                return MasteringTestInput.BusInterface;
            }

            throw new ArgumentException("value");
        }

        private static MasteringType GetBackMasteringType(string value)
        {
            if (value.Equals(Resources.MasteringTypeReferenceSwitch))
            {
                return MasteringType.ReferenceSwitch;
            }

            if (value.Equals(Resources.MasteringTypeExternalConfirmation))
            {
                return MasteringType.ExternalConfirmation;
            }

            throw new ArgumentException("value");
        }

        private static OperatorSafetyAck GetBackOperatorSafetyAcknowledgment(string value)
        {
            // ByButton stands for ButtonAndKcpAllowed and ExternalUnit stands for ExternalAckUnit.
            // The pairs must stay aligned with TranslateOperatorSafetyAcknowledgement.
            if (value.Equals(Resources.ByButton))
            {
                return OperatorSafetyAck.ButtonAndKcpAllowed;
            }

            if (value.Equals(Resources.ExternalUnit))
            {
                return OperatorSafetyAck.ExternalAckUnit;
            }

            throw new ArgumentException("value");
        }

        private static SafetyNetworkSnnInputMethod GetBackSafetyNetworkSnnInputMethod(string value)
        {
            if (value.Equals(Resources.SnnInputMethodFormatted))
            {
                return SafetyNetworkSnnInputMethod.Formatted;
            }

            if (value.Equals(Resources.SnnInputMethodHexadecimal))
            {
                return SafetyNetworkSnnInputMethod.Hexadecimal;
            }

            if (value.Equals(Resources.SnnInputMethodDecimal))
            {
                return SafetyNetworkSnnInputMethod.Decimal;
            }

            throw new ArgumentException("value");
        }

        /// <summary>
        /// Returns exactly three members, each paired with one text in TranslateSpaceActivation;
        /// any other text throws.
        /// </summary>
        private static SpaceActivation GetBackSpaceActivation(string value)
        {
            if (value.Equals(Resources.SpaceActivationAlwaysActive))
            {
                return SpaceActivation.AlwaysActive;
            }

            if (value.Equals(Resources.SpaceActivationByInput))
            {
                return SpaceActivation.ByInput;
            }

            if (value.Equals(Resources.SpaceActivationInactive))
            {
                return SpaceActivation.Inactive;
            }

            throw new ArgumentException("value");
        }

        private static SpaceFilterSetting GetBackSpaceFilter(string value)
        {
            if (value.Equals(Resources.SpaceFilterOperatingArea))
            {
                return SpaceFilterSetting.OperatingArea;
            }

            if (value.Equals(Resources.SpaceFilterAllSpaces))
            {
                return SpaceFilterSetting.AllSpaces;
            }

            if (value.Equals(Resources.SpaceFilterActiveSpaces))
            {
                return SpaceFilterSetting.ActiveSpaces;
            }

            if (value.Equals(Resources.SpaceFilterStoppingSpaces))
            {
                return SpaceFilterSetting.StoppingSpaces;
            }

            if (value.Equals(Resources.SpaceFilterViolatedStoppingSpaces))
            {
                return SpaceFilterSetting.ViolatedStoppingSpaces;
            }

            if (value.Equals(Resources.SpaceFilterAllAlarmSpaces))
            {
                return SpaceFilterSetting.AllAlarmSpaces;
            }

            if (value.Equals(Resources.SpaceFilterActiveAlarmSpaces))
            {
                return SpaceFilterSetting.ActiveAlarmSpaces;
            }

            throw new ArgumentException("value");
        }

        private static SpaceVMaxValidIf GetBackSpaceVMaxValidIf(string value)
        {
            if (value.Equals(Resources.SpaceVMaxValidIfDeactivated))
            {
                return SpaceVMaxValidIf.DeactivateVMaxValid;
            }

            if (value.Equals(Resources.SpaceVMaxValidIfViolated))
            {
                return SpaceVMaxValidIf.SpaceViolated;
            }

            if (value.Equals(Resources.SpaceVMaxValidIfNotViolated))
            {
                return SpaceVMaxValidIf.SpaceNotViolated;
            }

            throw new ArgumentException("value");
        }

        /// <summary>
        /// The display names differ from the member names: NoContactors is NotUsed, TwoContactors
        /// is FromKrc and PlcContactors is FromExternalPlc. These pairings must match
        /// TranslateUs2Contactor, or a selected item will convert back to a different member.
        /// </summary>
        private static Us2PeripheralContactor GetBackUs2Contactor(string value)
        {
            if (value.Equals(Resources.NotUsed))
            {
                return Us2PeripheralContactor.NoContactors;
            }

            if (value.Equals(Resources.FromKrc))
            {
                return Us2PeripheralContactor.TwoContactors;
            }

            if (value.Equals(Resources.FromExternalPlc))
            {
                return Us2PeripheralContactor.PlcContactors;
            }

            throw new ArgumentException("value");
        }

        /// <summary>
        /// The discard arm covers values cast from integers that name no member. Enum.ToString then
        /// gives the number, for example "7", which the UI shows as-is but GetBackCustomerInterface
        /// rejects.
        /// </summary>
        private static string TranslateCustomerInterface(CustomerInterfaceType customerInterfaceValue)
        {
            return customerInterfaceValue switch
            {
                CustomerInterfaceType.Automatic => Resources.Automatic,
                CustomerInterfaceType.Discrete => Resources.Discrete,
                CustomerInterfaceType.DiscreteC5MicroWithJr => Resources.DiscreteC5MicroWithJr,
                CustomerInterfaceType.DiscreteC5MicroWithJrAndOperatingModeOutput => Resources.DiscreteC5MicroWithJrAndOperatingModeOutput,
                CustomerInterfaceType.Profisafe => Resources.ProfisafeWithMedical2ndBrake,

                _ => customerInterfaceValue.ToString()
            };
        }

        /// <summary>
        /// Builds a string array of the same length and order, one translation per element, so
        /// index i of the result labels element i of the input. An empty list gives an empty array.
        /// Arrays reach this overload because they implement IReadOnlyList.
        /// </summary>
        private static string[] TranslateCustomerInterface(IReadOnlyList<CustomerInterfaceType> customerInterfaceValues)
        {
            var returnValues = new string[customerInterfaceValues.Count];
            for (int i = 0; i < customerInterfaceValues.Count; ++i)
            {
                returnValues[i] = TranslateCustomerInterface(customerInterfaceValues[i]);
            }

            return returnValues;
        }

        /// <summary>
        /// Two members map to resource text; any other value falls back to its ToString form.
        /// </summary>
        private static string TranslateMasteringTestInput(MasteringTestInput masteringTestInputValue)
        {
            return masteringTestInputValue switch
            {
                MasteringTestInput.AtCabinet => Resources.MasteringTestInputAtCabinet,
                MasteringTestInput.BusInterface => Resources.MasteringTestInputByBusInterface,
                _ => masteringTestInputValue.ToString()
            };
        }

        /// <summary>
        /// Translates element by element, keeping order and count, with the same fallback for
        /// unknown members.
        /// </summary>
        private static string[] TranslateMasteringTestInput(IReadOnlyList<MasteringTestInput> masteringTestInputValues)
        {
            var returnValues = new string[masteringTestInputValues.Count];
            for (int i = 0; i < masteringTestInputValues.Count; ++i)
            {
                returnValues[i] = TranslateMasteringTestInput(masteringTestInputValues[i]);
            }

            return returnValues;
        }

        /// <summary>
        /// Pairs ReferenceSwitch and ExternalConfirmation with the two texts that
        /// GetBackMasteringType checks.
        /// </summary>
        private static string TranslateMasteringType(MasteringType masteringTypeValue)
        {
            return masteringTypeValue switch
            {
                MasteringType.ReferenceSwitch => Resources.MasteringTypeReferenceSwitch,
                MasteringType.ExternalConfirmation => Resources.MasteringTypeExternalConfirmation,
                _ => masteringTypeValue.ToString()
            };
        }

        /// <summary>
        /// Keeps positions aligned with the input list so a selected index in the view identifies
        /// the same enum element.
        /// </summary>
        private static string[] TranslateMasteringType(IReadOnlyList<MasteringType> masteringTypeValues)
        {
            var returnValues = new string[masteringTypeValues.Count];
            for (int i = 0; i < masteringTypeValues.Count; ++i)
            {
                returnValues[i] = TranslateMasteringType(masteringTypeValues[i]);
            }

            return returnValues;
        }

        /// <summary>
        /// Delegates each element to the single-value overload below and keeps the input order.
        /// </summary>
        private static string[] TranslateOperatorSafetyAcknowledgement(IReadOnlyList<OperatorSafetyAck> operatorSafetyAckValues)
        {
            var returnValues = new string[operatorSafetyAckValues.Count];
            for (int i = 0; i < operatorSafetyAckValues.Count; ++i)
            {
                returnValues[i] = TranslateOperatorSafetyAcknowledgement(operatorSafetyAckValues[i]);
            }

            return returnValues;
        }

        /// <summary>
        /// Any other member, such as one added to the enum later, appears under its code name until
        /// an arm and a matching GetBack branch are added.
        /// </summary>
        private static string TranslateOperatorSafetyAcknowledgement(OperatorSafetyAck operatorSafetyAckValue)
        {
            return operatorSafetyAckValue switch
            {
                OperatorSafetyAck.ButtonAndKcpAllowed => Resources.ByButton,
                OperatorSafetyAck.ExternalAckUnit => Resources.ExternalUnit,
                _ => operatorSafetyAckValue.ToString()
            };
        }

        /// <summary>
        /// Three members map to the same resource texts that GetBackSafetyNetworkSnnInputMethod
        /// tests, in the same pairing.
        /// </summary>
        private static string TranslateSafetyNetworkSnnInputMethod(SafetyNetworkSnnInputMethod snnInputMethodValue)
        {
            return snnInputMethodValue switch
            {
                SafetyNetworkSnnInputMethod.Formatted => Resources.SnnInputMethodFormatted,
                SafetyNetworkSnnInputMethod.Hexadecimal => Resources.SnnInputMethodHexadecimal,
                SafetyNetworkSnnInputMethod.Decimal => Resources.SnnInputMethodDecimal,
                _ => snnInputMethodValue.ToString()
            };
        }

        /// <summary>
        /// Returns one string per input element at the same index.
        /// </summary>
        private static string[] TranslateSafetyNetworkSnnInputMethod(IReadOnlyList<SafetyNetworkSnnInputMethod> snnInputMethodValues)
        {
            var returnValues = new string[snnInputMethodValues.Count];
            for (int i = 0; i < snnInputMethodValues.Count; ++i)
            {
                returnValues[i] = TranslateSafetyNetworkSnnInputMethod(snnInputMethodValues[i]);
            }

            return returnValues;
        }

        /// <summary>
        /// For example, SpaceActivation.ByInput becomes Resources.SpaceActivationByInput, and
        /// ConvertBack turns that text into ByInput again. (SpaceActivation)99 becomes "99", and
        /// ConvertBack throws on it.
        /// </summary>
        private static string TranslateSpaceActivation(SpaceActivation spaceActivationValue)
        {
            return spaceActivationValue switch
            {
                SpaceActivation.AlwaysActive => Resources.SpaceActivationAlwaysActive,
                SpaceActivation.ByInput => Resources.SpaceActivationByInput,
                SpaceActivation.Inactive => Resources.SpaceActivationInactive,
                _ => spaceActivationValue.ToString()
            };
        }

        /// <summary>
        /// Used by ConvertEnum for SpaceActivation arrays; length and order match the input.
        /// </summary>
        private static string[] TranslateSpaceActivation(IReadOnlyList<SpaceActivation> spaceActivationValues)
        {
            var returnValues = new string[spaceActivationValues.Count];
            for (int i = 0; i < spaceActivationValues.Count; ++i)
            {
                returnValues[i] = TranslateSpaceActivation(spaceActivationValues[i]);
            }

            return returnValues;
        }

        /// <summary>
        /// Covers all seven members that GetBackSpaceFilter parses, so every listed filter setting
        /// can make a round trip.
        /// </summary>
        private static string TranslateSpaceFilter(SpaceFilterSetting spaceFilterSettingSetting)
        {
            return spaceFilterSettingSetting switch
            {
                SpaceFilterSetting.OperatingArea => Resources.SpaceFilterOperatingArea,
                SpaceFilterSetting.AllSpaces => Resources.SpaceFilterAllSpaces,
                SpaceFilterSetting.ActiveSpaces => Resources.SpaceFilterActiveSpaces,
                SpaceFilterSetting.StoppingSpaces => Resources.SpaceFilterStoppingSpaces,
                SpaceFilterSetting.ViolatedStoppingSpaces => Resources.SpaceFilterViolatedStoppingSpaces,
                SpaceFilterSetting.AllAlarmSpaces => Resources.SpaceFilterAllAlarmSpaces,
                SpaceFilterSetting.ActiveAlarmSpaces => Resources.SpaceFilterActiveAlarmSpaces,
                _ => spaceFilterSettingSetting.ToString()
            };
        }

        /// <summary>
        /// Loops over the list with the single-value overload; an empty list gives an empty array.
        /// </summary>
        private static string[] TranslateSpaceFilter(IReadOnlyList<SpaceFilterSetting> spaceFilterValues)
        {
            var returnValue = new string[spaceFilterValues.Count];
            for (int i = 0; i < spaceFilterValues.Count; ++i)
            {
                returnValue[i] = TranslateSpaceFilter(spaceFilterValues[i]);
            }

            return returnValue;
        }

        /// <summary>
        /// Converts each contactor value through the single-value overload, keeping the input
        /// order.
        /// </summary>
        private static string[] TranslateUs2Contactor(IReadOnlyList<Us2PeripheralContactor> us2ContactorValues)
        {
            var returnValue = new string[us2ContactorValues.Count];
            for (int i = 0; i < us2ContactorValues.Count; ++i)
            {
                returnValue[i] = TranslateUs2Contactor(us2ContactorValues[i]);
            }

            return returnValue;
        }

        /// <summary>
        /// The texts describe where the contactors come from, not their member names. Only these
        /// three members have a reverse mapping in GetBackUs2Contactor.
        /// </summary>
        private static string TranslateUs2Contactor(Us2PeripheralContactor us2ContactorValue)
        {
            return us2ContactorValue switch
            {
                Us2PeripheralContactor.NoContactors => Resources.NotUsed,
                Us2PeripheralContactor.TwoContactors => Resources.FromKrc,
                Us2PeripheralContactor.PlcContactors => Resources.FromExternalPlc,
                _ => us2ContactorValue.ToString()
            };
        }

        /// <summary>
        /// Builds the display list for SpaceVMaxValidIf arrays, one entry per element in input
        /// order.
        /// </summary>
        private static string[] TranslateVMaxValidIf(IReadOnlyList<SpaceVMaxValidIf> spaceVMaxValidIfValues)
        {
            var returnValues = new string[spaceVMaxValidIfValues.Count];
            for (int i = 0; i < spaceVMaxValidIfValues.Count; ++i)
            {
                returnValues[i] = TranslateVMaxValidIf(spaceVMaxValidIfValues[i]);
            }

            return returnValues;
        }

        /// <summary>
        /// The arm order differs from GetBackSpaceVMaxValidIf, which has no effect because each
        /// member maps to its own resource text. For example, SpaceNotViolated gives
        /// SpaceVMaxValidIfNotViolated and parses back to SpaceNotViolated.
        /// </summary>
        private static string TranslateVMaxValidIf(SpaceVMaxValidIf spaceVMaxValidIfValue)
        {
            return spaceVMaxValidIfValue switch
            {
                SpaceVMaxValidIf.DeactivateVMaxValid => Resources.SpaceVMaxValidIfDeactivated,
                SpaceVMaxValidIf.SpaceNotViolated => Resources.SpaceVMaxValidIfNotViolated,
                SpaceVMaxValidIf.SpaceViolated => Resources.SpaceVMaxValidIfViolated,
                _ => spaceVMaxValidIfValue.ToString()
            };
        }
    }
}
