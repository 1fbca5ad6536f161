/*
 * Holds an interval of package versions, tests versions against it with PackageVersion's
 * comparison operators, and reads and writes the bracket notation; a null bound leaves that side
 * open.
 */
namespace BelneVel.Update.Core.Packages
{
    /// <summary>
    /// Interval notation: "[1.0,2.0)" (inclusive/exclusive bounds, either bound may be empty) or
    /// "[1.0]" for exactly one version.
    /// </summary>
    public class PackageVersionRange
    {
        public PackageVersionRange(PackageVersion lowerBound, bool includeLower, PackageVersion upperBound, bool includeUpper)
        {
            LowerBound = lowerBound;
            IncludeLower = includeLower;
            UpperBound = upperBound;
            IncludeUpper = includeUpper;
        }

        public PackageVersion LowerBound { get; }

        public bool IncludeLower { get; }

        public PackageVersion UpperBound { get; }

        public bool IncludeUpper { get; }

        /// <summary>
        /// With [1.0,2.0), 1.0 passes because the lower bound is inclusive, and 2.0 fails because
        /// version &gt;= UpperBound; a null version is never in range.
        /// </summary>
        public bool IsInRange(PackageVersion version)
        {
            if (version is null) return false;
            if (!(LowerBound is null) && (IncludeLower ? version < LowerBound : version <= LowerBound)) return false;
            if (!(UpperBound is null) && (IncludeUpper ? version > UpperBound : version >= UpperBound)) return false;
            return true;
        }

        public static bool TryParse(string value, out PackageVersionRange range)
        {
            range = null;
            var text = value?.Trim();
            // Three characters is the shortest possible text, one character between two brackets,
            // so "[]" and "()" fail here.
            if (string.IsNullOrEmpty(text) || text.Length < 3) return false;
            var first = text[0];
            var last = text[text.Length - 1];
            if ((first != '[' && first != '(') || (last != ']' && last != ')')) return false;

            var parts = text.Substring(1, text.Length - 2).Split(',');
            // Without a comma only "[v]" is accepted, and it becomes a range whose two included
            // bounds are both v; "(v)" fails.
            if (parts.Length == 1)
            {
                if (first != '[' || last != ']' || !PackageVersion.TryParse(parts[0].Trim(), out var exact)) return false;
                range = new PackageVersionRange(exact, true, exact, true);
                return true;
            }

            // More than one comma fails; an empty side leaves that bound null, so "[,2.0)" has no
            // lower limit, while "[,]" fails.
            if (parts.Length != 2) return false;
            PackageVersion lower = null, upper = null;
            if (parts[0].Trim().Length > 0 && !PackageVersion.TryParse(parts[0].Trim(), out lower)) return false;
            if (parts[1].Trim().Length > 0 && !PackageVersion.TryParse(parts[1].Trim(), out upper)) return false;
            if (lower is null && upper is null) return false;
            range = new PackageVersionRange(lower, first == '[', upper, last == ']');
            return true;
        }

        public override string ToString()
        {
            // A null bound prints as nothing, and an exact range prints with both bounds, as
            // "[v,v]".
            return $"{(IncludeLower ? '[' : '(')}{LowerBound},{UpperBound}{(IncludeUpper ? ']' : ')')}";
        }
    }
}
