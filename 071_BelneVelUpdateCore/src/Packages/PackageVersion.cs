/*
 * Models a version made of major, minor, patch and build numbers, plus either a pre-release or a
 * hotfix label and optional metadata. In the numeric parts, -1 marks a part that is not set and
 * int.MinValue marks the Empty sentinel. Parsing is handed to PackageVersionParser. Every
 * equality, ordering and hash operation goes through PackageVersionComparer, which orders by
 * major, minor, patch, pre-release, hotfix and then build, and never looks at metadata.
 * PackageVersionFormatter turns a version into text, using the normalized "N" form by default.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace BelneVel.Update.Core.Packages
{
    public class PackageVersion : IFormattable, IEquatable<PackageVersion>, IComparable<PackageVersion>, IComparable
    {

        /// <summary>
        /// Sentinel whose parts are all int.MinValue and whose labels are all null. The comparer
        /// keeps int.MinValue as it is instead of mapping it to 0, so Empty sorts below every
        /// version whose parts are -1 or higher.
        /// </summary>
        public static PackageVersion Empty { get; } = new PackageVersion(int.MinValue, int.MinValue, int.MinValue, int.MinValue, null, null, null);

        public int Build { get; }

        public string HotfixLabel { get; }

        public int Major { get; }

        public string Metadata { get; }

        public int Minor { get; }

        public int Patch { get; }

        public string PreReleaseLabel { get; }

        /// <summary>
        /// True only when every field still holds its sentinel value, so a version built with just
        /// Major = int.MinValue is not empty.
        /// </summary>
        public bool IsEmpty => Major == int.MinValue && Minor == int.MinValue && Patch == int.MinValue && Build == int.MinValue &&
            HotfixLabel == null && PreReleaseLabel == null && Metadata == null;

        /// <summary>
        /// Patch and build are passed as -1, meaning not set. The comparer treats -1 as 0, so 1.2
        /// compares equal to 1.2.0.
        /// </summary>
        public PackageVersion(int major, int minor)
            : this(major, minor, -1, -1, null, null, null)
        {
        }

        public PackageVersion(int major, int minor, int patch)
            : this(major, minor, patch, -1, null, null, null)
        {
        }

        public PackageVersion(int major, int minor, int patch, int build)
            : this(major, minor, patch, build, null, null, null)
        {
        }

        public PackageVersion(int major, int minor, int patch, string preReleaseLabel, string hotfixLabel, string metadata)
            : this(major, minor, patch, -1, preReleaseLabel, hotfixLabel, metadata)
        {
        }

        public PackageVersion(int major, int minor, int patch, string preReleaseLabel, string hotfixLabel)
            : this(major, minor, patch, -1, preReleaseLabel, hotfixLabel, null)
        {
        }

        public PackageVersion(int major, int minor, int patch, int build, string preReleaseLabel, string hotfixLabel)
            : this(major, minor, patch, build, preReleaseLabel, hotfixLabel, null)

        {
        }

        /// <summary>
        /// Json.NET builds instances through this constructor during deserialization, matching the
        /// JSON property names to the parameter names.
        /// </summary>
        [JsonConstructor]
        public PackageVersion(int major, int minor, int patch, int build, string preReleaseLabel, string hotfixLabel, string metadata)
        {
            Major = major;
            Minor = minor;
            Patch = patch;
            Build = build;

            // An exactly empty label becomes null. Otherwise the label is trimmed: a leading '-'
            // is stripped from the pre-release label and a leading '+' from the metadata, so
            // "-beta.1" is stored as "beta.1" and "+sha" as "sha".
            PreReleaseLabel = preReleaseLabel == string.Empty ? null : preReleaseLabel?.TrimStart('-').Trim(' ');
            HotfixLabel = hotfixLabel == string.Empty ? null : hotfixLabel?.Trim(' ');
            Metadata = metadata == string.Empty ? null : metadata?.TrimStart('+').Trim(' ');

            // A version may carry a pre-release label or a hotfix label, but not both. The check
            // runs on the trimmed values.
            if (PreReleaseLabel != null && HotfixLabel != null)
            {
                throw new ArgumentException("PreRelease and Hotfix could not be set concurrently.");
            }
        }

        /// <summary>
        /// The result has as many parts as are set. If the build is set, the result has four parts
        /// and an unset patch is clamped to 0, so 1.2 with build 7 becomes 1.2.0.7. If only the
        /// patch is set, it has three parts. Otherwise it has two.
        /// </summary>
        public static explicit operator Version(PackageVersion version)
        {
            if (version.Build >= 0)
            {
                return new Version(version.Major, version.Minor, Math.Max(version.Patch, 0), version.Build);
            }

            if (version.Patch >= 0)
            {
                return new Version(version.Major, version.Minor, version.Patch);
            }

            return new Version(version.Major, version.Minor);
        }

        /// <summary>
        /// System.Version's Build becomes Patch and its Revision becomes Build. System.Version
        /// reports unset parts as -1, which matches this class's convention, so new Version(1, 2)
        /// maps to patch -1 and build -1.
        /// </summary>
        public static implicit operator PackageVersion(Version version)
        {
            return new PackageVersion(version.Major, version.Minor, version.Build, version.Revision);
        }

        /// <summary>
        /// Null handling lives in the comparer, where null sorts below any version. Two nulls are
        /// equal.
        /// </summary>
        public static bool operator ==(PackageVersion left, PackageVersion right)
        {
            return PackageVersionComparer.Default.Equals(left, right);
        }

        public static bool operator !=(PackageVersion left, PackageVersion right)
        {
            return !PackageVersionComparer.Default.Equals(left, right);
        }

        public static bool operator >(PackageVersion left, PackageVersion right)
        {
            return PackageVersionComparer.Default.Compare(left, right) > 0;
        }

        public static bool operator >=(PackageVersion left, PackageVersion right)
        {
            return PackageVersionComparer.Default.Compare(left, right) >= 0;
        }

        public static bool operator <(PackageVersion left, PackageVersion right)
        {
            return PackageVersionComparer.Default.Compare(left, right) < 0;
        }

        public static bool operator <=(PackageVersion left, PackageVersion right)
        {
            return PackageVersionComparer.Default.Compare(left, right) <= 0;
        }

        /// <summary>
        /// A version equals a range when it lies inside that range. It is less than the range when
        /// it is at or below the range's LowerBound, and greater otherwise.
        /// </summary>
        public static bool operator ==(PackageVersion left, PackageVersionRange right)
        {
            return PackageVersionComparer.Default.Equals(left, right);
        }

        public static bool operator !=(PackageVersion left, PackageVersionRange right)
        {
            return !PackageVersionComparer.Default.Equals(left, right);
        }

        public static bool operator >(PackageVersion left, PackageVersionRange right)
        {
            return PackageVersionComparer.Default.Compare(left, right) > 0;
        }

        public static bool operator >=(PackageVersion left, PackageVersionRange right)
        {
            return PackageVersionComparer.Default.Compare(left, right) >= 0;
        }

        public static bool operator <(PackageVersion left, PackageVersionRange right)
        {
            return PackageVersionComparer.Default.Compare(left, right) < 0;
        }

        public static bool operator <=(PackageVersion left, PackageVersionRange right)
        {
            return PackageVersionComparer.Default.Compare(left, right) <= 0;
        }

        /// <summary>
        /// The string is parsed first as a version and then as a range. A string that parses as
        /// neither makes even == throw ArgumentOutOfRangeException instead of returning false.
        /// </summary>
        public static bool operator ==(PackageVersion left, string right)
        {
            return PackageVersionComparer.Default.Equals(left, right);
        }

        public static bool operator !=(PackageVersion left, string right)
        {
            return !PackageVersionComparer.Default.Equals(left, right);
        }

        public static bool operator >(PackageVersion left, string right)
        {
            return PackageVersionComparer.Default.Compare(left, right) > 0;
        }

        public static bool operator >=(PackageVersion left, string right)
        {
            return PackageVersionComparer.Default.Compare(left, right) >= 0;
        }

        public static bool operator <(PackageVersion left, string right)
        {
            return PackageVersionComparer.Default.Compare(left, right) < 0;
        }

        public static bool operator <=(PackageVersion left, string right)
        {
            return PackageVersionComparer.Default.Compare(left, right) <= 0;
        }

        public static PackageVersion Parse(string version)
        {
            return PackageVersionParser.Parse(version);
        }

        /// <summary>
        /// A null or whitespace build string falls back to the plain parse. A non-integer build
        /// string throws FormatException.
        /// </summary>
        public static PackageVersion Parse(string version, string buildString)
        {
            if (string.IsNullOrWhiteSpace(buildString))
            {
                return Parse(version);
            }

            if (!int.TryParse(buildString, out int build))
            {
                throw new FormatException($"Invalid build format '{buildString}'.");
            }

            return Parse(version, build);
        }

        /// <summary>
        /// Whatever build the parsed string carried is replaced by the given one, while the labels
        /// and metadata are kept.
        /// </summary>
        public static PackageVersion Parse(string version, int build)
        {
            var semver = PackageVersionParser.Parse(version);
            return new PackageVersion(semver.Major, semver.Minor, semver.Patch, build, semver.PreReleaseLabel, semver.HotfixLabel, semver.Metadata);
        }

        public static bool TryParse(string value, out PackageVersion version)
        {
            return PackageVersionParser.TryParse(value, out version);
        }
        /// <summary>
        /// Uses a fresh comparer with the given flags instead of the default flags.
        /// </summary>
        public bool Equals(PackageVersion other, PackageVersionComparison comparison)
        {
            return new PackageVersionComparer(comparison).Equals(this, other);
        }

        /// <summary>
        /// Null counts as smaller, so this returns 1. Strings follow the same version-then-range
        /// parsing as the string operators, and any other type throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
                return 1;

            if (ReferenceEquals(this, obj))
                return 0;

            if (obj is PackageVersion version)
                return PackageVersionComparer.Default.Compare(this, version);

            if (obj is PackageVersionRange range)
                return PackageVersionComparer.Default.Compare(this, range);

            if (obj is string versionString)
                return PackageVersionComparer.Default.Compare(this, versionString);

            throw new ArgumentException("Object must be of type PackageVersion, PackageVersionRange or String.");
        }

        /// <summary>
        /// Dispatches to the matching == overload. For a string argument, that overload can throw
        /// when the string cannot be parsed.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            if (obj is PackageVersion version)
                return this == version;

            if (obj is PackageVersionRange range)
                return this == range;

            if (obj is string versionString)
                return this == versionString;

            return false;
        }

        /// <summary>
        /// The comparer ignores metadata, so the copy still compares equal to this version. Only
        /// its text differs, because the "+..." suffix is gone.
        /// </summary>
        public PackageVersion ExcludeMetadata()
        {
            return new PackageVersion(Major, Minor, Patch, Build, PreReleaseLabel, HotfixLabel, null);
        }

        /// <summary>
        /// Comes from the default comparer so that it stays consistent with == and Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return PackageVersionComparer.Default.GetHashCode(this);
        }

        public override string ToString()
        {
            // "N" produces the normalized form. For example, 1.2.3 with pre-release "beta" gives
            // "1.2.3-beta".
            return ToString("N", PackageVersionFormatter.Default);
        }

        public string ToString(string format)
        {
            return ToString(format, PackageVersionFormatter.Default);

        }

        /// <summary>
        /// When the provider supplies no formatter for PackageVersion, the format string is ignored
        /// and the normalized form is returned.
        /// </summary>
        public string ToString(string format, IFormatProvider provider)
        {
            string formattedString;
            if (provider != null && TryFormatter(format, provider, out formattedString))
            {
                return formattedString;
            }

            return ToString();
        }
        private bool TryFormatter(string format, IFormatProvider formatProvider, out string formattedString)
        {
            // Asks the provider for a formatter keyed on the runtime type, and then accepts it
            // only if it implements ICustomFormatter.
            var formatter = formatProvider?.GetFormat(GetType()) as ICustomFormatter;
            if (formatter != null)
            {
                formattedString = formatter.Format(format, this, formatProvider);
                return true;
            }
            formattedString = null;
            return false;
        }

        public int CompareTo(PackageVersion other)
        {
            return PackageVersionComparer.Default.Compare(this, other);
        }

        public bool Equals(PackageVersion other)
        {
            return PackageVersionComparer.Default.Equals(this, other);
        }

    }

    /// <summary>
    /// Holds the ordering and equality rules for versions. The flags change only how the build
    /// number is treated.
    /// </summary>
    public class PackageVersionComparer : IEqualityComparer<PackageVersion>, IComparer<PackageVersion>
    {
        private readonly PackageVersionComparison comparisonFlags;

        public static PackageVersionComparer Default { get; } = new PackageVersionComparer(PackageVersionComparison.Default);

        public PackageVersionComparer(PackageVersionComparison comparisonFlags)
        {
            this.comparisonFlags = comparisonFlags;
        }

        public int Compare(PackageVersion x, string y)
        {
            // Trying a version before a range means a string that is valid as both is compared as
            // an exact version.
            if (PackageVersion.TryParse(y, out PackageVersion version))
            {
                return Compare(x, version);
            }
            if (PackageVersionRange.TryParse(y, out PackageVersionRange range))
            {
                return Compare(x, range);
            }
            throw new ArgumentOutOfRangeException(nameof(y), $"The value {y} is not a valid PackageVersion.");
        }

        /// <summary>
        /// The order of the steps sets precedence: a difference in major wins over everything after
        /// it. Metadata is never consulted.
        /// </summary>
        public int Compare(PackageVersion x, PackageVersion y)
        {
            // Shortcut
            if (ReferenceEquals(x, y))
                return 0;

            // Null is the smallest
            if (ReferenceEquals(y, null))
                return 1;

            if (ReferenceEquals(x, null))
                return -1;

            // major
            var result = PartCompareTo(x.Major, y.Major);
            if (result != 0)
                return result;

            // minor
            result = PartCompareTo(x.Minor, y.Minor);
            if (result != 0)
                return result;

            // patch
            result = PartCompareTo(x.Patch, y.Patch);
            if (result != 0)
                return result;

            // prerelease
            result = ComparePreRelease(x.PreReleaseLabel, y.PreReleaseLabel);
            if (result != 0)
                return result;

            // hotfix
            result = CompareHotfix(x.HotfixLabel, y.HotfixLabel);
            if (result != 0)
                return result;

            // build
            if ((comparisonFlags & PackageVersionComparison.IgnoreBuildIfNotSetOnBoth) == PackageVersionComparison.IgnoreBuildIfNotSetOnBoth)
            {
                if ((x.Build == -1 && y.Build != -1) || (x.Build != -1 && y.Build == -1))
                    return 0;
            }
            return PartCompareTo(x.Build, y.Build);
        }

        /// <summary>
        /// A version inside the range counts as equal to it.
        /// </summary>
        public int Compare(PackageVersion x, PackageVersionRange y)
        {
            if (ReferenceEquals(y, null))
                return 1;

            if (ReferenceEquals(x, null))
                return -1;

            if (y.IsInRange(x))
                return 0;

            // Outside the range, a version at or below LowerBound sorts before the range, and
            // anything else sorts after it.
            return x <= y.LowerBound ? -1 : 1;
        }

        public bool Equals(PackageVersion x, PackageVersion y)
        {
            var result = Compare(x, y);
            return result == 0;
        }

        public bool Equals(PackageVersion x, PackageVersionRange y)
        {
            var result = Compare(x, y);
            return result == 0;
        }

        public bool Equals(PackageVersion x, string y)
        {
            var result = Compare(x, y);
            return result == 0;
        }

        /// <summary>
        /// Mixes only the parts that Compare treats the same way, so equal versions share a hash.
        /// </summary>
        public int GetHashCode(PackageVersion obj)
        {
            unchecked
            {
                // Negative parts other than int.MinValue hash as 0, matching PartCompareTo. So 1.2
                // and 1.2.0, which compare equal, also hash alike.
                var hash = NormalizePart(obj.Major);
                hash = (hash * 397) ^ NormalizePart(obj.Minor);
                hash = (hash * 397) ^ NormalizePart(obj.Patch);
                if ((comparisonFlags & PackageVersionComparison.IgnoreBuildIfNotSetOnBoth) != PackageVersionComparison.IgnoreBuildIfNotSetOnBoth)
                    hash = (hash * 397) ^ NormalizePart(obj.Build);
                // The hotfix hash ignores case, in step with the case-insensitive comparison in
                // CompareHotfix.
                hash = (hash * 397) ^ (string.IsNullOrEmpty(obj.HotfixLabel) ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(obj.HotfixLabel));
                return hash;
            }
        }

        private static int NormalizePart(int part)
        {
            return part < 0 && part != int.MinValue ? 0 : part;
        }

        /// <summary>
        /// Any negative part except int.MinValue counts as 0, so -1 (not set) equals 0.
        /// int.MinValue stays lowest, which keeps Empty below real versions.
        /// </summary>
        private static int PartCompareTo(int x, int y)
        {
            if (x < 0 && x != int.MinValue)
            {
                x = 0;
            }

            if (y < 0 && y != int.MinValue)
            {
                y = 0;
            }

            return x.CompareTo(y);
        }

        /// <summary>
        /// A version with a pre-release label ranks below the same version without one. When both
        /// have labels, their dot-separated identifiers are compared one by one.
        /// </summary>
        private static int ComparePreRelease(string xPreReleaseLabel, string yPreReleaseLabel)
        {
            // Each flag is true when its label is non-empty.
            bool xIsNullOrEmpty = !string.IsNullOrEmpty(xPreReleaseLabel);
            bool yIsNullOrEmpty = !string.IsNullOrEmpty(yPreReleaseLabel);
            if (!xIsNullOrEmpty && !yIsNullOrEmpty)
                return 0;
            // Here x has a label and y does not, so x ranks lower.
            if (xIsNullOrEmpty && !yIsNullOrEmpty)
                return -1;
            if (!xIsNullOrEmpty)
                return 1;

            // Identifiers are compared in pairs. If every shared identifier is equal, the longer
            // list wins, so "beta" is below "beta.1". For "alpha.2" against "alpha.10", the
            // numeric comparison of 2 and 10 gives -1.
            int result = 0;
            var xLabels = ParseReleaseLabels(xPreReleaseLabel).GetEnumerator();
            var yLabels = ParseReleaseLabels(yPreReleaseLabel).GetEnumerator();
            bool xNext = xLabels.MoveNext();
            bool yNext = yLabels.MoveNext();
            while (xNext || yNext)
            {
                // A larger set of pre-release fields has a higher precedence if all of the preceding identifiers are equal.
                if (!xNext) return -1;
                if (!yNext) return +1;

                result = CompareRelease(xLabels.Current, yLabels.Current);
                if (result != 0) return result;

                xNext = xLabels.MoveNext();
                yNext = yLabels.MoveNext();
            }

            xLabels.Dispose();
            yLabels.Dispose();

            return result;
        }

        /// <summary>
        /// A version with a hotfix label ranks above the same version without one. When both have
        /// labels, the runs of digits inside them are compared in order.
        /// </summary>
        private static int CompareHotfix(string xHotfixLabel, string yHotfixLabel)
        {
            bool xIsNullOrEmpty = !string.IsNullOrEmpty(xHotfixLabel);
            bool yIsNullOrEmpty = !string.IsNullOrEmpty(yHotfixLabel);
            if (!xIsNullOrEmpty && !yIsNullOrEmpty)
                return 0;
            if (xIsNullOrEmpty && !yIsNullOrEmpty)
                return 1;
            if (!xIsNullOrEmpty)
                return -1;
                        
            // "hf2" against "hf10" yields the runs 2 and 10, so the result is -1. When one label
            // has fewer digit runs and all shared runs are equal, the shorter one ranks lower.
            var xLabels = GetNumericParts(xHotfixLabel).GetEnumerator();
            var yLabels = GetNumericParts(yHotfixLabel).GetEnumerator();
            bool xNext = xLabels.MoveNext();
            bool yNext = yLabels.MoveNext();
            while (xNext || yNext)
            {
                if (!xNext) return -1;
                if (!yNext) return +1;

                var result = xLabels.Current.CompareTo(yLabels.Current);
                if (result != 0) return result;

                xNext = xLabels.MoveNext();
                yNext = yLabels.MoveNext();
            }

            xLabels.Dispose();
            yLabels.Dispose();

            // If every digit run matches, the labels are compared as whole strings ignoring case,
            // so "HF1" equals "hf1".
            return StringComparer.OrdinalIgnoreCase.Compare(xHotfixLabel, yHotfixLabel);
        }

        private static IEnumerable<string> ParseReleaseLabels(string releaseLabels)
        {
            // An empty or null label yields no identifiers, and otherwise the label is split on
            // every dot.
            return string.IsNullOrEmpty(releaseLabels) ? new string[] { } : releaseLabels.Split('.');
        }

        /// <summary>
        /// Yields each maximal run of digits as an integer and skips everything else, so "a12b3"
        /// yields 12 and then 3. A run too large for int makes int.Parse throw OverflowException.
        /// </summary>
        private static IEnumerable<int> GetNumericParts(string label)
        {
            string part = string.Empty;

            foreach (var letter in label)
            {
                if (char.IsDigit(letter))
                {
                    part += letter;
                }
                else if (part != string.Empty)
                {
                    yield return int.Parse(part);
                    part = string.Empty;
                }
            }
            if (part != string.Empty)
            {
                yield return int.Parse(part);
            }
            part = string.Empty;
        }

        /// <summary>
        /// Two numeric identifiers compare by value, so "2" is below "10". A numeric identifier
        /// ranks below a non-numeric one. Two non-numeric identifiers compare ordinally, ignoring
        /// case.
        /// </summary>
        private static int CompareRelease(string version1, string version2)
        {
            bool xNumeric = int.TryParse(version1, out int x);
            bool yNumeric = int.TryParse(version2, out int y);

            if (xNumeric && yNumeric)
            {
                return x.CompareTo(y);
            }

            if (xNumeric || yNumeric)
            {
                return xNumeric ? -1 : 1; // numeric labels always have lower precedence than non-numeric labels
            }

            return string.Compare(version1, version2, StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// Acts as its own format provider and returns itself only when asked for a PackageVersion
    /// formatter.
    /// </summary>
    public class PackageVersionFormatter : IFormatProvider, ICustomFormatter
    {
        public static PackageVersionFormatter Default { get; } = new PackageVersionFormatter();

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (arg == null)
                throw new ArgumentNullException(nameof(arg));

            // An empty format, or an argument that is not a PackageVersion, produces null rather
            // than text.
            if (string.IsNullOrEmpty(format))
                return null;

            if (!(arg is PackageVersion version))
                return null;

            // A one-character format is looked up directly, so a character with no mapping returns
            // null.
            if (format.Length == 1)
                return Format(format[0], version);

            // In longer formats each mapped character is replaced and any other character is
            // copied as is. With 1.2.3, "x.y.z" gives "1.2.3".
            var sb = new System.Text.StringBuilder(format.Length);
            foreach (var c in format)
            {
                var formatted = Format(c, version);
                if (formatted == null)
                    sb.Append(c);
                else
                    sb.Append(formatted);
            }
            return sb.ToString();
        }

        /// <inheritdoc />
        public object GetFormat(Type formatType)
        {
            return formatType == typeof(PackageVersion) ? this : null;
        }

        /// <summary>
        /// Unset parts print as their raw values, such as -1, and the 'p', 'm' and 'h' prefixes are
        /// added even when the label is null.
        /// </summary>
        private static string Format(char c, PackageVersion version)
        {
            switch (c)
            {
                case 'x':
                    return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", version.Major);
                case 'y':
                    return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", version.Minor);
                case 'z':
                    return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", version.Patch);
                case 'b':
                    return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", version.Build);
                case 'p':
                    return "-" + version.PreReleaseLabel;
                case 'm':
                    return "+" + version.Metadata;
                case 'h':
                    return " " + version.HotfixLabel;
                case 'N':
                    return GetNormalizedString(version);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Empty prints as "-". Otherwise the text starts with Major.Minor and adds only the parts
        /// that are set.
        /// </summary>
        private static string GetNormalizedString(PackageVersion version)
        {
            if (version.IsEmpty)
            {
                return "-";
            }

            var sb = new System.Text.StringBuilder(30);
            sb.AppendFormat("{0}.{1}", version.Major, version.Minor); // Major.Minor

            bool appendBuild = version.Build > -1;
            // Patch is printed whenever anything after it is present, so a pre-release label alone
            // still gives "1.2.3-beta".
            if (appendBuild || version.Patch > -1 || version.PreReleaseLabel != null || version.HotfixLabel != null)
            {
                sb.AppendFormat(".{0}", version.Patch);
                if (version.PreReleaseLabel != null)
                {
                    sb.AppendFormat("-{0}", version.PreReleaseLabel);
                }
                else if (version.HotfixLabel != null)
                {
                    sb.AppendFormat(" {0}", version.HotfixLabel);
                }
            }
            if (appendBuild)
            {
                if (version.PreReleaseLabel == null && version.HotfixLabel == null)
                {
                    sb.AppendFormat(".{0}", version.Build);
                }
                else
                {
                    sb.AppendFormat(" #{0}", version.Build);
                }
            }
            // Metadata always comes last, as in "1.2.3+sha".
            if (version.Metadata != null)
            {
                sb.AppendFormat("+{0}", version.Metadata);
            }

            return sb.ToString();
        }
    }
}
