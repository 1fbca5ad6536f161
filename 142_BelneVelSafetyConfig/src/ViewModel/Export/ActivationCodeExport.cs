/*
 * Turns either an activation code or a worksheet CRC into a single SafetyInfo XML element, chosen
 * by version. ChecksumExport's constructor picks the value to emit and stores the element in Xml,
 * so the result is fixed once constructed. ActivationCode is a small read-only wrapper around a
 * uint.
 */
using System.Xml.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.Common;

namespace BelneVel.SafetyConfig.ViewModel.Export
{
    internal struct ActivationCode
    {
        [ExcludeFromAutomaticTest]
        public ActivationCode(uint value)
            : this()
        {
            Value = value;
        }

        public uint Value { get; }
    }

    internal class ChecksumExport
    {
        [NotNull]
        private static string ConvertToFormatted(uint value)
        {
            // BitConverter gives the bytes in machine byte order, so the hex text is upper-cased
            // but not necessarily in numeric order.
            return BelneVel.SafetyConfig.Common.SCHelpers.ConvertToHexString(System.BitConverter.GetBytes(value))
                .ToUpperInvariant();
        }

        [NotNull]
        private static XElement ExportActivationCode(ActivationCode activationCode)
        {
            return new XElement("SafetyInfo", new XAttribute("ActivationCode", ConvertToFormatted(activationCode.Value)));
        }

        [NotNull]
        private static XElement ExportWorksheetCrc(WorksheetCrc worksheetCrc)
        {
            return new XElement("SafetyInfo", new XAttribute("ParameterCrc", ConvertToFormatted(worksheetCrc.Value)));
        }

        public ChecksumExport(System.Version version, ActivationCode activationCode, WorksheetCrc worksheetCrc)
        {
            if (version == null)
            {
                throw new System.ArgumentNullException(nameof(version));
            }

            // By System.Version ordering 8.6 and 8.6.0 emit ActivationCode, while 8.5.9 or 7.9
            // emit ParameterCrc; the other value is ignored.
            if (version >= new System.Version(8, 6))
            {
                Xml = ExportActivationCode(activationCode);
            }
            else
            {
                Xml = ExportWorksheetCrc(worksheetCrc);
            }
        }

        [NotNull]
        public XElement Xml { get; }
    }
}
