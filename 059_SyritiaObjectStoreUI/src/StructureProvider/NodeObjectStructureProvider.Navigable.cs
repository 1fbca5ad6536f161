using Syritia.ObjectStore.DomainObjects;

namespace Syritia.ObjectStoreUI.StructureProvider
{
    /// <summary>
    /// Navigation upwards for the tree view (SyritiaTreeView.NavigateTo): an object's parent is the parent its node
    /// names, or for an object without a node yet its domain object parent; a node's children are its objects.
    /// </summary>
    public abstract partial class NodeObjectStructureProvider : INavigableStructureProvider
    {
        public bool TryGetParent(object child, out object parent)
        {
            NodeObject node;
            parent = this.TryGetNodeObject(child, out node) ? node.Parent : (child as IDomainObject)?.Parent;
            return parent != null;
        }

        public bool ContainsChild(object parentNode, object child)
        {
            NodeObject node = parentNode as NodeObject;
            return node != null && node.Children.Contains(child);
        }

        public object GetChildNode(object child)
        {
            return this.GetNodeObject(child);
        }
    }
}
