/*
 * Pages a list of Entry messages for display, at most ten per page. SetInfoMessages wraps a copy
 * of the list in a PagingCollectionView, and four cached navigation commands move that view, then
 * refresh PageInfo and IsVisible. Every can-execute check reads CurrentPage and PageCount from the
 * current view, so all four report false until SetInfoMessages has been called.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using BelneVel.Common.ViewModel;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.SafetyConfig.Resources;
using BelneVel.SafetyConfig.XmlImport;

namespace BelneVel.SafetyConfig.WorkVisualImpl
{
    public class MessageCollection : ViewModelBase
    {
        private PagingCollectionView collectionView;
        private ICommand gotoFirstPage;
        private ICommand gotoLastPage;
        private ICommand gotoNextPage;
        private ICommand gotoPreviousPage;
        private bool isVisible;
        private string pageInfo;

        public MessageCollection(SafetyConfigHandlingComponent component)
        {
            if (component == null)
            {
                throw new ArgumentNullException("component");
            }

            this.Component = component;
        }

        public PagingCollectionView CollectionView
        {
            get
            {
                return collectionView;
            }

            set
            {
                collectionView = value;

                FirePropertyChanged("CollectionView");
            }
        }

        public SafetyConfigHandlingComponent Component { get; private set; }

        public ICommand GoToFirstPage
        {
            get
            {
                // Each command is built on first access and then cached, pairing a move with its
                // can-execute check.
                return gotoFirstPage ??
                       (gotoFirstPage = new RelayCommand(o => this.DoFirstPage(), o => this.CanDoFirstPage()));
            }
        }

        public ICommand GoToLastPage
        {
            get
            {
                return gotoLastPage ??
                       (gotoLastPage = new RelayCommand(o => this.DoLastPage(), o => this.CanDoLastPage()));
            }
        }

        public ICommand GoToNextPage
        {
            get
            {
                return gotoNextPage ??
                       (gotoNextPage = new RelayCommand(o => this.DoNextPage(), o => this.CanDoNextPage()));
            }
        }

        public ICommand GoToPreviousPage
        {
            get
            {
                return gotoPreviousPage ??
                       (gotoPreviousPage = new RelayCommand(o => this.DoPreviousPage(), o => this.CanDoPreviousPage()));
            }
        }

        public bool IsVisible
        {
            get
            {
                return isVisible;
            }

            private set
            {
                // The notification is skipped only when the value is unchanged and PageInfo has
                // already been set, so an update made before PageInfo exists always notifies.
                if ((pageInfo != null && isVisible == value))
                {
                    return;
                }

                isVisible = value;

                FirePropertyChanged("IsVisible");
            }
        }

        public string PageInfo
        {
            get
            {
                return pageInfo;
            }

            set
            {
                // A null pageInfo never short-circuits, so the first assignment always notifies.
                if ((pageInfo != null && pageInfo == value))
                {
                    return;
                }

                pageInfo = value;

                FirePropertyChanged("PageInfo");
            }
        }

        public void SetInfoMessages(List<Entry> infoMessages)
        {
            // The list is copied, so later changes to the caller's list do not reach the view. The
            // page size is 10, or the count when smaller: 25 entries give size 10 and 3 pages, 4
            // entries give size 4 and 1 page, and an empty list gives size 0, which the view
            // reports as 0 pages.
            this.CollectionView = new PagingCollectionView(
                new List<Entry>(infoMessages),
                infoMessages.Count > 10 ? 10 : infoMessages.Count);

            this.SetCurrentPageFromListInfo();
        }

        private bool CanDoFirstPage()
        {
            // Requires at least two pages and a current page past the first; on page 3 of 3 this
            // returns true, on page 1 false.
            return (this.CollectionView != null)
                   && (this.CollectionView.PageCount > 1)
                   && (this.CollectionView.CurrentPage > 1);
        }

        private bool CanDoLastPage()
        {
            // Enabled whenever there are several pages and the current one is not the last.
            return (this.CollectionView != null)
                   && (this.CollectionView.PageCount > 1)
                   && (this.CollectionView.CurrentPage != this.CollectionView.PageCount);
        }

        private bool CanDoNextPage()
        {
            // For an empty list PageCount is 0 while CurrentPage stays 1, so this returns false.
            return (this.CollectionView != null)
                   && (this.CollectionView.CurrentPage < this.CollectionView.PageCount);
        }

        private bool CanDoPreviousPage()
        {
            return (this.CollectionView != null) && (this.CollectionView.CurrentPage > 1);
        }

        private void DoFirstPage()
        {
            // Each move is followed by SetCurrentPageFromListInfo, so the label and visibility
            // match the view's new CurrentPage.
            this.CollectionView.MoveToFirstPage();
            this.SetCurrentPageFromListInfo();
        }

        private void DoLastPage()
        {
            this.CollectionView.MoveToLastPage();
            this.SetCurrentPageFromListInfo();
        }

        private void DoNextPage()
        {
            this.CollectionView.MoveToNextPage();
            this.SetCurrentPageFromListInfo();
        }

        private void DoPreviousPage()
        {
            this.CollectionView.MoveToPreviousPage();
            this.SetCurrentPageFromListInfo();
        }

        private void SetCurrentPageFromListInfo()
        {
            // Zero pages from an empty list is shown as 1 total, so the label never reads "of 0".
            // With 25 entries on page 2, the format receives 2 and 3.
            this.PageInfo =
                string.Format(
                    global::BelneVel.SafetyConfig.Resources.SafetyConfig.PageNumber,
                    this.CollectionView.CurrentPage,
                    this.CollectionView.PageCount == 0 ? 1 : this.CollectionView.PageCount);

            // Navigation is shown only when there is more than one page to move between.
            this.IsVisible = this.CollectionView.PageCount > 1;

            // Raised again explicitly because the PageInfo setter stays silent when the formatted
            // text is unchanged.
            this.FirePropertyChanged("PageInfo");
        }
    }
}
