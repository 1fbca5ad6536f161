/*
 * Hosts a WPF bookmark view inside a Windows Forms control bar. Initialize builds the view from
 * this host's Site and sets it as the hosted child.
 */
using System.Windows.Forms.Integration;

using Syritia.UIFramework;

using BelneVel.Editors.Common.Bookmarks;

namespace BelneVel.EditorsAdapter.Common.Bookmarks
{
  public class BookmarkElementHost : ElementHost, IControlBarControl
  {
    public void Initialize()
    {
      BookmarkView view = new Editors.Common.Bookmarks.BookmarkView(this.Site);
      Child = view;
    }
  }
}
