/*
 * Wraps one IBookmark for display in the bookmark list. Line, Column and Text read straight
 * through to the bookmark, and setting Text writes into it. Because these values are never cached
 * here, Refresh only has to raise change notifications so that bindings read them again. EditMode
 * is view-only state toggled by the bookmark view. Removal goes through the ISidebarService found
 * in the service provider rather than through the bookmark itself.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using BelneVel.Editors.Common.Common;
using BelneVel.Editors.Common.Sidebars.IconBar;

namespace BelneVel.Editors.Common.Bookmarks
{
    /// <summary>
    ///     Represents a view model holding information about bookmarks.
    /// </summary>
    public class BookmarkViewModel : NotifyPropertyChanged
    {
        private bool editMode;

        /// <summary>
        ///     Creates a view model.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Object is checked")]
        public BookmarkViewModel(IServiceProvider serviceProvider, IBookmark bookmark)
        {
            ServiceProvider = serviceProvider;
            Bookmark = bookmark;
        }

        /// <summary>
        ///     Gets the bookmark.
        /// </summary>
        public IBookmark Bookmark { get; private set; }

        /// <summary>
        ///     Gets the column of the bookmark.
        /// </summary>
        public int Column
        {
            get { return Bookmark.Column; }
        }

        /// <summary>
        ///     Gets or sets a value whether we are in edit mode or not.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1",
            Justification = "Object is checked")]
        public bool EditMode
        {
            get { return editMode; }
            set
            {
                // Every assignment raises PropertyChanged, even when the value is unchanged.
                editMode = value;
                FirePropertyChanged(() => EditMode);
            }
        }

        /// <summary>
        ///     Gets the file name of the document.
        /// </summary>
        public string FileDisplayName
        {
            // Always an empty string, yet Refresh still raises a notification for it.
            get { return string.Empty; }
        }

        /// <summary>
        ///     Gets the line of the bookmark.
        /// </summary>
        public int Line
        {
            get { return Bookmark.Line; }
        }

        /// <summary>
        ///     Gets or sets the service provider.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2110:SecureGetObjectDataOverrides",
            Justification = "No security risk?")]
        public IServiceProvider ServiceProvider { get; set; }

        /// <summary>
        ///     Gets or sets the text of the bookmark.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Object is checked")]
        public string Text
        {
            get { return Bookmark.Text; }
            set
            {
                // Stores the typed text on the bookmark right away. The bookmark's CommitText runs
                // only later, when CommitEdit is called.
                Bookmark.Text = value;
                FirePropertyChanged(() => Text);
            }
        }

        /// <summary>
        ///     Validates and commits edit text.
        /// </summary>
        public void CommitEdit()
        {
            // Delegates entirely to the bookmark. The view calls this on Return or on lost focus
            // and then clears EditMode.
            Bookmark.CommitText();
        }

        /// <summary>
        ///     Refreshes the bookmark data.
        /// </summary>
        public void Refresh()
        {
            // Raises notifications for all four pass-through properties so that bindings re-read
            // the bookmark after it has changed.
            FirePropertyChanged(() => Line);
            FirePropertyChanged(() => Column);
            FirePropertyChanged(() => FileDisplayName);
            FirePropertyChanged(() => Text);
        }

        /// <summary>
        ///     Removes the bookmark.
        /// </summary>
        public void Remove()
        {
            // The service is looked up on every call. When the provider has no ISidebarService,
            // nothing happens and the bookmark stays.
            var sidebarService = (ISidebarService) ServiceProvider.GetService(typeof(ISidebarService));
            if (sidebarService != null)
            {
                sidebarService.Remove(Bookmark);
            }
        }
    }
}
