/*
 * Settable channel group entry whose lower and upper limits each pair a Has flag with a nullable
 * value; both flags start false and both values start null.
 */
using System.Diagnostics.CodeAnalysis;

namespace Landalia.Trace.Core.Model.Serialization
{
    [SuppressMessage("Style", "IDE1006:Benennungsstile", Justification = "<Ausstehend>")]
    public class ChannelGroup
    {
        public string Name { get; set; } = string.Empty;
        public bool HasLowerLimitValue { get; set; } = false;
        public bool HasUpperLimitValue { get; set; } = false;
        public double? LowerLimitValue { get; set; }
        public double? UpperLimitValue { get; set; }
    }
}
