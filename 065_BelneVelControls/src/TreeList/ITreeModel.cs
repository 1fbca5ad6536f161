/*
 * Tree model that returns the children of a parent and reports whether it has any.
 */
using System.Collections;

namespace BelneVel.Controls.TreeList
{
    public interface ITreeModel
    {
        IEnumerable GetChildren(object parent);

        bool HasChildren(object parent);
    }
}
