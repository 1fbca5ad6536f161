/*
 * A sidebar element carrying editable text, with a separate step that commits that text.
 */
using BelneVel.Editors.Common.Sidebars.IconBar;

namespace BelneVel.Editors.Common.Bookmarks
{
    public interface IBookmark : ISidebarElement
    {
        string Text { get; set; }

        void CommitText();
    }
}
