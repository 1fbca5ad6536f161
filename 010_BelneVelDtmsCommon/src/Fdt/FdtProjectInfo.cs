/*
 * Reads a creation-tool string made of a date, a hyphen and a tool name, and formats it back as
 * notes. Every instance also records LastUpdateTool, taken from a fixed build string parsed by a
 * lazily created, shared BuildVersionParser.
 */
using System;
using System.Globalization;
using System.Text;

namespace BelneVel.Dtms.Common.Fdt
{
    public class FdtProjectInfo : IFdtProjectInfo
    {
        private const string DateTimeFormat = "MM/dd/yyyy HH:mm";
        private static IVersionParser versionParser;

        public FdtProjectInfo()
        {
            // The fixed string matches the build pattern, so this is "8.0.0.5117".
            LastUpdateTool = FullProductVersion.ToString();
        }

        public DateTime Date { get; private set; }
        public string LastUpdateTool { get; }
        public string CreationTool { get; private set; }

        private static IVersionParser BuildVersionParser => 
            versionParser ?? (versionParser = new BuildVersionParser("8.0"));

        private static Version FullProductVersion => BuildVersionParser.Parse("V8.0.0_Build5117");

        public static FdtProjectInfo Parse(string creationToolString)
        {
            if (creationToolString == null) throw new ArgumentNullException("creationToolString");
            // Only the first two hyphen-separated pieces are used; input with no tool part throws
            // IndexOutOfRangeException at split[1].
            var split = creationToolString.Split(new[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
            // After trimming, the date must match MM/dd/yyyy HH:mm exactly, or FormatException is
            // thrown.
            var dateTime = DateTime.ParseExact(split[0].Trim(), DateTimeFormat, CultureInfo.InvariantCulture);

            return new FdtProjectInfo() { Date = dateTime, CreationTool = split[1] };
        }

        public string GetNotes()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Creation Tool: " + CreationTool?.Trim() + "; ");
            // Date is written in the current culture's format, not DateTimeFormat.
            sb.Append($"Creation Date: {Date}");

            return sb.ToString();
        }
    }
}
