using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BelneVel.RuntimeTools.WatchEditor
{
    /// <summary>
    /// A node of the watch tree: name, value and type columns and its children. The static helpers
    /// read an object's fields and properties into child nodes.
    /// </summary>
    public abstract class ATreeItem
    {
        private static readonly Dictionary<Type, string> Aliases = new Dictionary<Type, string>
        {
            { typeof(bool), "bool" }, { typeof(byte), "byte" }, { typeof(sbyte), "sbyte" }, { typeof(char), "char" },
            { typeof(short), "short" }, { typeof(ushort), "ushort" }, { typeof(int), "int" }, { typeof(uint), "uint" },
            { typeof(long), "long" }, { typeof(ulong), "ulong" }, { typeof(float), "float" }, { typeof(double), "double" },
            { typeof(decimal), "decimal" }, { typeof(string), "string" }, { typeof(object), "object" }, { typeof(void), "void" },
        };

        public abstract string Name { get; }

        public abstract NodeType NodeType { get; }

        public abstract string Value { get; }

        public abstract string Type { get; }

        public abstract System.Collections.IEnumerable GetChildren(object parent);

        public abstract bool HasChildren(object parent);

        /// <summary>
        /// One child node per field and per property without index parameters of <paramref name="type"/>
        /// matching <paramref name="bindingFlags"/>, sorted by name. Instance members of a null object are
        /// not read; a property getter that throws gives the exception as the value.
        /// </summary>
        public static IEnumerable<ATreeItem> GetPropertiesAndFields(object o, Type type, BindingFlags bindingFlags)
        {
            var items = new List<ATreeItem>();
            if (type == null || (o == null && (bindingFlags & BindingFlags.Static) == 0))
            {
                return items;
            }

            foreach (var field in type.GetFields(bindingFlags).Where(f => !f.Name.Contains("k__BackingField")))
            {
                object value;
                try
                {
                    value = field.GetValue(field.IsStatic ? null : o);
                }
                catch (Exception e)
                {
                    value = e;
                }

                items.Add(CreateItem(NodeType.Field, field.Name, value, field.FieldType));
            }

            foreach (var property in type.GetProperties(bindingFlags).Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
            {
                object value;
                try
                {
                    var getter = property.GetGetMethod(true);
                    value = getter.Invoke(getter.IsStatic ? null : o, null);
                }
                catch (TargetInvocationException e)
                {
                    value = e.InnerException ?? e;
                }
                catch (Exception e)
                {
                    value = e;
                }

                items.Add(CreateItem(NodeType.Property, property.Name, value, property.PropertyType));
            }

            return items.OrderBy(i => i.Name, StringComparer.Ordinal).ToList();
        }

        /// <summary>
        /// True when <paramref name="type"/> has a field or a readable property without index parameters
        /// matching <paramref name="bindingFlags"/>.
        /// </summary>
        public static bool HasPropertiesOrFields(Type type, BindingFlags bindingFlags)
        {
            return type != null
                   && (type.GetFields(bindingFlags).Any(f => !f.Name.Contains("k__BackingField"))
                       || type.GetProperties(bindingFlags).Any(p => p.CanRead && p.GetIndexParameters().Length == 0));
        }

        /// <summary>
        /// The C# spelling of a type: keyword aliases, generic arguments in angle brackets, array ranks,
        /// nested types with their declaring type; "null" for no type.
        /// </summary>
        public static string GetTypeString(Type type)
        {
            if (type == null)
            {
                return "null";
            }

            string alias;
            if (Aliases.TryGetValue(type, out alias))
            {
                return alias;
            }

            if (type.IsArray)
            {
                return GetTypeString(type.GetElementType()) + "[" + new string(',', type.GetArrayRank() - 1) + "]";
            }

            var nullable = Nullable.GetUnderlyingType(type);
            if (nullable != null)
            {
                return GetTypeString(nullable) + "?";
            }

            var name = type.Name;
            var tick = name.IndexOf('`');
            if (tick >= 0)
            {
                name = name.Substring(0, tick);
            }

            if (type.IsGenericType)
            {
                var arguments = type.GetGenericArguments();
                var own = type.IsNested && type.DeclaringType.IsGenericType
                              ? arguments.Skip(type.DeclaringType.GetGenericArguments().Length).ToArray()
                              : arguments;
                if (own.Length > 0)
                {
                    name += "<" + string.Join(", ", own.Select(GetTypeString)) + ">";
                }
            }

            return type.IsNested && !type.IsGenericParameter ? GetTypeString(type.DeclaringType) + "." + name : name;
        }

        private static ATreeItem CreateItem(NodeType nodeType, string name, object value, Type declaredType)
        {
            var runtimeType = value != null ? value.GetType() : declaredType;
            return runtimeType != declaredType
                       ? new WatchTreeItem(nodeType, name, value, declaredType, runtimeType)
                       : new WatchTreeItem(nodeType, name, value, runtimeType);
        }
    }
}
