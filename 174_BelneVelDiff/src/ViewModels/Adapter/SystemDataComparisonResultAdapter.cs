/*
 * Shows a comparison's system machine data as one leaf row with no children. It compares the
 * kinematic machines held as the result's actual and compare objects. UpdateProperties decides
 * whether the row counts as changed and what its starting selection is, then sets the upgrade or
 * downgrade flag from the two machine versions. Both column texts are built as "name (version)" on
 * first read and then kept. When the data has changed, the compare text also gets an upgrade or
 * downgrade suffix.
 */
using System.Collections.ObjectModel;
using BelneVel.Diff.DataContracts;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Diff.Extensions;
using System.Diagnostics;
using System;
using System.Globalization;
using System.Linq;

namespace BelneVel.Diff.ViewModels.Adapter
{
    [DebuggerDisplay("DisplayName = {DisplayName}")]
    public class SystemDataComparisonResultAdapter : ComparisonResultAdapterBase
    {
        private readonly IKinematicMachine actualKinematicMachine;
        private readonly IKinematicMachine compareKinematicMachine;
        private string actualObjectDescription;
        private bool hasChangesOnSystemData;
        private string compareObjectDescription;
        private bool? isActualObjectSelected;

        public SystemDataComparisonResultAdapter(IComparisonResult comparisonResult, ComparisonResultAdapterBase parentComparisonResultAdapter, bool isExpandable) : base(comparisonResult, parentComparisonResultAdapter, isExpandable)
        {

            // Either cast gives null when that side holds no kinematic machine; that side then
            // shows the not-available text, and the version comparison is skipped.
            actualKinematicMachine = ComparisonResult.ActualObject as IKinematicMachine;
            compareKinematicMachine = ComparisonResult.CompareObject as IKinematicMachine;
            UpdateProperties();
        }

        public override object ActualObject
        {
            get
            {
                // Built once on first read and reused; UpdateAllProperties does not rebuild it.
                if (actualObjectDescription == null)
                {
                    actualObjectDescription = BuildObjectDescription(actualKinematicMachine);
                }

                return actualObjectDescription;
            }
        }

        public override ChangeType ChangeType
        {
            get
            {
                if (hasChangesOnSystemData)
                {
                    return ChangeType.Changed;
                }

                return ChangeType.None;
            }
        }

        public override bool ChildrenHaveChanges
        {
            get
            {
                return false;
            }
        }

        public override object CompareObject
        {
            get
            {
                return compareObjectDescription ?? (compareObjectDescription = BuildCompareObjectDescription());
            }
        }

        public override string DisplayName
        {
            get
            {
                return Properties.Resources.SystemMachineData;
            }
        }

        public override bool HasChanges
        {
            get
            {
                return hasChangesOnSystemData;
            }
        }

        public bool IsDowngrade { get; set; }

        public override bool IsRootElement
        {
            get
            {
                return false;
            }
        }

        public bool IsUpgrade { get; set; }

        protected internal override ObservableCollection<ComparisonResultAdapterBase> VisibleSubResultAdapters
        {
            get
            {
                // A new empty collection on every read, so this row never shows children.
                return new ObservableCollection<ComparisonResultAdapterBase>();
            }
        }

        public override void UpdateAllProperties()
        {
            UpdateProperties();
            // Recomputes change state, selection and the version flags before calling the base
            // implementation.
            base.UpdateAllProperties();
        }

        protected override void ApplyIsActualObjectSelected(bool? value)
        {
            isActualObjectSelected = value;
            ComparisonResult.IsActualObjectSelected = value;
            if (!value.HasValue)
            {
                return;
            }
            // Pushes a definite selection to sub-results whose access right is not granted; a null
            // value reaches only this adapter and the comparison result.
            var leftItems = ComparisonResult.SubResults.Where(x => !x.AccessRightGranted);
            foreach (var result in leftItems)
            {
                result.IsActualObjectSelected = value;
            }
        }

        protected override bool? GetIsActualObjectSelected()
        {
            return isActualObjectSelected;
        }

        private static string BuildObjectDescription(INamedDomainModule kinematicMachine)
        {
            if (kinematicMachine == null)
            {
                return Properties.Resources.ValueNotAvailableText;
            }

            return string.Format(CultureInfo.InvariantCulture, "{0} ({1})", kinematicMachine.DisplayName, kinematicMachine.Version);
        }

        private void ApplyIsDownOrUpgrade()
        {
            if (actualKinematicMachine == null || compareKinematicMachine == null)
            {
                return;
            }
            // A machine with no version counts as 1.0.0.0. For example, actual 2.1 against compare
            // 3.0 gives a negative result and sets IsUpgrade, while actual 3.0 against 2.1 sets
            // IsDowngrade. Equal versions leave both flags as they were.
            var actualVersion = actualKinematicMachine.Version ?? new Version(1, 0, 0, 0);
            var compareVersion = compareKinematicMachine.Version ?? new Version(1, 0, 0, 0);
            var compareResult = actualVersion.CompareTo(compareVersion);
            if (compareResult < 0)
            {
                IsDowngrade = false;
                IsUpgrade = true;
            }
            if (compareResult > 0)
            {
                IsDowngrade = true;
                IsUpgrade = false;
            }
        }

        private string BuildCompareObjectDescription()
        {
            var result = BuildObjectDescription(compareKinematicMachine);
            if (actualKinematicMachine == null || compareKinematicMachine == null)
            {
                return result;
            }
            // Suffixes are added only when the row has changes, for example "Machine (3.0) -
            // Upgrade" when actual is 2.0 and compare is 3.0.
            if (!HasChanges)
            {
                return result;
            }
            if (IsUpgrade)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0} - Upgrade", result);
            }
            if (IsDowngrade)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0} - Downgrade", result);
            }
            return result;
        }

        private void UpdateProperties()
        {
            // If the lookup returns an entry, that entry's selection becomes this row's and the
            // row counts as changed; otherwise the row is unchanged and selected by default.
            var result = this.ComparisonResult.FirstSystemDataThatHasChanges();
            if (result != null)
            {
                isActualObjectSelected = result.IsActualObjectSelected;
                hasChangesOnSystemData = true;
            }
            else
            {
                isActualObjectSelected = true;
                hasChangesOnSystemData = false;
            }

            // Runs whatever the change check found; the flags are set whenever both machines
            // exist.
            ApplyIsDownOrUpgrade();
        }
    }
}
