/*
 * Attaches WPF sort and group descriptions to the default collection view of an
 * ObservableCollection and supplies the property-name sets used for them. A caller takes a set
 * from one of the Create methods and passes it with the collection to the matching Add method.
 * Because CollectionViewSource.GetDefaultView gives the shared default view, the descriptions
 * affect every binding that uses that view. Property names are taken as paths, so nested names
 * such as "VersionAsSortCriteria.Major" work.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using JetBrains.Annotations;

namespace BelneVel.WorkVisual.Trace.Config.Util
{
    using DescriptionDictionary = Dictionary<string, ListSortDirection>;
    using DescriptionList = List<string>;

    public static class CollectionViewHelper
    {
        #region Public Methods

        /// <summary>
        /// Appends to any existing SortDescriptions without clearing them, so calling it twice adds
        /// every key again; an empty dictionary adds nothing.
        /// </summary>
        public static void AddSortingToCollectionView<T>([NotNull] ObservableCollection<T> collectionToSort, [NotNull] DescriptionDictionary sortDescriptions)
        {
            if (collectionToSort == null)
            {
                throw new System.ArgumentNullException("collectionToSort");
            }
            if (sortDescriptions == null)
            {
                throw new System.ArgumentNullException("sortDescriptions");
            }

            ICollectionView view = CollectionViewSource.GetDefaultView(collectionToSort);

            foreach (var desc in sortDescriptions)
            {
                // Descriptions are added in the dictionary's enumeration order, and the first one
                // added is the primary sort key.
                view.SortDescriptions.Add(new SortDescription(desc.Key, desc.Value));
            }
        }

        /// <summary>
        /// Like the sorting helper, this appends; each name adds one more grouping level below the
        /// existing ones.
        /// </summary>
        public static void AddGroupingToCollectionView<T>([NotNull] ObservableCollection<T> collectionToSort, [NotNull] DescriptionList groupDescriptions)
        {
            if (collectionToSort == null)
            {
                throw new System.ArgumentNullException("collectionToSort");
            }
            if (groupDescriptions == null)
            {
                throw new System.ArgumentNullException("groupDescriptions");
            }

            ICollectionView view = CollectionViewSource.GetDefaultView(collectionToSort);

            foreach (var desc in groupDescriptions)
            {
                // Groups by the value of the named property on each item.
                view.GroupDescriptions.Add(new PropertyGroupDescription(desc));
            }
        }

        #endregion

        /// <summary>
        /// Trace configurations are ordered by type, then alphabetically by display name within a
        /// type.
        /// </summary>
        public static DescriptionDictionary CreateTraceConfigurationSortDescriptions()
        {
            return new DescriptionDictionary
            {
                { "TraceConfigurationType", ListSortDirection.Ascending},
                { "DisplayName", ListSortDirection.Ascending }
            };
        }

        public static DescriptionList CreateGroupingIdentifierGroupDescriptions()
        {
            return new DescriptionList
            {
                "GroupingIdentifier"
            };
        }

        public static DescriptionDictionary CreateControllerVersionAdaptersSortDescriptions()
        {
            return new DescriptionDictionary
            {
                {"ControllerType", ListSortDirection.Ascending},
                {"VersionAsSortCriteria.Major", ListSortDirection.Descending},
                {"VersionAsSortCriteria.Minor", ListSortDirection.Descending},
                {"VersionAsSortCriteria.Build", ListSortDirection.Descending},
                {"VersionAsSortCriteria.Revision", ListSortDirection.Descending},
            };
        }

        public static DescriptionList CreateControllerTypeGroupDescriptions()
        {
            return new DescriptionList
            {
                "ControllerType"
            };
        }

        public static DescriptionList CreateCellIdGroupDescriptions()
        {
            return new DescriptionList
            {
                "CellId"
            };
        }

        /// <summary>
        /// Ascending on a bool puts false before true, so sources that are not online come first,
        /// then by cell name and display name.
        /// </summary>
        public static DescriptionDictionary CreateConfigurationSourceSortDescriptions()
        {
            return new DescriptionDictionary
            {
                {"IsOnlineSource", ListSortDirection.Ascending},
                {"CellName", ListSortDirection.Ascending},
                {"DisplayName", ListSortDirection.Ascending}
            };
        }
    }
}
