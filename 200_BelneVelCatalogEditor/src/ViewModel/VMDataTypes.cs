using System;
using System.Collections.Generic;

namespace BelneVel.CatalogEditor.ViewModel
{
    /// <summary>
    /// The names of the parameter types a parameter can have (string, integer, real, boolean),
    /// in the order a type selection lists them.
    /// </summary>
    public class VMDataTypes : List<string>
    {
        private static readonly string[] names = { "string", "integer", "real", "boolean" };
        private static readonly Type[] types = { typeof(string), typeof(int), typeof(double), typeof(bool) };

        /// <param name="withBoolean">Whether boolean is offered.</param>
        public VMDataTypes(bool withBoolean)
        {
            AddRange(names);
            if (!withBoolean)
            {
                Remove("boolean");
            }
        }

        /// <summary>
        /// The position of the type name in the list, -1 for an unknown name.
        /// </summary>
        public static int IndexOfString(string name)
        {
            return Array.IndexOf(names, name);
        }

        public static string GetName(Type type)
        {
            var index = Array.IndexOf(types, type);
            return index < 0 ? null : names[index];
        }

        public static Type GetType(string name)
        {
            var index = IndexOfString(name);
            if (index < 0)
            {
                throw new ArgumentException("Unknown parameter type " + name, "name");
            }
            return types[index];
        }
    }
}
