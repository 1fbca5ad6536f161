/*
 * A sidebar bookmark that shows a fixed image, can be dragged to another line, and reports its
 * edits to listeners through RaiseChanged.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BelneVel.Editors.Common.Sidebars.IconBar;

namespace BelneVel.Editors.Common.Bookmarks
{
    public class Bookmark : SidebarElement, IBookmark
    {
        static readonly BitmapImage BookmarkImage =
            new BitmapImage(new Uri("pack://application:,,,/BelneVel.TextEditor;component/Resources/Bookmark.png"));

        public override ImageSource Image => BookmarkImage;

        public override bool AllowDrag => true;

        /// <summary>
        /// Moving keeps the old column; only the line comes from the drop.
        /// </summary>
        public override void Drop(int lineNumber)
        {
            Location = new Location(lineNumber, Location.Column);
            RaiseChanged();
        }

        public string Text { get; set; }

        /// <summary>
        /// Setting Text raises nothing by itself; calling this after an edit is what notifies
        /// listeners.
        /// </summary>
        public void CommitText()
        {
            RaiseChanged();
        }
    }
}
