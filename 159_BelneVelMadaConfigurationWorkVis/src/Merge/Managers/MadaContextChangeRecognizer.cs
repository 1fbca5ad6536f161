/*
 * Decides whether two compared machine configurations differ in any area the merge handles.
 * HasChanges wraps the comparison result in a tree and removes the entries excluded by
 * MachineViewModel and all tool/base entries. It then runs a fixed sequence of per-area filters
 * over the pruned tree. It reports a change as soon as any filtered element has its own or child
 * changes. The access rights manager is held only to pass to the filter for other parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.DataContracts;
using BelneVel.Diff.ViewModels.Adapter;

namespace BelneVel.MadaConfiguration.WorkVisual.Merge.Managers
{
    internal class MadaContextChangeRecognizer : IChangeRecognizer
    {
        private readonly IAccessRightsManager accessRightsManager;

        internal MadaContextChangeRecognizer(IAccessRightsManager accessRightsManager)
        {
            if (accessRightsManager == null)
                throw new ArgumentNullException(nameof(accessRightsManager));

            this.accessRightsManager = accessRightsManager;
        }
        /// <summary>
        /// Oberste Prüfung, ob es überhaupt unterschiede in den für den Mada-Merge relevanten Komponenten gib.
        /// </summary>
        /// <param name="comparisonResult"> Result der Unterschiedsuche. </param>
        /// <returns>True wenn Unterschiede vorhanden sind, ansonsten false.</returns>
        public bool HasChanges(IComparisonResult comparisonResult)
        {
            ComparisonTree comparisonTree = new ComparisonTree(comparisonResult);

            // Entfernen von unkritischen Daten
            MachineViewModel.RemoveExcludes(comparisonTree);
            // ToList materializes the filtered elements first, so removal does not happen while
            // the filter's sequence is still being enumerated.
            foreach (IComparisonResult element in ToolBaseGroupViewModel.FilterList(comparisonTree).ToList())
            {
                comparisonTree.Remove(element);
            }

            // Filters are yielded lazily in the order listed below. Any stops at the first filter
            // that returns a changed element, so the later filters are never invoked.
            return ComparisonResultFilters.Any(filter =>
            {
                return filter.Invoke(comparisonTree).Any(element =>
                {
                    return element.HasChanges || element.ChildrenHaveChanges;
                });
            });
        }

        private IEnumerable<Func<ComparisonTree, IEnumerable<IComparisonResult>>> ComparisonResultFilters
        {
            get
            {
                yield return SoftwareBoundsGroupViewModel.FilterList;
                yield return WarmupParameterGroupViewModel.FilterList;
                yield return AxisWorkspaceGroupViewModel.FilterListForContext;
                yield return HomePositionGroupViewModel.FilterList;
                // This filter is wrapped in a lambda because it also needs the access rights
                // manager. The other filters match the delegate signature directly.
                yield return (ct) => OtherParameterViewModel.FilterList(ct, accessRightsManager);
                yield return SystemMachineDataViewModel.FilterList;
                yield return MachineTransformationViewModel.FilterList;
            }
        }
    }
}
