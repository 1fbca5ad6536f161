using System.Text.RegularExpressions;

namespace BelneVel.Dtms.Profinet.Infrastructure
{
    /// <summary>
    ///     Regular Expressions for Primitive Datatypes of Profinet defined in GSDML
    ///     See earlier version of PI-Spec, which was used to define Profinet by GSDML
    ///     See [http://www-us.profinet.com/technology/specification_history/specification/index.jsp]
    /// </summary>
    internal static class ProfinetDataTypeRegularExpressions
    {
        /// <summary>
        /// Begin and End hold the anchor tokens, but every pattern below writes its own anchors
        /// inline, so the patterns do not depend on these constants.
        /// </summary>
        private const string Begin = @"^";
        private const string End = @"$";

        /// <summary>
        ///     Regular Expression for Visible string: 16 true/false statements seperated with comma
        /// </summary>
        public static readonly Regex V2 = new Regex(@"^((true|false),){15}(true|false)$", RegexOptions.Compiled);

        /// <summary>
        ///     Regular expression for List of Unsigned32 with 4 entries. Value range is not checked.
        /// </summary>
        public static readonly Regex L2 = new Regex(@"^(\d+,){3}\d+$", RegexOptions.Compiled);

        /// <summary>
        ///     Regular Expression for List Unsigned8 + Unsigned8
        /// </summary>
        public static readonly Regex Unsigned8PlusUnsigned8 = new Regex(
            @"^\d+,0x[0-9a-fA-F][0-9a-fA-F]$",
            RegexOptions.Compiled);

        /// <summary>
        ///     Regular Expression for List Float32 + Unsigned8
        /// </summary>
        public static readonly Regex Float32PlusUnsigned8 = new Regex(
            @"^-?\d+(\.\d+)?([eE]-?\d+)?,0x[0-9a-fA-F][0-9a-fA-F]$",
            RegexOptions.Compiled);

        /// <summary>
        ///     Regular Expression for List OctetString2 + Unsigned8
        /// </summary>
        public static readonly Regex OctetString2PlusUnsigned8 = new Regex(
            @"^0x[0-9a-fA-F][0-9a-fA-F],0x[0-9a-fA-F][0-9a-fA-F],0x[0-9a-fA-F][0-9a-fA-F]$",
            RegexOptions.Compiled);

        /// <summary>
        ///     Regular Expression for precise ValueRange B, S, U, G
        /// </summary>
        public static readonly Regex Unsigned16_S = new Regex(@"^^\d+[BSUG]$", RegexOptions.Compiled);

        /// <summary>
        ///     Regular Expression for precise ValueRange B, S, U, G
        /// </summary>
        public static readonly Regex Integer16_S = new Regex(@"^-?\d+[BSUG]$", RegexOptions.Compiled);

        /// <summary>
        ///     Regular Expression for precise ValueRange B, S, U, G
        /// </summary>
        public static readonly Regex Unsigned8_S = Unsigned16_S;

        /// <summary>
        ///     Regular Expression for precise ValueRange B, S, U, G
        /// </summary>
        public static readonly Regex OctetString_S = new Regex(
            @"^(0x[0-9a-fA-F][0-9a-fA-F][BSUG],)*0x[0-9a-fA-F][0-9a-fA-F][BSUG]$",
            RegexOptions.Compiled);

        /// <summary>
        ///     Regular Expression for XML Date
        /// </summary>
        public static readonly Regex Date = new Regex(
            @"^\d{4}-\d{2}-\d{2}(T\d{2}:\d{2}:\d{2}(\.\d{1,3})?)?$",
            RegexOptions.Compiled);

        /// <summary>
        ///     Regular Expression for XML Date
        /// </summary>
        public static readonly Regex TimeOfDayWithDateIndication = Date;

        /// <summary>
        ///     Regular Expression for XML Time
        /// </summary>
        public static readonly Regex TimeOfDayWithoutDateIndication = new Regex(
            @"^\d{2}:\d{2}:\d{2}(\.\d{1,3})?$",
            RegexOptions.Compiled);

        /// <summary>
        ///     Regular Expression for ISO8601 TimeDifference
        /// </summary>
        public static readonly Regex TimeDifferenceWithDateIndication = new Regex(
            @"^P(\d+D)?(T(\d+H)?(\d+M)?(\d+(\.\d{1,3})?S)?)?$",
            RegexOptions.Compiled);

        /// <summary>
        ///     Regular Expression for ISO8601 TimeDifference
        /// </summary>
        public static readonly Regex TimeDifferenceWithoutDateIndication = new Regex(
            @"^PT(\d+H)?(\d+M)?(\d+(\.\d{1,3})?S)?$",
            RegexOptions.Compiled);

        /// <summary>
        ///     Regular Expression for Network Time
        /// </summary>
        public static readonly Regex NetworkTime = new Regex(
            @"^\d{4}-\d{2}-\d{2}(T\d{2}:\d{2}:\d{2}(\.\d{1,9})?)?$",
            RegexOptions.Compiled);

        /// <summary>
        ///     Regular Expression for Network TimeDifference
        /// </summary>
        public static readonly Regex NetworkTimeDifference = new Regex(
            @"^-?P(\d+D)?(T(\d+H)?(\d+M)?(\d+(\.\d{1,9})?S)?)?$",
            RegexOptions.Compiled);

        /// <summary>
        ///     Regular Expression for Network Timestamp
        /// </summary>
        public static readonly Regex TimeStamp = new Regex(
            @"^[GLA]\d+(\.\d{1,9})?$",
            RegexOptions.Compiled);

        /// <summary>
        ///     Regular Expression for Network Timestamp differences
        /// </summary>
        public static readonly Regex TimeStampDifference = new Regex(
            @"^-?\d+(\.\d{1,9})?$",
            RegexOptions.Compiled);

        /// <summary>
        ///     Regular Expression for Network Timestamp differences
        /// </summary>
        public static readonly Regex TimeStampDifferenceShort = TimeStampDifference;

        /// <summary>
        ///     Regular Expression for ArrayOctet Strings
        /// </summary>
        public static readonly Regex OctetString = new Regex(
            @"^(0x[0-9a-fA-F][0-9a-fA-F],)*0x[0-9a-fA-F][0-9a-fA-F]$",
            RegexOptions.Compiled);
    }
}
