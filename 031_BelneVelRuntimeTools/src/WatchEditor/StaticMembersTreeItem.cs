/*
 * Groups a type's static members under a "Static members" node with the class node type. Members
 * matching the first flag set become direct children; the second set, when it is not Default and
 * some declared member matches it, is nested in a NonPublicMembersTreeItem beneath them.
 */
using System.Collections.Generic;
using System.Reflection;

namespace BelneVel.RuntimeTools.WatchEditor
{
    public class StaticMembersTreeItem : ATreeItem
    {
        private readonly object o;
        private readonly System.Type currentType;
        private readonly BindingFlags bindingFlags1;
        private readonly BindingFlags bindingFlags2;

        /// <summary>
        /// With only one flag set, the second becomes Default, so no nested non-public node is ever
        /// made.
        /// </summary>
        public StaticMembersTreeItem(object o, System.Type currentType, BindingFlags bindingFlags1)
            : this(o, currentType, bindingFlags1, BindingFlags.Default)
        {
        }

        public StaticMembersTreeItem(object o, System.Type currentType, BindingFlags bindingFlags1, BindingFlags bindingFlags2)
        {
            this.o = o;
            this.currentType = currentType;
            this.bindingFlags1 = bindingFlags1;
            this.bindingFlags2 = bindingFlags2;
        }

        public override NodeType NodeType
        {
            get { return NodeType.Class; }
        }

        public override string Name
        {
            get { return "Static members"; }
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

            children.AddRange(ATreeItem.GetPropertiesAndFields(o, currentType, bindingFlags1));

            // RawViewTreeItem passes public and non-public static flags separately, so private
            // statics go into their own subnode; WatchTreeItem passes one combined set and gets a
            // flat list.
            if (bindingFlags2 != BindingFlags.Default && HasPropertiesOrFields(currentType, bindingFlags2))
            {
                children.Add(new NonPublicMembersTreeItem(o, currentType, bindingFlags2));
            }

            return children;
        }

        public override bool HasChildren(object parent)
        {
            return true;
        }
    }
}
