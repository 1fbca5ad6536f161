/*
 * Appends composite-formatted text to a StringBuilder using the invariant culture, so the output
 * does not depend on the machine's culture settings.
 */
namespace BelneVel.CoreUtil.ExtensionMethods.StringBuilderExtensions
{
    using System.Globalization;
    using System.Text;

    public static class StringBuilderExtensions
    {
        public static StringBuilder AppendFormatInvariant(this StringBuilder builder, string format, params object[] args)
        {
            return builder.AppendFormat(CultureInfo.InvariantCulture, format, args);
        }
    }
}
