/*
 * Maps a path in a domain object's property tree to a typed grid row, reading with a fallback
 * default and writing inside an object-store transaction; the display name is the last path
 * segment.
 */
using System;
using System.IO;
using BelneVel.Atoms;
using BelneVel.AtomsServices;
using BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper;

namespace BelneVel.PropertyGridWrappers.Common
{
    internal class PropertyDescriptionDesctiptor<T> : PropertyDescriptorTyped<T>
    {
        public PropertyDescriptionDesctiptor(INamedDomainObject originalObject
                                           , T defaultValue
                                           , string path
                                           , string category
                                           , string description)
            : base(() => Getter(originalObject, path, defaultValue)
                 , v => Setter(originalObject, path, v)
                 , typeof(T)
                 , Path.GetFileName(path)
                 , category
                 , description
                 , typeof(T))
        {
        }

        /// <summary>
        /// Same binding without category or description; the path and default come in the opposite
        /// order to the other constructor.
        /// </summary>
        public PropertyDescriptionDesctiptor(INamedDomainObject originalObject
                                           , string path
                                           , T defaultValue)
            : base(() => Getter(originalObject, path, defaultValue)
                 , v => Setter(originalObject, path, v)
                 , typeof(T)
                 , Path.GetFileName(path)
                 , null
                 , null
                 , typeof(T))
        {
        }

        private static void Setter(INamedDomainObject originalObject, string path, T value)
        {
            // EndUpdate is reached only when SetValue returns normally; if it throws, the
            // transaction is disposed without it.
            using (var transaction = new OsTrans(originalObject))
            {
                originalObject.PropertiesRoot.SetValue(path, value);
                transaction.EndUpdate();
            }
        }

        private static T Getter(INamedDomainObject originalObject, string path, T defaultValue)
        {
            if (!originalObject.PropertiesRoot.ContainsProperty(path))
            {
                return defaultValue;
            }

            // A stored value of another convertible type is converted to T, so an int 5 read as
            // double gives 5.0; a null result from the conversion falls back to the default.
            var obj = Convert.ChangeType(originalObject.PropertiesRoot.GetProperty(path).Value, typeof(T));
            return obj == null ? defaultValue : (T)obj;
        }
    }
}
