/*
 * Compares and merges pairs of objects by picking a comparer from the runtime type of the pair,
 * with a default comparer as the fallback. Typed comparers are built once in the constructor:
 * first those named in the configuration, created by reflection, then the built-in version
 * comparer. Each is given this instance so it can call back into Compare and Merge for nested
 * values. Compare tracks how deep those callbacks go and reports progress for each object compared
 * directly under the top-level call. Compare and Merge use the same dispatch rules, except that
 * Merge skips the depth and progress bookkeeping.
 */
namespace BelneVel.Diff.Components
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.Diff.Components.Comparer;
    using BelneVel.Diff.Contracts;
    using BelneVel.Diff.DataContracts;

    public class CompareServiceLogic : ICompareServiceLogic
    {
        private readonly CompareOptions compareOptions;
        private readonly MergeOptions mergeOptions;
        private readonly DefaultComparer defaultComparer;
        private readonly IOutputWindow outputWindowLogger;
        private readonly int progressMax;
        /// <summary>
        /// Taken from compareOptions in the constructor; it stays null when no options were passed.
        /// </summary>
        private readonly IProgressReporter? progressReporter;
        /// <summary>
        /// Ordered with configured comparers first and the built-in one last, so a configured
        /// comparer for the same type is chosen instead of the built-in one.
        /// </summary>
        private readonly IEnumerable<ITypedComparer> typedComparers;

        /// <summary>
        /// Nesting depth of Compare calls that are still running. The outermost call runs at 1 and
        /// its direct children run at 2.
        /// </summary>
        private int currentLevel;

        /// <summary>
        /// Number of depth-2 comparisons finished so far. It is post-incremented, so the first
        /// report is 0%.
        /// </summary>
        private int currentProgress;

        /// <summary>
        /// Initializes a new instance of the <see cref="CompareServiceLogic" /> class.
        /// </summary>
        /// <param name="outputWindowLogger">The  output window logger.</param>
        /// <param name="compareOptions">The compare options.</param>
        /// <param name="mergeOptions">The merge options.</param>
        /// <param name="configuredTypedComparer">The comparers.</param>
        /// <param name="progressMax">The progress max.</param>
        public CompareServiceLogic(IOutputWindow outputWindowLogger, CompareOptions compareOptions, MergeOptions mergeOptions, IEnumerable<TypedComparerDescription> configuredTypedComparer, int progressMax)
        {
            this.outputWindowLogger = outputWindowLogger;
            this.compareOptions = compareOptions;
            this.mergeOptions = mergeOptions;
            this.progressMax = progressMax;

            if (compareOptions != null)
            {
                this.progressReporter = compareOptions.ProgressReporter;
            }

            // Created before the typed comparers, and it receives this instance while the
            // constructor is still running.
            this.defaultComparer = new DefaultComparer(this);
            // ToList runs the lazy initializer at once, so failures to resolve a configured
            // comparer are logged during construction, and each comparer instance is created only
            // once.
            this.typedComparers = this.InitializeListOfTypedComparer(configuredTypedComparer).ToList();
        }

        /// <summary>
        /// Creates new instances on each enumeration. It is read only once, through the cached
        /// typedComparers list.
        /// </summary>
        private IEnumerable<ITypedComparer> BuildInTypedComparer
        {
            get
            {
                yield return new VersionTypedComparer(this);
            }
        }

        /// <summary>
        /// Gets the default comparer.
        /// </summary>
        /// <value>
        /// The default comparer.
        /// </value>
        public IComparer DefaultComparer => this.defaultComparer;

        /// <summary>
        /// Gets the default merger.
        /// </summary>
        /// <value>
        /// The default merger.
        /// </value>
        public IMerger DefaultMerger => this.defaultComparer;

        internal IEnumerable<ITypedComparer> TypedComparers => this.typedComparers;

        /// <summary>
        /// Compares the specified actual.
        /// </summary>
        /// <param name="actual">The actual.</param>
        /// <param name="compare">The compare.</param>
        /// <param name="parentResult">The parent result.</param>
        /// <param name="displayName">The display name.</param>
        /// <returns>
        /// A instance of <see cref="ComparisonResult"/>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">Not all parameters can be null.</exception>
        public ComparisonResult? Compare(object? actual, object? compare, IComparisonResult? parentResult = null, string displayName = null)
        {
            // Throws only when all three are null. Two null objects with a parent result still go
            // on to the default comparer.
            if (parentResult == null && actual == null && compare == null)
            {
                throw new ArgumentNullException();
            }

            this.currentLevel++;

            var comparisonResult = this.CompareObjects(actual, compare, parentResult, displayName);

            // Only real changes are logged, as "path -> ChangeType".
            if (comparisonResult != null && comparisonResult.ChangeType != ChangeType.None)
            {
                this.outputWindowLogger.Debug(string.Format("{0} -> {1}", comparisonResult.ObjectPath, comparisonResult.ChangeType));
            }

            this.currentLevel--;

            // The level is back at 1 only after a child of the outermost call returns, so progress
            // counts top-level children. With progressMax 4, the reports are 0, 25, 50 and 75
            // percent.
            if (this.currentLevel == 1)
            {
                var progress = Convert.ToDouble(this.currentProgress++) / Convert.ToDouble(this.progressMax);
                var percent = progress * 100;

                this.progressReporter?.ReportProgress(percent, displayName);
            }

            return comparisonResult;
        }

        /// <summary>
        /// Merges the specified comparison result.
        /// </summary>
        /// <param name="comparisonResult">The comparison result.</param>
        /// <param name="parentResult">The parent result.</param>
        /// <returns>
        /// A instance of <see cref="MergeResult"/>.
        /// </returns>
        public MergeResult? Merge(IComparisonResult comparisonResult, MergeResult? parentResult)
        {
            // A null result gives null, so callers that merge sub-results don't need their own
            // check.
            if (comparisonResult == null)
            {
                return null;
            }

            var actual = comparisonResult.ActualObject;
            var compare = comparisonResult.CompareObject;

            if (actual == null && compare == null)
            {
                return this.defaultComparer.Merge(comparisonResult, parentResult, this.mergeOptions);
            }

            var actualType = actual?.GetType();
            var compareType = compare?.GetType();
            // The actual object's type wins. The compare object's type is used only when actual is
            // null.
            var objectType = (actual ?? compare)!.GetType();

            // Mismatched types go to the default merger, unless the compare object's type is
            // assignable to the actual object's type (the same type or a subtype).
            if (actual != null && compare != null && actualType != compareType && !actualType!.IsAssignableFrom(compareType))
            {
                return this.defaultComparer.Merge(comparisonResult, parentResult, this.mergeOptions);
            }

            // The first comparer whose Type is assignable from the object type wins, so the list
            // order decides between overlapping comparers.
            var typedComparer = this.typedComparers.FirstOrDefault(typedComparer => typedComparer.Type.IsAssignableFrom(objectType));

            if (typedComparer == null)
            {
                return this.defaultComparer.Merge(comparisonResult, parentResult, this.mergeOptions);
            }

            return typedComparer.Merge(comparisonResult, parentResult, this.mergeOptions);
        }

        private ComparisonResult? CompareObjects(object? actual, object? compare, IComparisonResult? parentResult = default, string? displayName = default)
        {
            // Set once OnlyTillFirstChange has found a change. All later calls then return their
            // parent unchanged, which cuts the rest of the tree walk short.
            if (this.compareOptions.FirstDifferenceFound)
            {
                return (ComparisonResult?)parentResult;
            }

            // The flag is stored on the shared CompareOptions, so it also stops comparisons still
            // running in sibling branches.
            if (this.compareOptions.OnlyTillFirstChange && parentResult != null && this.compareOptions.ChangeRecognizer.HasChanges(parentResult))
            {
                this.compareOptions.FirstDifferenceFound = true;
                return (ComparisonResult?)parentResult;
            }

            if (actual == null && compare == null)
            {
                return this.defaultComparer.Compare(actual, compare, parentResult, displayName, this.compareOptions);
            }

            var actualType = actual?.GetType();
            var compareType = compare?.GetType();
            var objectType = (actual ?? compare)!.GetType();

            // Same type rules as in Merge: unrelated runtime types are compared only by the
            // default comparer.
            if (actual != null && compare != null && actualType != compareType && !actualType!.IsAssignableFrom(compareType))
            {
                return this.defaultComparer.Compare(actual, compare, parentResult, displayName, this.compareOptions);
            }

            var typedComparer = this.typedComparers.FirstOrDefault(typedComparer => typedComparer.Type.IsAssignableFrom(objectType));

            if (typedComparer == null)
            {
                return this.defaultComparer.Compare(actual, compare, parentResult, displayName, this.compareOptions);
            }

            return typedComparer.Compare(actual, compare, parentResult, displayName, this.compareOptions);
        }

        /// <summary>
        /// Lazy iterator. Each configured entry that fails a check is logged and skipped, so a bad
        /// entry never stops the others from loading.
        /// </summary>
        private IEnumerable<ITypedComparer> InitializeListOfTypedComparer(IEnumerable<TypedComparerDescription> configuredTypedComparers)
        {
            foreach (var configuredTypedComparer in configuredTypedComparers)
            {
                // Resolves the configured name case-insensitively and returns null instead of
                // throwing when the type is unknown.
                var configuredType = Type.GetType(configuredTypedComparer.Type, throwOnError: false, ignoreCase: true);

                if (configuredType == null)
                {
                    this.outputWindowLogger.Error("Failed to resolve comparer {0}.", configuredTypedComparer.Type);
                    continue;
                }

                if (!typeof(ITypedComparer).IsAssignableFrom(configuredType))
                {
                    this.outputWindowLogger.Error("The configured comparer {0} does not implement ITypedComparer.", configuredTypedComparer.Type);
                    continue;
                }

                // Requires a public constructor that takes this instance as its only argument,
                // matching the arguments passed to Activator.CreateInstance below.
                if (configuredType.GetConstructor(new[] { this.GetType() }) == default(ConstructorInfo))
                {
                    this.outputWindowLogger.Error("Failed to instanciate comparer {0} as there is no compatible constructor.", configuredTypedComparer.Type);
                    continue;
                }

                object? instance = null;
                try
                {
                    // Exceptions thrown by the comparer's constructor are logged and that comparer
                    // is left out.
                    instance = Activator.CreateInstance(configuredType, new object?[] { this });
                }
                catch (Exception exception)
                {
                    this.outputWindowLogger.Error("Failed to instanciate comparer {0} -> {1}:{2}.", configuredTypedComparer.Type, exception.GetType().Name, exception.Message);
                }

                if (instance != null)
                {
                    yield return (ITypedComparer)instance;
                }
            }

            // Built-in comparers come after all configured ones.
            foreach (var buildIn in this.BuildInTypedComparer)
            {
                yield return buildIn;
            }
        }
    }
}
