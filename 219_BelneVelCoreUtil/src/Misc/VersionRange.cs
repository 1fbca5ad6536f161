/*
 * Holds a version interval whose null bounds are open, and renders it as short text.
 */
namespace BelneVel.CoreUtil.Misc
{
    using System;

    /// <summary>
    /// Versions between a minimum and a maximum; a missing bound is open.
    /// </summary>
    public class VersionRange
    {
        public VersionRange(Version minimum, bool includeMinimum, Version maximum, bool includeMaximum)
        {
            this.Minimum = minimum;
            this.IncludeMinimum = includeMinimum;
            this.Maximum = maximum;
            this.IncludeMaximum = includeMaximum;
        }

        public Version Minimum { get; }

        public bool IncludeMinimum { get; }

        public Version Maximum { get; }

        public bool IncludeMaximum { get; }

        public string ToUserfriendlyString()
        {
            // Equal bounds print as the bare version, whatever the include flags say.
            if (this.Minimum != null && this.Minimum == this.Maximum)
            {
                return this.Minimum.ToString();
            }

            var from = this.Minimum == null ? string.Empty : (this.IncludeMinimum ? ">= " : "> ") + this.Minimum;
            var to = this.Maximum == null ? string.Empty : (this.IncludeMaximum ? "<= " : "< ") + this.Maximum;
            // Minimum 1.0 included and maximum 2.0 excluded give ">= 1.0, < 2.0"; with no bounds
            // the result is empty.
            return (from + (from.Length > 0 && to.Length > 0 ? ", " : string.Empty) + to).Trim();
        }
    }
}
