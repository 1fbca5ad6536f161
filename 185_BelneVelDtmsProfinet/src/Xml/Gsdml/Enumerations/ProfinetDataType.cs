/*
 * Data types a GSDML data item can carry, with explicit numeric values. Each known member is
 * tagged with a SupportedVersion GSDML value, and a Description attribute gives the text form
 * where the member name cannot spell it.
 */
using BelneVel.Dtms.Profinet.Xml.Gsdml.MetadataAttributes;
using System.ComponentModel;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations
{
    public enum ProfinetDataType
    {
        /// <summary>
        /// Unknown is first and has no initializer, so it takes 0 and is the default of an unset
        /// field; no other member uses 0.
        /// </summary>
        Unknown,

        /// <summary>
        /// BitArea and Bit use negative values, which keeps them apart from the positive codes of
        /// every other member.
        /// </summary>
        [SupportedVersion(GSDML.V1_0)]
        BitArea = -1,

        [SupportedVersion(GSDML.V1_0)]
        Bit = -2,

        /// <summary>
        /// From here on, values are explicit and not contiguous: 11, 13, 14 and 16 to 39 are
        /// skipped, so a number is valid only if a member declares it.
        /// </summary>
        [SupportedVersion(GSDML.V2_32)]
        Boolean = 1,

        [SupportedVersion(GSDML.V1_0)]
        Integer8 = 2,

        [SupportedVersion(GSDML.V1_0)]
        Integer16 = 3,

        [SupportedVersion(GSDML.V1_0)]
        Integer32 = 4,

        [SupportedVersion(GSDML.V1_0)]
        Unsigned8 = 5,

        [SupportedVersion(GSDML.V1_0)]
        Unsigned16 = 6,

        [SupportedVersion(GSDML.V1_0)]
        Unsigned32 = 7,

        [SupportedVersion(GSDML.V1_0)]
        Float32 = 8,

        [SupportedVersion(GSDML.V1_0)]
        VisibleString = 9,

        [SupportedVersion(GSDML.V1_0)]
        OctetString = 10,

        /// <summary>
        /// These Descriptions hold text forms with spaces, leading digits, plus signs or dots, none
        /// of which an enum member name can contain.
        /// </summary>
        [SupportedVersion(GSDML.V1_0)]
        [Description("TimeOfDay with date indication")]
        TimeOfDayWithDateIndication = 12,

        [SupportedVersion(GSDML.V1_0)]
        Float64 = 15,

        [SupportedVersion(GSDML.V2_32)]
        UnicodeString8 = 40,

        [SupportedVersion(GSDML.V2_32)]
        [Description("61131_STRING")]
        STRING_61131 = 41,

        [SupportedVersion(GSDML.V2_32)]
        [Description("61131_WSTRING")]
        WSTRING_61131 = 42,

        [SupportedVersion(GSDML.V1_0)]
        Date = 50,

        [SupportedVersion(GSDML.V1_0)]
        [Description("TimeOfDay without date indication")]
        TimeOfDayWithoutDateIndication = 52,

        [SupportedVersion(GSDML.V1_0)]
        [Description("TimeDifference with date indication")]
        TimeDifferenceWithDateIndication = 53,

        [SupportedVersion(GSDML.V1_0)]
        [Description("TimeDifference without date indication")]
        TimeDifferenceWithoutDateIndication = 54,

        [SupportedVersion(GSDML.V1_0)]
        Integer64 = 55,

        [SupportedVersion(GSDML.V1_0)]
        Unsigned64 = 56,

        [SupportedVersion(GSDML.V1_0)]
        NetworkTime = 58,

        [SupportedVersion(GSDML.V1_0)]
        NetworkTimeDifference = 59,

        [SupportedVersion(GSDML.V2_32)]
        TimeStamp = 60,

        [SupportedVersion(GSDML.V2_32)]
        TimeStampDifference = 61,

        [SupportedVersion(GSDML.V2_32)]
        TimeStampDifferenceShort = 62,

        /// <summary>
        /// This Description holds two forms separated by a comma, both for the one member.
        /// </summary>
        [SupportedVersion(GSDML.V2_2)]
        [Description("Float32+Unsigned8,Float32+Status8")]
        Float32PlusUnsigned8 = 101,

        [SupportedVersion(GSDML.V2_2)]
        [Description("Unsigned8+Unsigned8")]
        Unsigned8PlusUnsigned8 = 102,

        [SupportedVersion(GSDML.V2_32)]
        [Description("OctetString2+Unsigned8")]
        OctetString2PlusUnsigned8 = 103,

        [SupportedVersion(GSDML.V2_32)]
        Unsigned16_S = 104,

        [SupportedVersion(GSDML.V2_32)]
        Integer16_S = 105,

        [SupportedVersion(GSDML.V2_32)]
        Unsigned8_S = 106,

        [SupportedVersion(GSDML.V2_32)]
        OctetString_S = 107,

        /// <summary>
        /// Values 110 and 111 can also be reached under the ProfiSafeV1 and ProfiSafeV2 names at
        /// the end of the enum.
        /// </summary>
        [SupportedVersion(GSDML.V2_0)]
        [Description("F_MessageTrailer4Byte")]
        FailsafeMessageTrailer4 = 110,

        [SupportedVersion(GSDML.V2_0)]
        [Description("F_MessageTrailer5Byte")]
        FailsafeMessageTrailer5 = 111,

        [SupportedVersion(GSDML.V2_32)]
        N2 = 113,

        [SupportedVersion(GSDML.V2_32)]
        N4 = 114,

        [SupportedVersion(GSDML.V2_32)]
        V2 = 115,

        [SupportedVersion(GSDML.V2_32)]
        L2 = 116,

        [SupportedVersion(GSDML.V2_32)]
        R2 = 117,

        [SupportedVersion(GSDML.V2_32)]
        T2 = 118,

        [SupportedVersion(GSDML.V2_32)]
        T4 = 119,

        [SupportedVersion(GSDML.V2_32)]
        D2 = 120,

        [SupportedVersion(GSDML.V2_32)]
        E2 = 121,

        [SupportedVersion(GSDML.V2_32)]
        C4 = 122,

        [SupportedVersion(GSDML.V2_32)]
        X2 = 123,

        [SupportedVersion(GSDML.V2_32)]
        X4 = 124,

        [SupportedVersion(GSDML.V2_32)]
        [Description("Unipolar2.16")]
        Unipolar2_16 = 125,
        /// <summary>
        /// These aliases add names, not values, and carry neither SupportedVersion nor Description;
        /// Enum.ToString for 110 or 111 may return either name.
        /// </summary>
        ProfiSafeV1 = FailsafeMessageTrailer4,
        ProfiSafeV2 = FailsafeMessageTrailer5
    }
}
