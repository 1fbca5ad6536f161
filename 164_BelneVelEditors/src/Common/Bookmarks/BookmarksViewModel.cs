/*
 * Keeps an observable list of bookmark view models in step with the sidebar service's bookmark
 * elements, either by a full reload or by applying each added, removed or changed notification.
 * The constructor subscribes to the service's ElementsChanged event and Dispose unsubscribes.
 * Export writes the service's elements to a file chosen in a save dialog.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BelneVel.Editors.Common.Common;
using BelneVel.Editors.Common.Sidebars.IconBar;
using Microsoft.Win32;

namespace BelneVel.Editors.Common.Bookmarks
{
    public class BookmarksViewModel : NotifyPropertyChanged, IDisposable
    {
        private RelayCommand exportCommand;
        /// <summary>
        /// Filled lazily by the SidebarService getter; Dispose reads this field so it unsubscribes
        /// from the same instance the constructor subscribed to.
        /// </summary>
        private ISidebarService sidebarService;

        public BookmarksViewModel(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;

            // Reading SidebarService here resolves and caches the service; if the provider has
            // none, no subscription is made.
            if (SidebarService != null)
            {
                SidebarService.ElementsChanged += OnSidebarElementsChanged;
            }

            Bookmarks = new ObservableCollection<BookmarkViewModel>();
        }

        public void Dispose()
        {
            if (sidebarService != null)
            {
                sidebarService.ElementsChanged -= OnSidebarElementsChanged;
            }
        }

        public ObservableCollection<BookmarkViewModel> Bookmarks { get; set; }

        public ICommand ExportCommand => exportCommand ?? (exportCommand = new RelayCommand(Export));

        public IServiceProvider ServiceProvider { get; private set; }

        public ISidebarService SidebarService => sidebarService ?? (sidebarService = ServiceProvider.GetService(typeof(ISidebarService)) as ISidebarService);

        /// <summary>
        /// Empties only the view-model list; the sidebar's bookmark elements are left as they are.
        /// </summary>
        public void ClearAllBookmarks()
        {
            Bookmarks.Clear();
        }

        /// <summary>
        /// Clears first so a reload never duplicates entries already shown.
        /// </summary>
        public void LoadBookmarks()
        {
            Bookmarks.Clear();
            foreach (var bookmark in SidebarService.Get<IBookmark>())
            {
                Bookmarks.Add(new BookmarkViewModel(ServiceProvider, bookmark));
            }
        }

        private void Export(object obj)
        {
            var dialog = new SaveFileDialog();
            var result = dialog.ShowDialog();
            // ShowDialog returns a nullable bool, and only an explicit true starts the export;
            // false or null does nothing.
            if (result == true)
            {
                SidebarService.Export(dialog.FileName);
            }
        }

        private void OnSidebarElementsChanged(object sender, SidebarElementsChangedEventArgs e)
        {
            switch (e.ChangeType)
            {
                case ElementsChangeType.Added:
                    foreach (var bookmark in e.ChangedElements.OfType<IBookmark>())
                    {
                        // An element that matches an existing entry by Equals is skipped, so a
                        // repeated Added notification never creates a second entry.
                        if (!Bookmarks.Any(b => b.Bookmark.Equals(bookmark)))
                        {
                            Bookmarks.Add(new BookmarkViewModel(ServiceProvider, bookmark));
                        }
                    }

                    break;

                case ElementsChangeType.Removed:
                    foreach (var bookmark in e.ChangedElements.OfType<IBookmark>())
                    {
                        // Elements with no matching entry are ignored.
                        var bookmarkViewModel = Bookmarks.FirstOrDefault(b => b.Bookmark.Equals(bookmark));

                        if (bookmarkViewModel != null)
                        {
                            Bookmarks.Remove(bookmarkViewModel);
                        }
                    }

                    break;

                case ElementsChangeType.Changed:
                    foreach (var bookmark in e.ChangedElements.OfType<IBookmark>())
                    {
                        var bookmarkViewModel = Bookmarks.FirstOrDefault(b => b.Bookmark.Equals(bookmark));
                        if (bookmarkViewModel != null)
                        {
                            bookmarkViewModel.Refresh();
                        }
                    }

                    break;

                // Any change type other than these three throws.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
