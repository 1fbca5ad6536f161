/*
 * Runs object comparisons and merges by building a fresh CompareServiceLogic for each call and
 * handing the real work to it. Each logic object gets the logger, the options, the configured
 * type-specific comparers and a progress maximum sized from the compared objects. Compare returns
 * the full result tree and logs how many comparison nodes it holds. HasChanges switches the
 * options to stop at the first change and lets the supplied recognizer decide. Merge can wrap the
 * work in an object-store transaction that is ended only when the merge and all children
 * succeeded, and on success it rewrites the comparison tree so the merged values count as the
 * actual side.
 */
namespace BelneVel.Diff.Components
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using JetBrains.Annotations;
    using Contracts;
    using DataContracts;
    using Extensions;
    using ViewModels.Adapter;
    using CoreUtil.Logging;
    using AtomsServices;

    /// <summary>
    /// Provides an implementation for <see cref="ICompareService"/>.
    /// </summary>
    public class CompareService : ICompareService
    {
        /// <summary>
        /// Shared instance handed out by GetInstance; once set, it keeps the logger and comparers
        /// from the first call.
        /// </summary>
        private static CompareService instance;
        private readonly IOutputWindow outputWindowLogger;
        /// <summary>
        /// Passed unchanged to every CompareServiceLogic this service creates; GetInstance replaces
        /// null with an empty list, but the public constructor does not.
        /// </summary>
        private readonly IEnumerable<TypedComparerDescription> configuredTypedComparer;

        /// <summary>
        /// Initializes a new instance of the <see cref="CompareService"/> class.
        /// </summary>
        /// <param name="outputWindowLogger">The output window logger.</param>
        /// <param name="configuredTypedComparer">A list of typespecific comparer.</param>
        public CompareService(IOutputWindow outputWindowLogger, IEnumerable<TypedComparerDescription> configuredTypedComparer)
        {
            this.outputWindowLogger = outputWindowLogger;
            this.configuredTypedComparer = configuredTypedComparer;
        }

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        /// <param name="outputWindowLogger">The output window logger.</param>
        /// <param name="configuredTypedComparer">A list of typespecific comparer.</param>
        /// <returns>The singleton instance.</returns>
        public static CompareService GetInstance(IOutputWindow outputWindowLogger, IEnumerable<TypedComparerDescription> configuredTypedComparer)
        {
            // A null comparer list becomes an empty one before construction, but this has no
            // effect once an instance already exists.
            if (configuredTypedComparer == null)
            {
                configuredTypedComparer = new List<TypedComparerDescription>();
            }

            // Created lazily without locking: the first call builds the instance, and later calls
            // return it and ignore their arguments.
            return instance ?? (instance = new CompareService(outputWindowLogger, configuredTypedComparer));
        }

        /// <summary>
        /// Compares the given objects.
        /// </summary>
        /// <param name="actual">The actual.</param>
        /// <param name="compare">The compare.</param>
        /// <param name="options">The compare options.</param>
        /// <returns>The comparison result.</returns>
        public IComparisonResult Compare(object actual, object compare, CompareOptions options)
        {
            // The actual side is preferred for sizing progress; the compare side is used only when
            // actual is not a domain object, and if neither is, the default of 1 applies.
            var progressMax = CalculateProgressMax((actual as IDomainObject) ?? (compare as IDomainObject));

            // Merge options are null here because this logic object is used only for comparing.
            var compareServiceLogic = new CompareServiceLogic(this.outputWindowLogger, options, null, this.configuredTypedComparer, progressMax);
            return this.Compare(actual, compare, options, compareServiceLogic);
        }

        /// <inheritdoc cref="ICompareService.HasChanges"/>
        public bool HasChanges(
            object actual,
            object compare,
            [NotNull] CompareOptions options,
            [NotNull] IChangeRecognizer changeRecognizer)
        {
            if (options == null)
            {
                throw new ArgumentNullException(nameof(options));
            }

            if (changeRecognizer == null)
            {
                throw new ArgumentNullException(nameof(changeRecognizer));
            }

            // These writes change the caller's options object, so it keeps stop-at-first-change
            // mode and this recognizer after the call returns.
            options.OnlyTillFirstChange = true;
            options.ChangeRecognizer = changeRecognizer;

            var progressMax = CalculateProgressMax((actual as IDomainObject) ?? (compare as IDomainObject));

            var compareServiceLogic = new CompareServiceLogic(this.outputWindowLogger, options, null, this.configuredTypedComparer, progressMax);
            if (compareServiceLogic == null)
            {
                throw new ArgumentNullException(nameof(compareServiceLogic));
            }

            this.outputWindowLogger.WriteLine("Starting compare of objects for first difference...", System.Diagnostics.TraceEventType.Verbose);
            using (this.outputWindowLogger.CreateBracket("Compare but stops at first difference..."))
            {
                // The result is disposed when this block ends, so only the recognizer's boolean
                // leaves the method; the node count is taken before disposal.
                using (var result = compareServiceLogic.Compare(actual, compare))
                {
                    var count = new ComparisonTree(result).Count;
                    this.outputWindowLogger.WriteLine($"Calculated {count} comparisons till 1st difference", System.Diagnostics.TraceEventType.Verbose);

                    // The answer comes from the recognizer rather than from the result's own
                    // change flags, so what counts as a change depends on the recognizer passed
                    // in.
                    return changeRecognizer.HasChanges(result);
                }
            }
        }

        /// <inheritdoc cref="ICompareService.Compare"/>
        public IComparisonResult Compare(
            object actual,
            object compare,
            CompareOptions options,
            [NotNull] ICompareServiceLogic compareServiceLogic)
        {
            if (compareServiceLogic == null)
            {
                throw new ArgumentNullException(nameof(compareServiceLogic));
            }

            this.outputWindowLogger.Info("Starting diff of objects...");
            using (this.outputWindowLogger.CreateBracket("Object Diff..."))
            {
                // Unlike in HasChanges, this result is not disposed here; the caller receives it
                // and owns it.
                var result = compareServiceLogic.Compare(actual, compare);

                var count = new ComparisonTree(result).Count;
                this.outputWindowLogger.WriteLine($"Calculated {count} comparisons", System.Diagnostics.TraceEventType.Verbose);

                // Only the visible-change flags decide the logged verdict; the result is returned
                // unchanged either way.
                var hasChanges = result.HasVisibleChanges || result.ChildrenHaveVisibleChanges;
                var hasChangesText = hasChanges ? "Different" : "Identical";
                this.outputWindowLogger.WriteLine("Overall result of diff is " + hasChangesText + ".", System.Diagnostics.TraceEventType.Verbose);

                return result;
            }
        }

        /// <inheritdoc />
        public MergeResult Merge(IComparisonResult comparisonResult, MergeOptions options)
        {
            // Progress is sized from the objects the comparison result carries, actual first, in
            // the same way as Compare.
            var progressMax = CalculateProgressMax((comparisonResult.ActualObject as IDomainObject) ?? (comparisonResult.CompareObject as IDomainObject));
            // Compare options are null because this logic object is used only for merging.
            var compareServiceLogic = new CompareServiceLogic(this.outputWindowLogger, null, options, this.configuredTypedComparer, progressMax);
            return this.Merge(comparisonResult, options, compareServiceLogic);
        }

        /// <summary>
        /// Performs a merge by modifying the actual object store.
        /// </summary>
        /// <param name="comparisonResult">The comparison result.</param>
        /// <param name="options">The merge options.</param>
        /// <param name="compareServiceLogic">The compareServiceLogic.</param>
        /// <returns>The merge result.</returns>
        public MergeResult Merge(IComparisonResult comparisonResult, MergeOptions options, [NotNull] ICompareServiceLogic compareServiceLogic)
        {
            if (compareServiceLogic == null)
            {
                throw new ArgumentNullException(nameof(compareServiceLogic));
            }

            OsTrans trans = null;
            try
            {
                // A transaction opens only when the options name both an object store and a
                // non-empty transaction name; otherwise the merge runs without one.
                if (IsTransactionEnabled(options))
                {
                    trans = new OsTrans(options.ObjectStore, options.TransactionName);
                }

                var result = this.MergeCore(comparisonResult, compareServiceLogic);

                // EndUpdate is called only when this node and all its children merged
                // successfully; after a partial failure the transaction is disposed without it.
                if (trans != null && result.Succeeded && result.ChildrenSucceeded)
                {
                    trans.EndUpdate();
                }

                return result;
            }
            finally
            {
                // Runs after success, failure or an exception from MergeCore, so a created
                // transaction is always disposed.
                trans?.Dispose();
            }
        }

        /// <summary>
        /// Returns the number of progress steps for one object: the property count of its interface
        /// type plus its distinct children, never less than 1.
        /// </summary>
        private static int CalculateProgressMax(IDomainObject domainObject)
        {
            const int defaultValue = 1;
            if (domainObject != null)
            {
                // after every property and after merge one step
                var propertyCount = domainObject.InterfaceType.Properties().Count();
                // Distinct stops a repeated child from counting twice; for example, 5 properties
                // and children [a, b, a] give 5 + 2 = 7.
                var childrenCount = domainObject.Children().Distinct().Count();
                var progressMax = propertyCount + childrenCount;

                // An object with no properties and no children still reports one step, so the
                // maximum is never 0.
                return progressMax == 0 ? defaultValue : progressMax;
            }

            // after domain Object has been merged.
            return defaultValue;
        }

        private static bool IsTransactionEnabled(MergeOptions options)
        {
            return options?.ObjectStore != null && !string.IsNullOrEmpty(options.TransactionName);
        }

        /// <summary>
        /// Updates the comparison result tree. All properties get compare as actual if they are not deleted or added.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <param name="domainObjectDisplayNameResolver">The domain object display name resolver.</param>
        private static void UpdateComparisonResultTree(
            [NotNull] ComparisonResult result,
            DomainObjectDisplayNameResolver domainObjectDisplayNameResolver)
        {
            // A subtree without any change is left as it is, which also skips recursing below it.
            if (!result.HasChanges && !result.ChildrenHaveChanges)
            {
                return;
            }

            // After a merge, a changed node whose compare side was chosen now holds the compare
            // value, so it is rewritten to show that value as actual with no change.
            if (result.HasChanges && !result.IsActualSelected())
            {
                if (result.ChangeType == ChangeType.Deleted)
                {
                    // A deletion taken from the compare side is flagged as removed, so it stays
                    // recognisable after ChangeType is reset.
                    result.WasRemoved = true;
                }

                result.ActualObject = result.CompareObject;
                result.IsActualObjectSelected = true;
                result.ChangeType = ChangeType.None;

                var actualDomainObject = result.ActualObject as IDomainObject;
                if (actualDomainObject != null)
                {
                    // The display name is recomputed because the object it describes was just
                    // replaced.
                    result.DisplayName = domainObjectDisplayNameResolver.Resolve(actualDomainObject);
                }
            }

            foreach (var subResult in result.SubResults)
            {
                UpdateComparisonResultTree(subResult as ComparisonResult, domainObjectDisplayNameResolver);
            }

            // The children are updated first so these flags are recomputed from their new state;
            // running them before the loop would keep stale values.
            result.SetChildrenHaveVisibleChanges();
            result.SetChildrenHaveChanges();

            // A node with no changes left anywhere below it is marked as actual-selected.
            if (!result.HasChanges && !result.ChildrenHaveChanges)
            {
                result.IsActualObjectSelected = true;
            }
        }

        /// <summary>
        /// Runs the merge and, only on full success, normalizes the comparison tree in place; after
        /// a failed merge the tree stays as the logic returned it.
        /// </summary>
        private MergeResult MergeCore([NotNull] IComparisonResult comparisonResult, ICompareServiceLogic compareServiceLogic)
        {
            this.outputWindowLogger.Info("Starting diff of objects...");
            using (this.outputWindowLogger.CreateBracket("Object Diff..."))
            {
                var result = compareServiceLogic.Merge(comparisonResult);

                if (result.Succeeded && result.ChildrenSucceeded)
                {
                    // The merge result's comparison tree must be a concrete ComparisonResult for
                    // this cast to succeed.
                    UpdateComparisonResultTree((ComparisonResult)result.ComparisonResult, new DomainObjectDisplayNameResolver());
                    this.outputWindowLogger.Info("Merge succeeded");
                }
                else
                {
                    this.outputWindowLogger.Error("Failed to merge");
                }

                return result;
            }
        }
    }
}
