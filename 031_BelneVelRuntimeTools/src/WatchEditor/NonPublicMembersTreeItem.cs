/*
 * Groups one type's members, picked by binding flags given at construction, under a fixed
 * "Non-Public members" node that has no value or type text. Its children are built only when the
 * tree asks for them, from the object and type stored at construction.
 */
using System.Collections.Generic;
using System.Reflection;

namespace BelneVel.RuntimeTools.WatchEditor
{
    public class NonPublicMembersTreeItem : ATreeItem
    {
        private readonly object o;
        private readonly System.Type currentType;
        private readonly BindingFlags bindingFlags;

        public NonPublicMembersTreeItem(object o, System.Type currentType, BindingFlags bindingFlags)
        {
            this.o = o;
            this.currentType = currentType;
            this.bindingFlags = bindingFlags;
        }

        public override NodeType NodeType
        {
            get { return NodeType.Field; }
        }

        public override string Name
        {
            get { return "Non-Public members"; }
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

            children.AddRange(ATreeItem.GetPropertiesAndFields(o, currentType, bindingFlags));

            return children;
        }

        /// <summary>
        /// Always reports children, so the node can be expanded even when the member lookup later
        /// returns an empty list.
        /// </summary>
        public override bool HasChildren(object parent)
        {
            return true;
        }
    }
}
