/*
 * Wraps one IComparisonResult as a node of a tree list and tracks which side of the comparison is
 * chosen, actual or compare, as a three-state value where null means mixed. Subclasses store that
 * choice through ApplyIsActualObjectSelected and GetIsActualObjectSelected and supply the visible
 * child adapters. The base derives IsCompareObjectSelected as the negation of that choice and
 * raises change notifications for both. The constructor seeds the choice from the sub-results when
 * there are any, otherwise from the result itself. SetIsExpandable and UpdateAllProperties walk
 * down the tree through GetChildren(this), and Dispose releases the wrapped result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using BelneVel.Controls.TreeList;
using BelneVel.CoreUtil.Windows;
using BelneVel.Diff.Components;
using BelneVel.Diff.DataContracts;
using BelneVel.Diff.ViewModels.Commands;
using BelneVel.Diff.ViewModels.Contracts;

namespace BelneVel.Diff.ViewModels.Adapter
{
    [DebuggerDisplay("DisplayName = {DisplayName}")]
    public abstract class ComparisonResultAdapterBase : NotifyPropertyChanged, ITreeModel, INavigationSupport, IDisposable
    {
        #region Members

        /// <summary>
        /// Besides backing IsExpandable, this decides whether a selection change raises
        /// notifications on a node that has a parent; only expandable nodes and the root raise
        /// them.
        /// </summary>
        private bool isExpandable;
        /// <summary>
        /// Lets Dispose run its cleanup a single time.
        /// </summary>
        private bool disposed;
        #endregion

        #region Abstracts

        public abstract object ActualObject { get; }
        public abstract ChangeType ChangeType { get; }
        public abstract bool ChildrenHaveChanges { get; }
        public abstract object CompareObject { get; }
        public abstract string DisplayName { get; }
        public abstract bool HasChanges { get; }
        public abstract bool IsRootElement { get; }
        /// <summary>
        /// Adapters for the children shown in the tree; GetChildren, SetIsExpandable,
        /// UpdateAllProperties and Dispose all read this collection.
        /// </summary>
        protected internal abstract ObservableCollection<ComparisonResultAdapterBase> VisibleSubResultAdapters { get; }

        protected abstract void ApplyIsActualObjectSelected(bool? value);
        protected abstract bool? GetIsActualObjectSelected();
        #endregion

        #region ctor

        /// <summary>
        /// Setting IsActualObjectSelected here calls the subclass's Get/ApplyIsActualObjectSelected
        /// overrides before the subclass constructor body has run.
        /// </summary>
        protected ComparisonResultAdapterBase(IComparisonResult comparisonResult, 
                                              ComparisonResultAdapterBase parentResultAdapter,
                                              bool isExpandable)
        {
            ParentResultAdapter = parentResultAdapter;
            this.isExpandable = isExpandable;
            ComparisonResult = comparisonResult;
            if (comparisonResult.SubResults.Any())
            { 
                // For example, sub-results true and true give true, while true and false, or any
                // null, give null.
                IsActualObjectSelected = GetIsActualObjectSelectedBySubResults(
                    ComparisonResult.SubResults.Select(x => x.IsActualObjectSelected));
            }
            else
            {
                IsActualObjectSelected = comparisonResult.IsActualObjectSelected;
            }
        }
        #endregion

        #region Interface methods

        /// <summary>
        /// A null parent asks for the roots, so this adapter is the single root; for any other
        /// argument this adapter's own visible children are yielded, whatever object was passed.
        /// </summary>
        public IEnumerable GetChildren(object parent)
        {
            if (parent == null)
                yield return this;
            else
            {
                foreach (var result in VisibleSubResultAdapters)
                    yield return result;
            }
        }

        public bool HasChildren(object parent)
        {
            // Only ComparisonResultAdapter instances can report children; null or any other
            // adapter type gives false.
            var comparisonResultAdapter = parent as ComparisonResultAdapter;
            if (comparisonResultAdapter == null)
                return false;

            var comparisonResult = comparisonResultAdapter.ComparisonResult;

            // Children exist when the wrapped result has visible sub-results or the adapter holds
            // additional adapters.
            if ((comparisonResult.VisibleSubResults != null && comparisonResult.VisibleSubResults.Any()) ||
                (comparisonResultAdapter.AdditionalComparisonResultAdapter.Any()))
            {
                return true;                    
            }
            return false;
        }
        #endregion

        public bool CheckBoxIsEnabled
        {
            // A node whose own result and descendants are all unchanged cannot be toggled.
            get { return HasChanges || ChildrenHaveChanges; }
        }

        public IComparisonResult ComparisonResult
        { get; private set; }

        public bool HasAnyChanges()
        {
            // Unlike CheckBoxIsEnabled, this reads the wrapped result directly rather than the
            // subclass overrides.
            return ComparisonResult.HasChanges || ComparisonResult.ChildrenHaveChanges;
        }

        public bool? IsActualObjectSelected
        {
            get { return GetIsActualObjectSelected(); }
            set
            {
                var currentValue = GetIsActualObjectSelected();
                // An equal value, including null to null, changes nothing and raises no
                // notification.
                if (currentValue == value) return;

                ApplyIsActualObjectSelected(value);

                // Null, the mixed state, leaves SelectedObject as it was; true selects
                // ActualObject and false selects CompareObject.
                if(value != null)
                    SelectedObject = value.Value ? ActualObject : CompareObject;

                // A non-expandable node that has a parent keeps its new value but raises no
                // notifications.
                if (!isExpandable && ParentResultAdapter != null)
                    return;

                FirePropertyChanged(() => IsActualObjectSelected);  
                FirePropertyChanged(() => IsCompareObjectSelected);
            }
        }

        public bool? IsCompareObjectSelected
        {
            get
            {
                var actualObject = GetIsActualObjectSelected();
                // Mixed stays null; otherwise the two sides are always opposite.
                return actualObject == null ? null : !actualObject;
            }
            set
            {
                var currentIsActualObject = GetIsActualObjectSelected();
                // The value is negated into the actual-side flag and routed through
                // IsActualObjectSelected, so that setter's equality check and notifications apply.
                var newIsActualObject = value == null ? null : !value;
                if (currentIsActualObject == newIsActualObject) return;
                
                newIsActualObject = value == null ? null : !value;
                IsActualObjectSelected = newIsActualObject;
            }
        }

        public bool IsExpandable
        {
            get { return isExpandable; }
            private set
            {
                isExpandable = value;
                FirePropertyChanged(() => IsExpandable);
            }
        }

        public ComparisonResultAdapterBase ParentResultAdapter
        { get; private set; }
        
        public virtual object SelectedObject
        { get; set; }

        public IEnumerable<ComparisonResultAdapterBase> VisibleAndChangedSubResults
        {
            get
            {
                // Evaluated lazily on each enumeration; keeps the visible children whose own
                // result or descendants changed.
                return VisibleSubResultAdapters.Where(sr => sr.HasChanges || sr.ChildrenHaveChanges);
            }
        }

        /// <summary>
        /// Collapses the children's selections into one value: only false values give false, only
        /// true values give true, and any null, a mix of true and false, or an empty list give
        /// null.
        /// </summary>
        public bool? GetIsActualObjectSelectedBySubResults(IEnumerable<bool?> isActualObjectSelectedList)
        {
            bool showActualObject = false, showCompareObject = false, mixedState = false;
            foreach (var item in isActualObjectSelectedList)
            {
                if (item == null)
                { 
                    mixedState = true;
                    continue;
                }
                if (item.Value)
                    showActualObject = true;
                else
                    showCompareObject = true;
            }

            // Whatever the names say, this flag holds when only false values were seen, and the
            // method then returns false; the next flag holds when only true values were seen.
            var isActualObjectStillSelected = showCompareObject && !showActualObject && !mixedState;
            var isCompareObjectStillSelected = !showCompareObject && showActualObject && !mixedState;
            if (isActualObjectStillSelected)
                return false;
            
            if (isCompareObjectStillSelected)
                return true;
            
            return null;
        }

        public void SetIsExpandable(bool isExpandableValue)
        {
            IsExpandable = isExpandableValue;

            // Recurses through each visible child, so the whole subtree below takes the same
            // value.
            var children = GetChildren(this).OfType<ComparisonResultAdapterBase>();
            foreach (var child in children)
                child.SetIsExpandable(isExpandableValue);
        }

        public override string ToString()
        {
            return DisplayName;
        }

        public virtual void UpdateAllProperties()
        {
            // An empty property name tells bindings that every property of this adapter may have
            // changed; the same call then repeats for each visible child.
            FirePropertyChangedWithoutVerify(String.Empty);

            var children = GetChildren(this).OfType<ComparisonResultAdapterBase>();
            foreach (var child in children)
                child.UpdateAllProperties();
        }

        public void UpdateTreeModel()
        {
            var updateTreeCommand = new UpdateTreeCommand();
            updateTreeCommand.Execute(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls return here, so the wrapped result is disposed only once.
            if (disposed)
                return;

            if (disposing)
            {
                // Child adapters are only removed from the collection, not disposed; afterwards
                // ComparisonResult is null, so members that read it, such as HasAnyChanges, can no
                // longer be used.
                VisibleSubResultAdapters.Clear();
                ComparisonResult.Dispose();
                ComparisonResult = null;
            }
            disposed = true;
        }

        public void Dispose()
        {
            // Passes true so the managed cleanup runs.
            Dispose(true);
        }
    }
}
