/*
 * Builds a node named "base" that shows the same object viewed as its declared type's base type.
 */
using System;

namespace BelneVel.RuntimeTools.WatchEditor
{
    public class BaseTreeItem : WatchTreeItem
    {
        public BaseTreeItem(object o, Type currentType)
            : base(NodeType.Field, "base", o, o != null ? o.GetType() : currentType, currentType.BaseType)
        {
        }
    }
}
