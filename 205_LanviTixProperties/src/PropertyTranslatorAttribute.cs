/*
 * Class-only attribute that records one Type, given in its constructor, for readers of the
 * attribute to retrieve; ToString prints it.
 */
using System;

namespace LanviTix.Properties
{
    [AttributeUsage(AttributeTargets.Class)]
    public class PropertyTranslatorAttribute : Attribute
    {
        public PropertyTranslatorAttribute(Type type)
        {
            Type = type;
        }

        public Type Type { get; }

        /// <exclude />
        public override string ToString()
        {
            return $"Type: {Type}";
        }
    }
}
