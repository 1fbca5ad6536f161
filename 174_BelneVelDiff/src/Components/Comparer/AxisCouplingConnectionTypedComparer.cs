/*
 * Compares and merges axis coupling connections, matching them by the names of their sink and
 * source endpoints instead of by identity. CompareObjects searches the other side of the parent
 * result for a connection with the same endpoints and swaps in any match it finds. It returns the
 * existing sibling result for a compare-only connection that has already been paired. The
 * comparison and every merge go to an inner DomainObjectTypedComparer; this class then rewrites
 * the display names and hides a difference lying only in Name.
 */
using System;
using System.Globalization;
using System.Linq;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.DataContracts;
using CompareOptions = BelneVel.Diff.DataContracts.CompareOptions;

namespace BelneVel.Diff.Components.Comparer
{
    public class AxisCouplingConnectionTypedComparer : ComparerBase, ITypedComparer
    {
        private readonly DomainObjectTypedComparer domainObjectTypedComparer;

        public AxisCouplingConnectionTypedComparer(ICompareServiceLogic compareServiceLogic) : base(compareServiceLogic)
        {
            domainObjectTypedComparer = new DomainObjectTypedComparer(compareServiceLogic);
        }

        public Type Type
        {
            get { return typeof (IAxisCouplingConnection); }
        }

        protected override ComparisonResult CompareObjects(object actual, object compare, IComparisonResult parentResult, string displayName,
            CompareOptions compareOptions)
        {
            IDomainObjectConnection actualObject = actual as IDomainObjectConnection;
            IDomainObjectConnection compareObject = compare as IDomainObjectConnection;
            if (actualObject != null)
            {
                // The actual connection is looked up among the children of the parent's compare
                // object, and a match becomes the compare side. If there is no match but a compare
                // connection was given, the reverse search may replace the actual side instead.
                IDomainObjectConnection connection = SearchOnParentForDomainObjectConnection(parentResult.CompareObject as IDomainObject, actualObject);
                if (connection == null && compareObject != null)
                {
                    connection = SearchOnParentForDomainObjectConnection(parentResult.ActualObject as IDomainObject, compareObject);

                    if (connection != null)
                    {
                        actualObject = connection;
                    }
                }
                else
                {
                    // Reached when a match was found, or when the compare side is empty; in the
                    // latter case compareObject stays null.
                    compareObject = connection;
                }
            }
            else if (compareObject != null)
            {
                IDomainObjectConnection connection = compareObject;
                // Equals resolves to the endpoint comparison below. A sibling result already
                // holding a matching actual connection was built from the actual side, so it is
                // returned rather than duplicated.
                IComparisonResult result = parentResult.SubResults.FirstOrDefault(subResult => Equals(subResult.ActualObject as IDomainObjectConnection, connection));
                if (result != null)
                {
                    return result as ComparisonResult;
                }

                actualObject = SearchOnParentForDomainObjectConnection(parentResult.ActualObject as IDomainObject, compareObject);
            }

            ComparisonResult comparisonResult = domainObjectTypedComparer.Compare(actualObject, compareObject, parentResult, displayName, compareOptions);
            comparisonResult.DisplayNameActualObject = FormatDisplayName(actualObject);
            comparisonResult.DisplayNameCompareObject = FormatDisplayName(compareObject);
            ApplyDisplayName(comparisonResult);
            ApplyChangeTypeNoneOnName(comparisonResult);

            return comparisonResult;
        }

        protected override MergeResult MergeObjects(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            return domainObjectTypedComparer.Merge(comparisonResult, parentResult, mergeOptions);
        }

        private static void ApplyDisplayName(ComparisonResult comparisonResult)
        {
            if (!string.IsNullOrEmpty(comparisonResult.DisplayNameActualObject))
            {
                comparisonResult.DisplayName = comparisonResult.DisplayNameActualObject;
                return;
            }

            if (!string.IsNullOrEmpty(comparisonResult.DisplayNameCompareObject))
            {
                comparisonResult.DisplayName = comparisonResult.DisplayNameCompareObject;
            }
        }

        /// <summary>
        /// Because pairs are matched by endpoints, a connection may differ only in its name. When
        /// the sole Changed sub-result is the one named "Name", it is reset to None. The change
        /// type of the connection result itself is left unchanged.
        /// </summary>
        private static void ApplyChangeTypeNoneOnName(IComparisonResult comparisonResult)
        {
            var nameSubComparisons = comparisonResult.SubResults.Where(subResult => subResult.ChangeType == ChangeType.Changed).ToList();

            if (nameSubComparisons.Count() == 1 && nameSubComparisons.First().Name == "Name")
            {
                ((nameSubComparisons.First() as ComparisonResult)).ChangeType = ChangeType.None;
            }
        }

        private static string FormatDisplayName(IDomainObjectConnection connection)
        {
            if (connection != null && connection.Sink != null && connection.Source != null)
            {
                // The sink is named before the source: sink SimpleName "Y" and source "X" give
                // "IAxisCouplingConnection Y to X". A missing endpoint or connection yields an
                // empty name, and ApplyDisplayName then uses the other side.
                return string.Format(CultureInfo.InvariantCulture, "{0} {1} to {2}", typeof (IAxisCouplingConnection).Name,
                    connection.Sink.SimpleName(), connection.Source.SimpleName());
            }

            return string.Empty;
        }

        private static IDomainObjectConnection SearchOnParentForDomainObjectConnection(IDomainObject parentObject, IDomainObjectConnection domainObjectConnection)
        {
            // A null parent on that side yields no match.
            if (parentObject == null)
            {
                return null;
            }

            return parentObject.Children()
                .OfType<IDomainObjectConnection>()
                .FirstOrDefault(connection => Equals(domainObjectConnection, connection));
        }

        /// <summary>
        /// Connections match when their endpoint names agree ignoring case. Both null, or both with
        /// no endpoints, match. With both sinks null only the sources are compared, and with both
        /// sources null only the sinks. Any other mix of missing endpoints fails, e.g. sink null
        /// and source "X" against sink "Y" and source null.
        /// </summary>
        private static bool Equals(IDomainObjectConnection connectionA, IDomainObjectConnection connectionB)
        {
            if (connectionA == null && connectionB == null)
            {
                return true;
            }

            if (connectionA == null)
            {
                return false;
            }

            if (connectionB == null)
            {
                return false;
            }

            if (connectionA.Sink == null && connectionB.Sink == null && connectionA.Source == null && connectionB.Source == null)
            {
                return true;
            }

            if (connectionA.Sink == null && connectionB.Sink == null)
            {
                if (connectionA.Source == null || connectionB.Source == null)
                {
                    return false;
                }

                return connectionB.Source.Name.Equals(connectionA.Source.Name, StringComparison.CurrentCultureIgnoreCase);
            }

            if (connectionA.Source == null && connectionB.Source == null)
            {
                if (connectionA.Sink == null || connectionB.Sink == null)
                {
                    return false;
                }

                return connectionB.Sink.Name.Equals(connectionA.Sink.Name, StringComparison.CurrentCultureIgnoreCase);
            }


            if (connectionA.Sink == null || connectionB.Sink == null || connectionA.Source == null || connectionB.Source == null)
            {
                return false;
            }

            return connectionA.Sink.Name.Equals(connectionB.Sink.Name, StringComparison.CurrentCultureIgnoreCase) &&
                   connectionA.Source.Name.Equals(connectionB.Source.Name, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
