/*
 * Checks PROFINET station names and port names against regular expressions assembled from small
 * pattern pieces. Each station name rule appears twice: once inside StationNameAllConstraints,
 * which gives a single anchored regex for a quick pass or fail, and once as a standalone pattern
 * paired with an error message. ValidateStationName runs the combined regex first and, only when
 * it fails, tests every standalone pattern to list which rules were broken. Port names and full
 * port names of the form "[station]:port-nnn" have their own anchored regexes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Profinet.Resources;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Infrastructure;

namespace BelneVel.Dtms.Profinet.Infrastructure
{
    internal class ProfinetNameValidator : INameValidator, ITopolgyNameValidator
    {
        /// <summary>
        /// Matches "port-001" or "port-001-00002": three digits, optionally followed by a dash and
        /// five digits.
        /// </summary>
        public const string PortName = @"port-(\d{3})(-\d{5})?";

        public const string UnicodeStationName = @"\[(.*?)\]";

        private const string AnyCharacter = ".*";

        private const string AnyCharacterExceptDot = "[^.]";

        private const string AnyCharacterExceptDotUnlimited = "[^.]*";

        private const string DoesNotEndWithMinus = @"(?<![\-])";

        private const string DoesNotLookLikeIpAddress = @"(?!(\d{1,3})([.]\d{1,3}){3}$)";

        private const string DoesNotStartWithMinus = @"(?![\-])";

        private const string LabelCharacterSet = @"[\p{L}\p{M}0-9-]";

        private const string LabelLength = "{1,63}";

        private const string StationNameFromat = "({0})([.]{0})*";

        private const string TotalLength = @"(?=.{1,240}$)";

        /// <summary>
        /// Static readonly fields are initialized in declaration order, so each composed pattern
        /// must stay below the pieces it concatenates; placed above them it would see null and
        /// build a different regex. This lookahead has no end anchor, so any name merely beginning
        /// like a port name fails, such as "port-123abc".
        /// </summary>
        private static readonly string DoesNotStartWithPortName = @"(?!" + PortName + ")";

        private static readonly string StationNameTotalLength = TotalLength + AnyCharacter;

        private static readonly string StationNameDoesNotStartWithPortName = DoesNotStartWithPortName + AnyCharacter;

        private static readonly string StationNameDoesNotLookLikeIpAddress = DoesNotLookLikeIpAddress + AnyCharacter;

        private static readonly string StationNameAllowedCharacters =
            string.Format(StationNameFromat, LabelCharacterSet + "+");

        private static readonly string StationNameLabelLength = string.Format(StationNameFromat,
            AnyCharacterExceptDot + LabelLength);

        private static readonly string StationNameLabelDoesNotStartWithMinus =
            string.Format(StationNameFromat, DoesNotStartWithMinus + AnyCharacterExceptDotUnlimited);

        private static readonly string StationNameLabelDoesNotEndWithMinus =
            string.Format(StationNameFromat, AnyCharacterExceptDotUnlimited + DoesNotEndWithMinus);

        /// <summary>
        /// Each label has 1 to 63 letters, marks, digits or hyphens and does not start or end with
        /// a hyphen; "plc-1" passes, while "-plc" and "plc-" fail. Labels are joined by dots.
        /// </summary>
        private static readonly string StationNameLabelLengthAndMinus = string.Format(StationNameFromat,
            DoesNotStartWithMinus + LabelCharacterSet + LabelLength + DoesNotEndWithMinus);

        private static readonly string StationNameAllConstraints = TotalLength
                                                                   + DoesNotStartWithPortName
                                                                   + DoesNotLookLikeIpAddress
                                                                   + StationNameLabelLengthAndMinus;

        private static readonly string PortFullNameAllConstraints = @"\[" + StationNameAllConstraints + @"\]:" + PortName;

        public static readonly Regex ProfinetStationNameRegex = ToRegex(StationNameAllConstraints);

        public static readonly Regex ProfinetPortFullNameRegex = ToRegex(PortFullNameAllConstraints);

        public static readonly Regex ProfinetPortNameRegex = ToRegex(PortName);

        private static readonly IDictionary<string, string> ErrorMessagesByValidationExpression = GetErrorMessagesByValidationExpression();

        public ValidationResult ValidateStationName(string stationName)
        {
            var messages = new List<string>();

            // A null name is checked as an empty string, which fails the total length rule and so
            // gets at least that message.
            string nameToValidate = stationName ?? string.Empty;

            if (!ProfinetStationNameRegex.IsMatch(nameToValidate))
            {
                // A name can break several rules at once and then gets one message per broken
                // rule; "-plc-" yields both hyphen messages.
                var invalidExpressions =
                    ErrorMessagesByValidationExpression.Where(kv => !ToRegex(kv.Key).IsMatch(nameToValidate));

                messages.AddRange(invalidExpressions.Select(kv => kv.Value));
            }

            return new ValidationResult(messages);
        }

        private static IDictionary<string, string> GetErrorMessagesByValidationExpression()
        {
            return new Dictionary<string, string>
            {
                { StationNameDoesNotStartWithPortName, ProfinetWrapperDtmResources.ProfinetStationName_DoesNotStartWithPortName },
                { StationNameTotalLength, ProfinetWrapperDtmResources.ProfinetStationName_TotalLength },
                { StationNameDoesNotLookLikeIpAddress, ProfinetWrapperDtmResources.ProfinetStationName_DoesNotLookLikeIpAddress },
                { StationNameAllowedCharacters, ProfinetWrapperDtmResources.ProfinetStationName_AllowedUnicodeCharacters },
                { StationNameLabelLength, ProfinetWrapperDtmResources.ProfinetStationName_LabelLength },
                { StationNameLabelDoesNotStartWithMinus, ProfinetWrapperDtmResources.ProfinetStationName_LabelDoesNotStartWithMinus },
                { StationNameLabelDoesNotEndWithMinus, ProfinetWrapperDtmResources.ProfinetStationName_LabelDoesNotEndWithMinus }
            };
        }

        private static Regex ToRegex(string stringToConvert)
        {
            // Anchoring at both ends makes every pattern describe the whole input, not a
            // substring.
            return new Regex("^" + stringToConvert + "$", RegexOptions.Compiled);
        }

        public bool IsPortFullNameValid(string partnerPortOnlineFullName)
        {
            return ProfinetPortFullNameRegex.IsMatch(partnerPortOnlineFullName);
        }

        public bool IsValidFullNameOfPort(string portFullDisplayName)
        {
            // An empty entry and the alternating-partner text count as valid, so only other input
            // is parsed.
            if (string.IsNullOrEmpty(portFullDisplayName))
            {
                return true;
            }

            if (portFullDisplayName == ProfinetWrapperDtmResources.TopologyTableEditor_AlternatingPartner)
            {
                return true;
            }

            PortFullName ret;
            if (!PortFullName.TryParse(portFullDisplayName, out ret))
            {
                return false;
            }

            return ret.IsValid;
        }

        public bool IsPortNameValid(string argPortId)
        {
            return ProfinetPortNameRegex.IsMatch(argPortId);
        }
    }
}
