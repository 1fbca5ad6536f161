/*
 * Builds the "Raw View" node that a collection in WatchTreeItem appends after its items, exposing
 * the collection object itself rather than its elements. Expanding it lists, in order, a
 * runtime-type node when the object's type differs from the viewed type, a base node, the public
 * instance members declared on the viewed type, then grouping nodes for static and for non-public
 * instance members when that type declares any.
 */
using System.Collections.Generic;
using System.Reflection;

namespace BelneVel.RuntimeTools.WatchEditor
{
    public class RawViewTreeItem : ATreeItem
    {
        private readonly object o;
        private readonly System.Type currentType;

        public RawViewTreeItem(object o, System.Type currentType)
        {
            this.o = o;
            this.currentType = currentType;
        }

        public override NodeType NodeType
        {
            get { return NodeType.Field; }
        }
        public override string Name
        {
            get { return "Raw View"; }
        }
        public override string Value
        {
            get { return string.Empty; }
        }
        public override string Type
        {
            get { return string.Empty; }
        }

        public override System.Collections.IEnumerable GetChildren(object parent)
        {
            List<ATreeItem> children = new List<ATreeItem>();

            // A null object has no runtime type, so the bracketed runtime-type node is added only
            // for a non-null object whose type differs from currentType.
            if (o != null && o.GetType() != currentType)
            {
                children.Add(new ParentTreeItem(o));
            }

            // Base types object and string are skipped, so the base chain stops before them.
            if (currentType.BaseType != null && currentType.BaseType != typeof(object) && currentType.BaseType != typeof(string))
            {
                children.Add(new BaseTreeItem(o, currentType));
            }

            children.AddRange(ATreeItem.GetPropertiesAndFields(o, currentType, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            if (HasPropertiesOrFields(currentType, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                children.Add(new StaticMembersTreeItem(o, currentType, BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly));
            }

            if (HasPropertiesOrFields(currentType, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                children.Add(new NonPublicMembersTreeItem(o, currentType, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));
            }

            return children;
        }

        public override bool HasChildren(object parent)
        {
            return true;
        }
    }
}
