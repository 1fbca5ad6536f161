/*
 * Pages the list given to the constructor using a 1-based currentPage and a fixed itemsPerPage.
 * Count, StartIndex and GetItemAt compute the current slice by index arithmetic on innerList. The
 * Move methods rebuild EntriesList from the Entries copy and call Refresh so bound views re-read.
 * PageCount rounds up, so 25 items at 10 per page give 3 pages holding 10, 10 and 5 items, and an
 * itemsPerPage of 0 means zero pages.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using BelneVel.SafetyConfig.XmlImport;

namespace BelneVel.SafetyConfig.WorkVisualImpl
{
    /// <summary>
    /// Collection view that exposes one page of Entry items at a time. EntriesList holds the slice
    /// for the current page, and Count reports the items on the current page rather than the total.
    /// </summary>
    public class PagingCollectionView : CollectionView
    {
        private readonly IList innerList;

        private readonly int itemsPerPage;

        private ObservableCollection<Entry> entries;

        private ObservableCollection<Entry> entriesList;

        private int currentPage = 1;

        public PagingCollectionView(IList innerList, int itemsPerPage)
            : base(innerList)
        {
            // Entries is filled only when the list holds Entry items; otherwise its getter yields
            // an empty collection and the Move methods produce empty pages.
            if (innerList is IEnumerable<Entry>)
            {
                this.Entries =
                    new ObservableCollection<Entry>(
                    (IEnumerable<Entry>)
                        innerList);
            }

            this.innerList = innerList;
            this.itemsPerPage = itemsPerPage;
            // EntriesList is filled here so the first page shows before any navigation.
            this.EntriesList =
                new ObservableCollection
                <Entry>(
                this.Entries.Skip(0).Take(10).ToList());
        }

        public override int Count
        {
            get
            {
                // Counts the items left from the start of the current page, capped at the page
                // size. For example, 25 items on page 3 give 25 - 20 = 5, and a page past the end
                // gives 0.
                var remaining = this.innerList.Count - this.StartIndex;
                if (remaining < this.itemsPerPage)
                {
                    return remaining > 0 ? remaining : 0;
                }

                return this.itemsPerPage;
            }
        }

        public int CurrentPage
        {
            get
            {
                return this.currentPage;
            }

            set
            {
                this.currentPage = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("CurrentPage"));
            }
        }

        public ObservableCollection<Entry> Entries
        {
            get
            {
                return entries ??
                    (entries = new ObservableCollection<Entry>());
            }

            set
            {
                entries = value;
            }
        }

        public ObservableCollection<Entry> EntriesList
        {
            get
            {
                return entriesList ??
                    (entriesList = new ObservableCollection<Entry>());
            }

            set
            {
                entriesList = value;

                this.OnPropertyChanged(new PropertyChangedEventArgs("EntriesList"));
            }
        }

        public int ItemsPerPage
        {
            get
            {
                return this.itemsPerPage;
            }
        }

        public int PageCount
        {
            get
            {
                if (this.itemsPerPage == 0)
                {
                    return 0;
                }

                // Ceiling division: (25 + 9) / 10 = 3, and (20 + 9) / 10 = 2.
                return (this.innerList.Count + this.itemsPerPage - 1) / this.itemsPerPage;
            }
        }

        public int TotalItemsCount
        {
            get
            {
                return this.innerList.Count;
            }
        }

        private int StartIndex
        {
            get
            {
                // Zero-based index of the first item on the current page; page 3 at 10 per page
                // starts at 20.
                return (this.currentPage - 1) * this.itemsPerPage;
            }
        }

        public override object GetItemAt(int index)
        {
            // The index is reduced modulo the page size and offset by StartIndex, so index 12 on
            // page 2 at 10 per page maps to 2 and reads innerList[12].
            var localIndex = index % itemsPerPage;
            try
            {
                return this.innerList[StartIndex + localIndex];
            }
            catch (System.ArgumentOutOfRangeException)
            {
                // When the computed position lies beyond the list, the last item of the whole list
                // is returned instead.
                return innerList[innerList.Count - 1];
            }
        }

        public void MoveToFirstPage()
        {
            // Only the page number is guarded; EntriesList is rebuilt and the view refreshed on
            // every call.
            if (this.currentPage > 1)
            {
                this.CurrentPage = 1;
            }

            this.EntriesList = new ObservableCollection<Entry>(this.Entries.Skip(0).Take(this.ItemsPerPage).ToList());

            this.Refresh();
        }

        public void MoveToLastPage()
        {
            // On the last page nothing changes apart from the refresh. EntriesList is rebuilt
            // before CurrentPage is updated.
            if (this.currentPage < this.PageCount)
            {
                this.EntriesList =
                    new ObservableCollection<Entry>(this.Entries.Skip((this.PageCount - 1) * this.ItemsPerPage)
                        .Take
                        (this
                                    .ItemsPerPage).ToList());
                this.CurrentPage = this.PageCount;
            }

            this.Refresh();
        }

        public void MoveToNextPage()
        {
            if (this.currentPage < this.PageCount)
            {
                // Skip(currentPage * size) lands on the start of the next page because currentPage
                // still holds the old value; from page 1 at 10 per page it skips 10.
                this.EntriesList =
                    new ObservableCollection<Entry>(
                    this.Entries.Skip(this.currentPage * this.ItemsPerPage).Take(this.ItemsPerPage).ToList());
                this.CurrentPage += 1;
            }

            this.Refresh();
        }

        public void MoveToPreviousPage()
        {
            if (this.currentPage > 1)
            {
                this.CurrentPage -= 1;
            }

            // The slice is built after the decrement, so moving from page 3 at 10 per page takes
            // items 10 to 19. On page 1 it simply rebuilds page 1.
            this.EntriesList =
                new ObservableCollection<Entry>(
                this.Entries.Skip((this.currentPage - 1) * this.ItemsPerPage).Take(this.ItemsPerPage).ToList());

            this.Refresh();
        }
    }
}
