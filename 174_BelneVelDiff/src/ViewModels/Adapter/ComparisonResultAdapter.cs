/*
 * Wraps one comparison result for the tree view and passes change state, objects and selected
 * object straight through to it. Child adapters are built lazily on the first read of
 * VisibleSubResultAdapters. Any extra adapters in AdditionalComparisonResultAdapter come first,
 * then one new adapter for each visible sub-result. Applying the actual-object selection also
 * reaches the access-restricted sub-results of those extra adapters.
 */
using System.Collections.ObjectModel;
using BelneVel.Diff.DataContracts;
using System.Linq;

namespace BelneVel.Diff.ViewModels.Adapter
{
    public class ComparisonResultAdapter : ComparisonResultAdapterBase
    {
        /// <summary>
        /// Holds the last applied selection. GetIsActualObjectSelected returns this instead of
        /// reading the comparison result, so it is null until ApplyIsActualObjectSelected runs.
        /// </summary>
        private bool? isActualObjectSelected;
        private ObservableCollection<ComparisonResultAdapterBase> visibleSubResultAdapters;

        public ComparisonResultAdapter(IComparisonResult comparisonResult, ComparisonResultAdapterBase parentComparisonResultAdapter, bool isExpandable) : base(comparisonResult, parentComparisonResultAdapter, isExpandable)
        {
            // Starts empty. Callers must fill it before VisibleSubResultAdapters is first read,
            // because that list is built once and kept.
            AdditionalComparisonResultAdapter = new ObservableCollection<ComparisonResultAdapterBase>();
        }

        public override object ActualObject
        {
            get
            {
                return ComparisonResult.ActualObject;
            }
        }

        public ObservableCollection<ComparisonResultAdapterBase> AdditionalComparisonResultAdapter { get; private set; }

        public override ChangeType ChangeType
        {
            get
            {
                return ComparisonResult.ChangeType;
            }
        }

        public override bool ChildrenHaveChanges
        {
            get
            {
                return ComparisonResult.ChildrenHaveVisibleChanges;
            }
        }

        public override object CompareObject
        {
            get
            {
                return ComparisonResult.CompareObject;
            }
        }

        public override string DisplayName
        {
            get
            {
                if (ComparisonResult != null)
                {
                    return ComparisonResult.DisplayName;
                }
                return string.Empty;
            }
        }

        public override bool HasChanges
        {
            get
            {
                return ComparisonResult.HasVisibleChanges;
            }
        }

        public override bool IsRootElement
        {
            get
            {
                return ComparisonResult.IsRootElement;
            }
        }

        public override object SelectedObject
        {
            get
            {
                return ComparisonResult.SelectedObject;
            }
            set
            {
                ComparisonResult.SelectedObject = value;
            }
        }

        protected internal override ObservableCollection<ComparisonResultAdapterBase> VisibleSubResultAdapters
        {
            get
            {
                // Built on first access and reused, so later changes to the extra adapters or to
                // VisibleSubResults show only in a newly created adapter.
                return visibleSubResultAdapters ?? (visibleSubResultAdapters = CreateVisibleSubResultAdapters(this));
            }
        }

        protected override void ApplyIsActualObjectSelected(bool? value)
        {
            isActualObjectSelected = value;
            ComparisonResult.IsActualObjectSelected = value;
            // A null value, meaning mixed selection, is stored and passed to the comparison result
            // but goes no further.
            if (!value.HasValue || AdditionalComparisonResultAdapter == null)
            {
                return;
            }
            foreach (var axisResultAdapter in AdditionalComparisonResultAdapter)
            {
                // Only sub-results with AccessRightGranted false get the value; granted ones keep
                // their own selection.
                var leftItems = axisResultAdapter.ComparisonResult.SubResults.Where(x => !x.AccessRightGranted);
                foreach (var result in leftItems)
                {
                    result.IsActualObjectSelected = value;
                }
            }
        }

        protected override bool? GetIsActualObjectSelected()
        {
            return isActualObjectSelected;
        }

        private ObservableCollection<ComparisonResultAdapterBase> CreateVisibleSubResultAdapters(ComparisonResultAdapterBase parentAdapter)
        {
            var retVal = new ObservableCollection<ComparisonResultAdapterBase>();
            var parentComparisonResult = parentAdapter;
            if (parentComparisonResult != null)
            {
                if (this.AdditionalComparisonResultAdapter != null)
                {
                    foreach (var additionalComparisonResultAdapter in this.AdditionalComparisonResultAdapter)
                    {
                        retVal.Add(additionalComparisonResultAdapter);
                    }
                }
                foreach (var result in parentComparisonResult.ComparisonResult.VisibleSubResults)
                {
                    // Each child gets this adapter as parent and inherits its IsExpandable flag,
                    // so the flag set at the top carries down through every level as children are
                    // created.
                    var newAdapter = new ComparisonResultAdapter(result, parentComparisonResult, parentAdapter.IsExpandable);
                    retVal.Add(newAdapter);
                }
            }
            return retVal;
        }
    }
}
