/*
 * Builds DiffControlViewModel instances for two kinds of comparison. Both kinds fill the column
 * headers from the result's actual and compare objects and take the changes text and change count
 * from the result. The kinematic machine path then wires either an expert adapter pair or a simple
 * comparison tree. The catalog path always wires the adapter pair and hides check boxes. Headers
 * for domain objects depend on what kind of object sits at the top of their parent chain.
 */
namespace BelneVel.Diff.ViewModels
{
    using System;
    using System.Globalization;

    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;

    using Syritia.ObjectStore.Model;

    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.Diff.DataContracts;
    using BelneVel.Diff.Extensions;
    using BelneVel.Diff.ViewModels.Adapter;

    /// <summary>
    /// <see cref="DiffControlViewModel"/> factory
    /// </summary>
    public static class DiffControlViewModelFactory
    {
        /// <summary>
        /// Creates the diff control view model for kinematic machine compare.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <param name="useExpertView">if set to <c>true</c> [use expert view].</param>
        /// <returns>
        /// The created DiffControlViewModel.
        /// </returns>
        public static DiffControlViewModel CreateDiffControlViewModelForKinematicMachineCompare(
            IComparisonResult result,
            bool useExpertView)
        {
            var model = new DiffControlViewModel();

            // A header stays null when that side of the result is not a domain object.
            var actualObject = result.ActualObject as IDomainObject;
            if (actualObject != null)
            {
                model.ActualObjectHeader = GetColumnHeader(actualObject);
            }

            var compareObject = result.CompareObject as IDomainObject;
            if (compareObject != null)
            {
                model.CompareObjectHeader = GetColumnHeader(compareObject);
            }

            model.ShowCheckBoxes = true;
            model.NumberOfChanges = result.GetNumberOfChangesOnVisibleResultsWithSystemData();

            // Uses the visible-change flags of the result itself and of its children. A change
            // only below the top level still selects the changes text.
            model.CompareResultText = result.HasVisibleChanges || result.ChildrenHaveVisibleChanges
                                          ? Properties.Resources.CompareHasChanges
                                          : Properties.Resources.CompareHasNoChanges;

            if (useExpertView)
            {
                // The system data adapter is built with the main adapter as context and then added
                // to that adapter's additional list, so the main adapter ends up holding both. Its
                // setter also runs the merge-warning command on it.
                var contextAdapter = new ComparisonResultAdapter(result, null, true);
                model.SystemDataComparisonResultAdapter = new SystemDataComparisonResultAdapter(result, contextAdapter, true);
                contextAdapter.AdditionalComparisonResultAdapter.Add(model.SystemDataComparisonResultAdapter);
                model.ComparisonResultAdapter = contextAdapter;
            }
            else
            {
                // Simple view: setting RootViewModel makes ShowExpertView false. No adapters are
                // created, so SystemDataComparisonResultAdapter stays null.
                var comparisonTree = new ComparisonTree(result);
                var viewModelParent = new RootViewModel(null, comparisonTree);
                model.RootViewModel = viewModelParent;
            }

            return model;
        }

        /// <summary>
        /// Walks Parent links up to the topmost ancestor. For an object inside a folder inside a
        /// project, the loop first records the folder, then the project, and returns the project.
        /// An object with no parent returns null, not itself.
        /// </summary>
        private static IDomainObject GetParent(IDomainObject domainObject)
        {
            var current = domainObject;
            var parent = domainObject.Parent;
            while (current != null)
            {
                if (current.Parent != null)
                {
                    parent = current.Parent;
                }

                current = current.Parent;
            }

            return parent;
        }

        /// <summary>
        /// Creates the diff control view model for catalog compare.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns>The created DiffControlViewModel.</returns>
        internal static DiffControlViewModel CreateDiffControlViewModelForCatalogCompare(IComparisonResult result)
        {
            var model = new DiffControlViewModel();

            var parentActualObject = result.ActualObject as IDomainCatalog;
            if (parentActualObject != null)
            {
                // Catalog headers combine display name and version, formatted with the invariant
                // culture.
                model.ActualObjectHeader = string.Format(
                    CultureInfo.InvariantCulture,
                    Properties.Resources.CompareHeaderText,
                    parentActualObject.DisplayName,
                    parentActualObject.Version);
            }

            var parentCompareObject = result.CompareObject as IDomainCatalog;
            if (parentCompareObject != null)
            {
                model.CompareObjectHeader = string.Format(
                    CultureInfo.InvariantCulture,
                    Properties.Resources.CompareHeaderText,
                    parentCompareObject.DisplayName,
                    parentCompareObject.Version);
            }

            model.CompareResultText = result.HasVisibleChanges || result.ChildrenHaveVisibleChanges
                                          ? Properties.Resources.CompareHasChanges
                                          : Properties.Resources.CompareHasNoChanges;
            // Same wiring as the expert path above: the main adapter is the context for the system
            // data adapter and also holds it.
            var contextAdapter = new ComparisonResultAdapter(result, null, true);
            model.SystemDataComparisonResultAdapter = new SystemDataComparisonResultAdapter(result, contextAdapter, true);
            contextAdapter.AdditionalComparisonResultAdapter.Add(model.SystemDataComparisonResultAdapter);
            model.ComparisonResultAdapter = contextAdapter;

            model.NumberOfChanges = result.GetNumberOfChangesOnVisibleResultsWithSystemData();
            // Catalog comparisons never show check boxes, unlike the kinematic machine path.
            model.ShowCheckBoxes = false;
            return model;
        }

        internal static string GetColumnHeader(IDomainObject domainObject)
        {
            // A project at the top gives a project header, and a catalog at the top gives the
            // original catalog name. Anything else, including a null result from the walk, gives
            // the catalog name plus a three-part version such as 2.1.0.
            var parent = GetParent(domainObject);
            var projectTmp = parent as IProject;

            if (projectTmp != null)
            {
                return string.Format(
                    Properties.Resources.CompareProjectColumnHeader,
                    projectTmp.DisplayName);
            }

            if (parent is ICatalog)
            {
                return string.Format(
                    Properties.Resources.CompareCatalogColumnHeader,
                    domainObject.GetOriginalCatalogName());
            }

            var headerText = domainObject.GetOriginalCatalogVersion().ToString(3);
            return string.Format(
                Properties.Resources.CompareHeaderText,
                domainObject.GetOriginalCatalogName(),
                headerText);
        }
    }
}
