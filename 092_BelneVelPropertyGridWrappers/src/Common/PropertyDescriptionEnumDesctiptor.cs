/*
 * Stores an enum value in a domain object's property tree as its name text, tags the entry with a
 * "Type" metadata value holding realType, and parses the text back on read. Writes run inside an
 * object-store transaction.
 */
using System;
using System.IO;
using BelneVel.Atoms;
using BelneVel.AtomsServices;
using BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper;

namespace BelneVel.PropertyGridWrappers.Common
{
    internal class PropertyDescriptionEnumDesctiptor<T> : PropertyDescriptorTyped<T>
    {
        public PropertyDescriptionEnumDesctiptor(
            INamedDomainObject originalObject,
            string path,
            T defaultValue,
            string realType) :
            base(() => Getter(originalObject, path, defaultValue),
                 v => Setter(originalObject, path, v, realType),
                 typeof(T),
                 Path.GetFileName(path),
                 null,
                 null,
                 typeof(T))
        {
        }

        private static void Setter(INamedDomainObject originalObject, string path, T value, string realType)
        {
            using (var transaction = new OsTrans(originalObject))
            {
                originalObject.PropertiesRoot.SetValue(path, value.ToString()).SetMetaDataValue("Type", realType);
                transaction.EndUpdate();
            }
        }

        private static T Getter(INamedDomainObject originalObject, string path, T defaultValue)
        {
            if (!originalObject.PropertiesRoot.ContainsProperty(path))
            {
                return defaultValue;
            }

            var value = originalObject.PropertiesRoot.GetValue<string>(path);
            // Enum.Parse is case-sensitive here and throws on text that names no member of T,
            // though numeric text such as "2" also parses; a missing path returns the default
            // instead.
            return (T)Enum.Parse(typeof(T), value);
        }
    }
}
