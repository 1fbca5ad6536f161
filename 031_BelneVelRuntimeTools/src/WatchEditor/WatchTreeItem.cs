/*
 * Represents one watched value in the tree: a name, the object, the type it is viewed as, and
 * optionally the declared type it came from. Value and Type build the display text by testing the
 * object and its type in a fixed order, and GetChildren expands the node on demand: arrays into
 * index-named elements, other enumerables into numbered items plus a Raw View node, and anything
 * else into a base node, its declared instance members and a static-members group.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace BelneVel.RuntimeTools.WatchEditor
{
    public class WatchTreeItem : ATreeItem
    {
        private readonly NodeType nodeType;
        private readonly string name;
        private readonly object o = null;
        private readonly System.Type currentType = null;
        /// <summary>
        /// Declared type from the containing context, such as an array's element type; null when
        /// the four-argument constructor is used, so Type then shows only currentType.
        /// </summary>
        private readonly System.Type parrentType = null;

        public WatchTreeItem(NodeType nodeType, string name, object o, System.Type parrentType, System.Type currentType)
        {
            this.nodeType = nodeType;
            this.name = name;
            this.o = o;
            this.parrentType = parrentType;
            this.currentType = currentType;
        }

        public WatchTreeItem(NodeType nodeType, string name, object o, System.Type currentType)
            : this(nodeType, name, o, null, currentType)
        {
        }

        public override string Name
        {
            get { return name; }
        }

        public override NodeType NodeType
        {
            get { return nodeType; }
        }

        public override string Value
        {
            get
            {
                // Checked first so later branches can use o; the order also means an Exception is
                // shown by its message even when viewed as object.
                if (o == null)
                {
                    return "null";
                }

                if (o is System.Exception)
                {
                    return string.Format(CultureInfo.InvariantCulture, "{{\"{0}\"}}", ((System.Exception)o).Message);
                }
                else if (currentType == typeof(string))
                {
                    return string.Format(CultureInfo.InvariantCulture, "\"{0}\"", o);
                }
                else if (currentType == typeof(object))
                {
                    return "{object}";
                }
                else if (currentType.IsPrimitive || currentType.IsEnum)
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0}", o);
                }
                else if (currentType.IsArray)
                {
                    StringBuilder sb = new StringBuilder();
                    Array array = o as Array;
                    sb.Append("{");
                    sb.Append(GetTypeString(currentType.GetElementType()));
                    sb.Append("[");
                    // Each dimension length is followed by ", " and the last separator is cut off
                    // below; for lengths 2 and 3 the text is the element type string followed by
                    // [2, 3], all in braces.
                    for (int i = 0; i < array.Rank; i++)
                    {
                        sb.Append(array.GetLength(i));
                        sb.Append(", ");
                    }
                    sb.Length -= 2;
                    sb.Append("]}");
                    return sb.ToString();
                }
                else if (currentType.GetInterfaces().Contains(typeof(System.Collections.IEnumerable)))
                {
                    // The count is taken by enumerating the whole sequence each time the value
                    // text is read.
                    return string.Format(CultureInfo.InvariantCulture, "Count = {0}", (o as System.Collections.IEnumerable).Cast<object>().Count());
                }
                else
                {
                    return string.Format(CultureInfo.InvariantCulture, "{{{0}}}", o);
                }
            }
        }

        public override string Type
        {
            get
            {
                // When declared and runtime types differ, the more general one comes first and the
                // other in braces: a field declared as Animal holding a Dog shows Animal {Dog},
                // and a base node for a Dog does too.
                if (parrentType != null && parrentType != currentType)
                {
                    if (currentType.IsSubclassOf(parrentType))
                    {
                        return string.Format(CultureInfo.InvariantCulture, "{0} {{{1}}}", GetTypeString(parrentType), GetTypeString(currentType));
                    }
                    else
                    {
                        return string.Format(CultureInfo.InvariantCulture, "{0} {{{1}}}", GetTypeString(currentType), GetTypeString(parrentType));
                    }
                }
                else
                {
                    return GetTypeString(currentType);
                }
            }
        }

        public override System.Collections.IEnumerable GetChildren(object parent)
        {
            // Leaf cases: nothing to expand for a null value, a missing type, or primitive, enum
            // and string values.
            if (o == null || currentType == null || currentType.IsPrimitive || currentType.IsEnum || currentType == typeof(string))
            {
                return new List<ATreeItem>();
            }
            else if (currentType.IsArray)
            {
                List<ATreeItem> children = new List<ATreeItem>();

                Array array = o as Array;
                System.Collections.IEnumerable enumerable = o as System.Collections.IEnumerable;

                System.Type elementType = currentType.GetElementType();
                int i = 0;
                foreach (object element in enumerable)
                {
                    // The flat position i is split into per-dimension indices, last dimension
                    // first, each inserted just after "["; for lengths 2 and 3, i = 4 gives 4 % 3
                    // = 1, then 1 % 2 = 1, so the name is [1, 1], since arrays enumerate with the
                    // last index changing fastest.
                    int rem = i;
                    StringBuilder sb = new StringBuilder();
                    sb.Append("[");
                    for (int j = array.Rank - 1; j >= 0; j--)
                    {
                        int dim = array.GetLength(j);
                        if (rem == 0)
                        {
                            sb.Insert(1, "0, ");
                        }
                        else
                        {
                            sb.Insert(1, string.Format(CultureInfo.InvariantCulture, "{0}, ", rem % dim));
                            rem /= dim;
                        }
                    }
                    sb.Length -= 2;
                    sb.Append("]");
                    // A null element keeps the declared element type, and passing the element type
                    // as the declared type lets Type show a more derived element.
                    System.Type elementRuntimeType = element != null ? element.GetType() : elementType;
                    children.Add(new WatchTreeItem(NodeType.Field, sb.ToString(), element, elementType, elementRuntimeType));
                    ++i;
                }

                return children;
            }
            else if (currentType.GetInterfaces().Contains(typeof(System.Collections.IEnumerable)))
            {
                List<ATreeItem> children = new List<ATreeItem>();
                System.Collections.IEnumerable enumerable = o as System.Collections.IEnumerable;
                int i = 0;
                foreach (object item in enumerable)
                {
                    // Items are named [0], [1] and so on in enumeration order; a null item gets no
                    // type and so expands to nothing.
                    children.Add(new WatchTreeItem(NodeType.Field, string.Format(CultureInfo.InvariantCulture, "[{0}]", i++), item, item == null ? null : item.GetType()));
                }
                // Raw View is added last so the collection object's own members stay reachable
                // after its items.
                children.Add(new RawViewTreeItem(o, currentType));
                return children;
            }
            else
            {
                List<ATreeItem> children = new List<ATreeItem>();

                // A base node is added unless the base type is object, string or primitive.
                if (currentType.BaseType != null && !currentType.BaseType.IsPrimitive && currentType.BaseType != typeof(string) && currentType.BaseType != typeof(object))
                {
                    children.Add(new BaseTreeItem(o, currentType));
                }
                // Unlike RawViewTreeItem, public and non-public instance members are listed
                // together here rather than split into a separate group.
                children.AddRange(ATreeItem.GetPropertiesAndFields(o, currentType, System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic));
                if (HasPropertiesOrFields(currentType, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    children.Add(new StaticMembersTreeItem(o, currentType, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly));
                }

                return children;
            }
        }

        public override bool HasChildren(object parent)
        {
            // Always true, even for values GetChildren treats as leaves, which then expand to an
            // empty list.
            return true;
        }
    }
}
