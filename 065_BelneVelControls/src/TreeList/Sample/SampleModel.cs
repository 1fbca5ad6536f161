/*
 * Supplies a fixed demo tree. Every parent, whatever it is, yields the same five new TreeNodeModel
 * items and reports having children, so each row can be expanded again and again.
 */
namespace BelneVel.Controls.TreeList.Sample
{
    using System.Collections;
    using System.Collections.Generic;

    public class SampleModel : ITreeModel
    {
        public IEnumerable GetChildren(object parent)
        {
            yield return new TreeNodeModel("Node 1");
            yield return new TreeNodeModel("Node 2");
            yield return new TreeNodeModel("Node 3");
            yield return new TreeNodeModel("Node 4");
            yield return new TreeNodeModel("Node 5");
        }

        public bool HasChildren(object parent)
        {
            return true;
        }
    }
}
