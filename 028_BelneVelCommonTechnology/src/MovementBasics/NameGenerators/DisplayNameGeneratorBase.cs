/*
 * Produces unique display names made of a prefix, a zero-padded index and a suffix. A name pattern
 * marks the number with {index}. GetNamePatternFromName derives a pattern from an existing name
 * and records the digit width, GetLongIndexFromName reads the number back, and GetNewName fills a
 * pattern. GetInitialDisplayName chooses a source name, or the subclass default, and
 * GetNextDisplayName starts from a given name. Both then raise the index until the candidate is
 * absent from the static NameCache and NamesAreOk accepts it. IndexPaddingWidth is instance state
 * written by GetNamePatternFromName and read by GetNewName, so a pattern should be derived before
 * names are built from it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Common.Technology.MovementBasics.NameGenerators
{
    /// <summary>
    /// base class to generate the DisplayNames
    /// </summary>
    public abstract class DisplayNameGeneratorBase
    {
        #region Fields

        /// <summary>
        /// Placeholder for the number inside a name pattern. GetNewName replaces every occurrence
        /// of it.
        /// </summary>
        public const string IndexIdentifier = "{index}";
        /// <summary>
        /// Shared registry whose name cache the subclasses read in GetCurrentDisplayName.
        /// </summary>
        protected readonly DisplayNameGenerator nameGenerator;
        protected readonly GlobalCache globalCache;
        /// <summary>
        /// Called once per prefixed candidate. A true result means that variable already exists,
        /// and the candidate is rejected.
        /// </summary>
        protected readonly Func<string, bool> isVariableExistingFunc;
        protected readonly ModuleParameters moduleParameters;
        protected readonly InlineFormOpenReasons openReason;

        #endregion Fields

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="DisplayNameGeneratorBase" /> class.
        /// </summary>
        /// <param name="movementBase">The movement base.</param>
        protected DisplayNameGeneratorBase(MovementBase movementBase) : this(movementBase.OpenReason, movementBase.ModuleParameters, movementBase.GlobalCache, movementBase.NameGeneratorDisplay, movementBase.Variables.IsLocalVariableInitialized)
        {
        }

        protected DisplayNameGeneratorBase(
            InlineFormOpenReasons openReason,
            ModuleParameters moduleParameters,
            GlobalCache globalCache,
            DisplayNameGenerator nameGenerator,
            Func<string, bool> isVariableExistingFunc)
        {
            this.openReason = openReason;
            this.moduleParameters = moduleParameters;
            this.globalCache = globalCache;
            this.nameGenerator = nameGenerator;
            this.isVariableExistingFunc = isVariableExistingFunc;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Count of digits removed from the last name given to GetNamePatternFromName. For P007,
        /// three digits are trimmed, so index 8 is later written as P008. When DefaultNamePattern
        /// is used, the width stays whatever an earlier call left, which is 0 on a fresh instance.
        /// </summary>
        public int IndexPaddingWidth { get; private set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// If object which corresponds to the DisplayNameGenerator already contains a DisplayName etc. (copy/paste/modify) retrun the existing DisplayName
        /// else create a username (independent which DisplayNameGenerator)
        /// </summary>
        /// <param name="parameters">InlineFormParameters (not null)</param>
        /// <returns>new name </returns>
        [Obsolete("Please use GetInitialDisplayName instead.")]
        public virtual string GetDisplayName(InlineFormParameters parameters)
        {
            return GetInitialDisplayName(parameters);
        }

        /// <summary>
        /// If object which corresponds to the DisplayNameGenerator already contains a DisplayName etc. (copy/paste/modify) retrun the existing DisplayName
        /// else create a username (independent which DisplayNameGenerator)
        /// </summary>
        /// <param name="parameters">InlineFormParameters (not null)</param>
        /// <returns>new name </returns>
        public virtual string GetInitialDisplayName(InlineFormParameters parameters)
        {
            return GetInitialName(parameters);
        }

        /// <summary>
        /// Base has no current name and returns null. The point-like subclasses override this to
        /// read the shared name cache.
        /// </summary>
        public virtual string GetCurrentDisplayName()
        {
            return null;
        }

        /// <summary>
        /// get the next possible name (independent which DisplayNameGenerator)
        /// </summary>
        /// <param name="actualName">the last created name</param>
        /// <returns>the next correct name (with index + 1 of actualName)</returns>
        public virtual string GetNextDisplayName(string actualName)
        {
            // The search starts at the index already in actualName, not at index + 1, so a free
            // actualName comes back unchanged.
            string namePattern = GetNamePatternFromName(actualName);
            long index = GetLongIndexFromName(actualName, namePattern);
            
            // No readable number means nothing can be incremented, for example a name without any
            // digit, whose pattern then has no placeholder.
            if (index == -1)
            {
                return actualName;
            }

            // search actual names in dat
            Func<string, string, string> aggregateNames = (a, b) => a + b;
            // Prefixes are what GetNamesToCheckInDat yields for an empty name, concatenated; for
            // cartesian movement data this is gLL. Every override shown yields at least one item,
            // which Aggregate without a seed needs.
            NameCache.ActualPrefixes = GetNamesToCheckInDat(string.Empty).Aggregate(aggregateNames);

            // The dat is scanned only when NameCache reports no data for the currently open file.
            if (!NameCache.ContainsDataForFile(NameCache.ActualOpenFileName))
            {
                FillNameCacheFromDat();
            }

            // Each rejected candidate is added to NameCache before the index advances, so later
            // searches skip it without re-checking variables.
            while (NameCache.ContainsName(GetNewName(namePattern, index)) || !NamesAreOk(namePattern, index))
            {
                NameCache.Add(GetNewName(namePattern, index));
                index++;
            }

            return GetNewName(namePattern, index);
        }

        /// <summary>
        /// get the index from name with a specified name pattern
        /// </summary>
        /// <param name="name">name</param>
        /// <param name="namePattern">name pattern</param>
        /// <returns>index (-1 if index ist not parseable from name with name pattern)</returns>
        protected internal virtual int GetIndexFromName(string name, string namePattern)
        {
            long longIndex = GetLongIndexFromName(name, namePattern);
            // Values beyond int range map to -1, the same result as an unparsable name. A -1 from
            // the long version passes through unchanged.
            if (longIndex > int.MaxValue)
            {
                return -1;
            }

            return (int)longIndex;
        }

        /// <summary>
        /// get the index from name with a specified name pattern
        /// </summary>
        /// <param name="name">name</param>
        /// <param name="namePattern">name pattern</param>
        /// <returns>index (-1 if index ist not parseable from name with name pattern)</returns>
        protected internal virtual long GetLongIndexFromName(string name, string namePattern)
        {
            // Only the first and last placeholder positions matter: text before the first is the
            // prefix, and text after the last is the ending.
            int indexOfFirstIndexIdentifier = namePattern.IndexOf(IndexIdentifier, StringComparison.InvariantCultureIgnoreCase);
            if (indexOfFirstIndexIdentifier < 0)
            {
                return -1;
            }

            string pattern = namePattern.Substring(0, indexOfFirstIndexIdentifier);
            string patternEnding = namePattern.Substring(namePattern.LastIndexOf(IndexIdentifier, StringComparison.InvariantCultureIgnoreCase) + IndexIdentifier.Length);

            // The prefix and the ending are each removed only if present, compared
            // case-insensitively. For P12 with pattern P{index}, the remaining text is 12, giving
            // 12. If the prefix does not match, the leftover text usually fails to parse and -1 is
            // returned.
            string indexInName = name;
            if (indexInName.StartsWith(pattern, StringComparison.InvariantCultureIgnoreCase))
            {
                indexInName = indexInName.Substring(pattern.Length);
            }

            if (indexInName.EndsWith(patternEnding, StringComparison.InvariantCultureIgnoreCase))
            {
                indexInName = indexInName.Substring(0, indexInName.Length - patternEnding.Length);
            }

            long index;
            if (!long.TryParse(indexInName, out index))
            {
                index = -1;
            }

            return index;
        }

        /// <summary>
        /// generate the nameId from an existing name
        /// </summary>
        /// <param name="name">existing name</param>
        /// <returns>name id</returns>
        protected internal virtual string GetNamePatternFromName(string name)
        {
            // A name with no digit is returned as it is, without a placeholder, and
            // IndexPaddingWidth is not touched.
            int posOfLastNumber = GetIndexOfLastNumber(name);
            if (posOfLastNumber < 0)
            {
                return name;
            }

            // Text after the last digit is kept as a suffix. For P12a the suffix is a, the number
            // part is P12, and with 12 trimmed the width is 2 and the pattern is P{index}a.
            string suffixAfterNumber = string.Empty;
            if (posOfLastNumber < name.Length - 1)
            {
                suffixAfterNumber = name.Substring(posOfLastNumber + 1);
                name = name.Substring(0, name.Length - suffixAfterNumber.Length);
            }

            int lengthWithNbr = name.Length;

            // remove numbers from end
            name = name.TrimNumbersFromEnd();

            IndexPaddingWidth = lengthWithNbr - name.Length;

            // build name pattern
            name += IndexIdentifier;

            // add suffix
            name += suffixAfterNumber;

            return name;
        }

        /// <summary>
        /// get the names which are to check in dat
        /// </summary>
        protected virtual IEnumerable<string> GetNamesToCheckInDat(string name)
        {
            // Base checks only the bare name. Subclasses yield the prefixed variable names a
            // display name produces in the dat, and called with an empty name they yield just the
            // prefixes used for ActualPrefixes and the dat scan.
            yield return name;
        }

        protected string GetNewName(string namePattern, int index)
        {
            return GetNewName(namePattern, (long)index);
        }

        /// <summary>
        /// create a new name
        /// </summary>
        /// <param name="namePattern">name pattern</param>
        /// <param name="index">index</param>
        protected string GetNewName(string namePattern, long index)
        {
            // Invariant culture formats plain ASCII digits. PadLeft never truncates, so width 3
            // turns 8 into 008 but leaves 1000 as 1000.
            string indexStr = index.ToString(CultureInfo.InvariantCulture);
            return namePattern.Replace(IndexIdentifier, indexStr.PadLeft(IndexPaddingWidth, '0'));
        }

        /// <summary>
        /// check if the name variable is initialized
        /// </summary>
        /// <param name="namePattern">name pattern</param>
        /// <param name="index">index to check</param>
        /// <returns>true: if the name is not declared/initalized</returns>
        protected virtual bool NamesAreOk(string namePattern, int index)
        {
            return NamesAreOk(namePattern, (long)index);
        }

        protected virtual bool NamesAreOk(string namePattern, long index)
        {
                // Returns false at the first prefixed variant that already exists, and true only
                // when none does.
                string newName = GetNewName(namePattern, index);

                foreach (string namePrefix in GetNamesToCheckInDat(newName))
                {
                    if (this.isVariableExistingFunc(namePrefix))
                    {
                        return false;
                    }
                }
            

            return true;
        }

        private void FillNameCacheFromDat()
        {
            if (NameCache.Dat == null)
            {
                return;
            }

            IEnumerable<string> lines = NameCache.Dat.GetLines(1, NameCache.Dat.LineCount - 1).SplitLines();
            // Builds an alternation such as gL(?<name>\w+)|L(?<name>\w+). Alternatives are tried
            // in yield order, and IgnoreCase lets a prefix match in any letter case.
            string preCompPrefixes = this.GetNamesToCheckInDat(string.Empty).
                                         Select(x => x + @"(?<name>\w+)").
                                         Aggregate((a, b) => a + @"|" + b);

            foreach (string line in lines)
            {
                //  0..n SPACING(
                //  "DECL"
                //  1..n SPACING(
                //  "[A-Za-z0-9_]"
                //  0..[n] SPACING(
                //  "=" (name)
                //  0..n SPACING()
                Match preCompilerPrefixMatch = Regex.Match(
                    line,
                    @"^\s*DECL\s+\w+\s+(" + preCompPrefixes + ")",
                    RegexOptions.CultureInvariant | RegexOptions.Compiled | RegexOptions.IgnoreCase);
                // Only one match per line is taken, since the pattern is anchored at the line
                // start.
                if (preCompilerPrefixMatch.Success)
                {
                    foreach (Capture name in preCompilerPrefixMatch.Groups["name"].Captures)
                    {
                        NameCache.Add(name.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Accepts only ASCII 0 to 9, so the pattern logic treats no other Unicode digit as part of
        /// an index.
        /// </summary>
        private static bool IsNumber(char c)
        {
            return c == '0' ||
                   c == '1' ||
                   c == '2' ||
                   c == '3' ||
                   c == '4' ||
                   c == '5' ||
                   c == '6' ||
                   c == '7' ||
                   c == '8' ||
                   c == '9';
        }

        /// <summary>
        /// Position of the rightmost ASCII digit, or -1 if there is none.
        /// </summary>
        private int GetIndexOfLastNumber(string name)
        {
            for (int i = name.Length - 1; i >= 0; i--)
            {
                if (IsNumber(name[i]))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Source order: form parameter, module parameter, global cache, then DefaultNamePattern
        /// starting at 1. Unlike GetNextDisplayName, rejected candidates are not added to NameCache
        /// here.
        /// </summary>
        private string GetInitialName(InlineFormParameters parameters)
        {
            long index = 1;
            string namePattern;

            if (parameters != null && parameters.ContainsKey(this.ParameterId))
            {
                string name = parameters[this.ParameterId];

                // For these open actions the existing name is kept verbatim, with no uniqueness
                // check.
                if (this.openReason.OpenAction == OpenActions.Change ||
                     this.openReason.OpenAction == OpenActions.Paste ||
                     this.openReason.OpenAction == OpenActions.ExternalTouchUp ||
                     this.openReason.OpenAction == OpenActions.New ||
                     this.openReason.OpenAction == OpenActions.QuickNew ||
                     this.openReason.OpenAction == OpenActions.Convert ||
                     this.openReason.OpenAction == OpenActions.BlockChange ||
                     this.openReason.OpenAction == OpenActions.ParentChanged)
                {
                    return name;
                }

                // Otherwise the search starts at the name's own index. For P5, P5 is tried first
                // and then P6 upward.
                namePattern = GetNamePatternFromName(name);
                index = GetLongIndexFromName(name, namePattern);

                if (index == -1)
                {
                    return name;
                }
            }
            else if (this.moduleParameters.ContainsKey(this.ParameterId))
            {
                string x = this.moduleParameters[this.ParameterId];
                namePattern = GetNamePatternFromName(x);
                index = GetLongIndexFromName(x, namePattern);

                if (index == -1)
                {
                    return x;
                }
            }
            else if (this.globalCache.ContainsKey(this.ParameterId))
            {
                string x = this.globalCache[this.ParameterId].ToString();
                namePattern = GetNamePatternFromName(x);
                index = GetLongIndexFromName(x, namePattern);

                if (index == -1)
                {
                    return x;
                }

                // Only the pattern of the cached name is reused, and the index restarts at 1. A
                // cached P5 therefore yields the first free name from P1 upward.
                index = 1;
            }
            else
            {
                // IndexPaddingWidth is not recalculated on this path.
                namePattern = this.DefaultNamePattern;
            }

            // search actual names in dat
            Func<string, string, string> aggregate = (a, b) => a + b;
            NameCache.ActualPrefixes = GetNamesToCheckInDat(string.Empty).Aggregate(aggregate);

            if (!NameCache.ContainsDataForFile(NameCache.ActualOpenFileName))
            {
                FillNameCacheFromDat();
            }

            while (NameCache.ContainsName(GetNewName(namePattern, index)) || !NamesAreOk(namePattern, index))
            {
                index++;
            }

            return GetNewName(namePattern, index);
        }

        /// <summary>
        /// Pattern used when no form, module or global cache value exists under ParameterId.
        /// </summary>
        public abstract string DefaultNamePattern { get; }
        /// <summary>
        /// Key looked up in the form parameters, the module parameters and the global cache.
        /// </summary>
        public abstract string ParameterId { get; }

        #endregion Methods
    }
}
