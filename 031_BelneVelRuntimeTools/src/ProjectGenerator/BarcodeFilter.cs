namespace BelneVel.RuntimeTools.ProjectGenerator
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// Implements one barcode filter.
    /// Filter strings can consists of:
    /// Kind of filter (identifier protocol), e.g. "KRC4:"
    /// Order-Ids separated by ";", e.g. "177752;200554"
    ///   Beware: the already given strings are maybe K-Rob Ids.
    ///           Therefore there are also search for corresponding CPI-Ids.
    /// Comment starting with "#", e.g. "# Bohrbilder modifiziert"
    /// </summary>
    public class BarcodeFilter
    {
        /// <summary>
        /// The default filter separator.
        /// </summary>
        private const string DefaultFilterSeparator = ";";

        /// <summary>
        /// The unique id.
        /// </summary>
        private static int uniqueId;

        /// <summary>
        /// Initializes a new instance of the <see cref="BarcodeFilter"/> class.
        /// </summary>
        /// <param name="material">
        /// The material (KRC4 or KRC4S).
        /// </param>
        /// <param name="originalFilter">
        /// The original filter string.
        /// </param>
        public BarcodeFilter(MaterialType material, string originalFilter)
        {
            // Material, original text and both id lists are set once here; Parse fills the lists
            // afterwards, so they are never null.
            this.Material = material;

            this.OriginalFilter = originalFilter;

            this.IncludeOrderedIdFilters = new List<string>();

            this.ExcludeOrderedIdFilters = new List<string>();

            // Interlocked keeps ids unique when filters are built on several threads; the first
            // filter after Reset gets 1.
            this.Id = Interlocked.Increment(ref uniqueId);
        }

        /// <summary>
        /// Unkown is used both for an unrecognised prefix and for a filter without any prefix.
        /// </summary>
        public enum MaterialType
        {
            Unkown,
            KRC4,
            KRC4S
        }

        /// <summary>
        /// Gets the order id filters which should be excluded.
        /// </summary>
        public IList<string> ExcludeOrderedIdFilters { get; private set; }

        /// <summary>
        /// Gets the unique ID.
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// Gets the order id filters which should be included.
        /// </summary>
        public IList<string> IncludeOrderedIdFilters { get; private set; }

        /// <summary>
        /// Gets the material (KRC4 or KRC4s).
        /// </summary>
        public MaterialType Material { get; private set; }

        /// <summary>
        /// Gets the original filter string.
        /// </summary>
        public string OriginalFilter { get; private set; }

        /// <summary>
        /// Leading zeros are ignored on both sides, so "000177752" and "177752" match. A part also
        /// matches when its base id from IdHelper equals the filter id.
        /// </summary>
        public static bool MatchId(BelneVel.ProjectGenerator.Parser.PartsListItem part, string id)
        {
            // The caller's id is trimmed here too, so filter text and part ids are compared in the
            // same form.
            id = id.TrimStart('0');
            return part.Id.TrimStart('0') == id
                || BelneVel.ProjectGenerator.Implementation.IdHelper.GetBaseSapId(part.Id).TrimStart('0') == id;
        }

        /// <summary>
        /// Parses the specified filter string and creates a new barcode filter.
        /// </summary>
        /// <param name="filterString">
        /// The filter string to parse.
        /// </param>
        /// <returns>
        /// The newly created <see cref="BarcodeFilter"/> object.
        /// </returns>
        public static BarcodeFilter Parse(string filterString)
        {
            BarcodeFilter bcFilter;

            var orgFilterString = filterString;
            var comment = string.Empty;

            // Everything after the first '#' is the comment, so a '#' can't appear inside an order
            // id. The null check lets a null string reach the empty check below.
            if (filterString != null && filterString.Contains('#'))
            {
                int pos = filterString.IndexOf('#');
                comment = filterString.Substring(pos + 1);
                // Only the filter part is trimmed; the comment keeps its leading spaces.
                filterString = filterString.Substring(0, pos).Trim();
            }

            // Null, empty, or comment-only lines yield no filter, so callers must skip null
            // results.
            if (string.IsNullOrEmpty(filterString))
            {
                return null;
            }

            // Determine Filter-Prefix
            int foundPos = filterString.IndexOf(':');

            // A ':' at position 0 is not a prefix, and the whole string is then parsed as ids.
            if (foundPos > 0)
            {
                var filterCode = filterString.Substring(0, foundPos);

                // Prefix comparison ignores case, so "krc4:" and "KRC4:" are the same.
                if (filterCode.Equals("KRC4", StringComparison.InvariantCultureIgnoreCase))
                {
                    bcFilter = new BarcodeFilter(MaterialType.KRC4, orgFilterString);
                }
                else if (filterCode.Equals("KRC4S", StringComparison.InvariantCultureIgnoreCase))
                {
                    bcFilter = new BarcodeFilter(MaterialType.KRC4S, orgFilterString);
                }
                else
                {
                    // An unknown prefix is still removed, so "XYZ:177752" filters on 177752 only.
                    bcFilter = new BarcodeFilter(MaterialType.Unkown, orgFilterString);
                }

                // Remove Filter-Prefix
                filterString = filterString.Substring(foundPos + 1);
            }
            else
            {
                // Without prefix the material is unknown
                bcFilter = new BarcodeFilter(MaterialType.Unkown, orgFilterString);
            }

            // Empty string when there is no '#', never null.
            bcFilter.Comment = comment;

            // Parse order ids and remove not needed part for comparison
            foreach (var filterPart in
                filterString.Split(new[] { DefaultFilterSeparator }, StringSplitOptions.RemoveEmptyEntries)
                            .Select(t => t.Trim())
                            .Where(t => !string.IsNullOrEmpty(t))
                            .ToList())
            {
                // A leading '-' marks an exclusion. Trim('-') also drops trailing dashes, so
                // "-177752-" becomes "177752".
                if (filterPart.StartsWith("-"))
                {
                    bcFilter.ExcludeOrderedIdFilters.Add(filterPart.Trim('-'));
                }
                else
                {
                    // Duplicates are kept, and a repeated id doesn't change the result of Match or
                    // IsFiltered.
                    bcFilter.IncludeOrderedIdFilters.Add(filterPart);
                }
            }

            return bcFilter;
        }

        /// <summary>
        /// Gets a comment part of the filter.
        /// E.g. EXT_1050609#comment.
        /// </summary>
        public string Comment { get; private set; }

        /// <summary>
        /// Resets the Id counter.
        /// </summary>
        public static void Reset()
        {
            // Only later filters start again at 1; ids of filters that already exist stay as they
            // are.
            Interlocked.Exchange(ref uniqueId, 0);
        }

        /// <summary>
        /// Determines whether the specified BSI parameter is filtered.
        /// </summary>
        /// <param name="bsiParameter">
        /// The BSI parameter.
        /// </param>
        /// <returns>
        /// <c>true</c> if the specified BSI parameter is filtered; otherwise, <c>false</c>.
        /// </returns>
        public bool IsFiltered(BelneVel.ProjectGenerator.Parser.BsiParameter bsiParameter)
        {
            // This is the exact negation of Match. It is true when any include id is missing from
            // the parts list, or any exclude id is present.
            return      this.IncludeOrderedIdFilters.Any(id =>
                               !bsiParameter.PartsList.Any(p => BarcodeFilter.MatchId(p, id)))
                     || this.ExcludeOrderedIdFilters.Any(id =>
                               bsiParameter.PartsList.Any(p => BarcodeFilter.MatchId(p, id)));
        }

        /// <summary>
        /// Matches the specified BSI parameter to the filter conditions.
        /// </summary>
        /// <param name="bsiParameter">
        /// The BSI parameter.
        /// </param>
        /// <returns>
        /// <c>true</c> if the specified BSI parameter matches filter condition; otherwise, <c>false</c>.
        /// </returns>
        public bool Match(BelneVel.ProjectGenerator.Parser.BsiParameter bsiParameter)
        {
            // Every include id must be present and no exclude id may be present. With both lists
            // empty, every parameter matches.
            return  this.IncludeOrderedIdFilters.All(id =>
                        bsiParameter.PartsList.Any(p => MatchId(p, id)))
                    && !this.ExcludeOrderedIdFilters.Any(id =>
                        bsiParameter.PartsList.Any(p => MatchId(p, id)));
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.AppendFormat("Filter {0}: ", this.Id);
            builder.Append("[");

            // With no prefix this prints "Unkown", so the output alone doesn't tell a missing
            // prefix from a wrong one.
            builder.AppendFormat("{0}: ", this.Material);

            if (this.IncludeOrderedIdFilters.Count > 0)
            {
                builder.AppendFormat(" +Order Id: ({0}) ", CreateFilterStrings(this.IncludeOrderedIdFilters));
            }

            if (this.ExcludeOrderedIdFilters.Count > 0)
            {
                builder.AppendFormat(" –Order Id: ({0}) ", CreateFilterStrings(this.ExcludeOrderedIdFilters));
            }

            builder.AppendFormat("] {0}", this.Comment);

            return builder.ToString();
        }

        /// <summary>
        /// Creates the comma separated filter strings.
        /// </summary>
        /// <param name="filters">
        /// The filters.
        /// </param>
        /// <returns>
        /// A comma separated string.
        /// </returns>
        private static string CreateFilterStrings(IEnumerable<string> filters)
        {
            // The lists are never null when passed from ToString, so this check only guards other
            // callers.
            if (filters == null)
            {
                return string.Empty;
            }

            var builder = new StringBuilder();
            bool isFirst = true;
            // For ["1","2","3"] this gives "1, 2, 3"; an empty list gives "".
            foreach (string filter in filters)
            {
                if (isFirst)
                {
                    isFirst = false;
                    builder.Append(filter);
                }
                else
                {
                    builder.AppendFormat(", {0}", filter);
                }
            }

            return builder.ToString();
        }
    }
}
