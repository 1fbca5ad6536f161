/*
 * Property descriptors that back grid rows with delegates instead of real CLR properties.
 * PropertyDescriptorTyped<T> is the base: it stores a getter and an optional setter and ignores
 * the grid's component argument. The two Desctiptor classes build those delegates over a path in a
 * domain object's PropertiesRoot, write inside an OsTrans, and show only the last path segment as
 * the name. PropertyDescriptorReadOnlyTyped<T> instead calls a getter with an owner and a tag, so
 * one method can serve many rows, as SemaphoreWrapper does with list positions.
 */
using System;
using System.ComponentModel;
using System.IO;
using BelneVel.Atoms;
using BelneVel.AtomsServices;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    internal class PropertyDescriptionDesctiptor<T> : PropertyDescriptorTyped<T>
    {
        /// <summary>
        /// The display name is the last path segment, e.g. "Group/Speed" shows as Speed; the
        /// component type is typeof(T).
        /// </summary>
        public PropertyDescriptionDesctiptor(INamedDomainObject originalObject, T defaultValue, string path, string category, string description) : base(
                () => Getter(originalObject, path, defaultValue),
                v => Setter(originalObject, path, v),
                typeof(T),
                Path.GetFileName(path),
                category,
                description,
                typeof(T))
        { }
        /// <summary>
        /// Same as above but without category or description; here path comes before defaultValue.
        /// </summary>
        public PropertyDescriptionDesctiptor(INamedDomainObject originalObject, string path, T defaultValue) : base(
                () => Getter(originalObject, path, defaultValue),
                v => Setter(originalObject, path, v),
                typeof(T),
                Path.GetFileName(path),
                null,
                null,
                typeof(T))
        { }

        private static void Setter(INamedDomainObject originalObject, string path, T value)
        {
            using (var trans = new OsTrans(originalObject))
            {
                originalObject.PropertiesRoot.SetValue(path, value);
                // The write happens inside an OsTrans opened on the object and is ended with
                // EndUpdate before the transaction is disposed.
                trans.EndUpdate();
            }
        }

        private static T Getter(INamedDomainObject originalObject, string path, T defaultValue)
        {
            // A missing path gives defaultValue. Otherwise the stored value is converted with
            // Convert.ChangeType, e.g. a stored "3" becomes 3 for an int descriptor, and a null
            // conversion result also falls back to defaultValue.
            if (!originalObject.PropertiesRoot.ContainsProperty(path)) return defaultValue;

            var returnValue = Convert.ChangeType(originalObject.PropertiesRoot.GetProperty(path).Value, typeof(T));
            return returnValue == null ? defaultValue : (T) returnValue;
        }
    }

    internal class PropertyDescriptionEnumDesctiptor<T> : PropertyDescriptorTyped<T>
    {
        public PropertyDescriptionEnumDesctiptor(INamedDomainObject originalObject, string path, T defaultValue, string realType) : base(
                () => Getter(originalObject, path, defaultValue),
                v => Setter(originalObject, path, v, realType),
                typeof(T),
                Path.GetFileName(path),
                null,
                null,
                typeof(T))
        { }

        private static void Setter(INamedDomainObject originalObject, string path, T value, string realType)
        {
            using (var trans = new OsTrans(originalObject))
            {
                // The enum is stored as its name string, e.g. Red as "Red", and the property's
                // Type metadata is set to realType.
                originalObject.PropertiesRoot.SetValue(path, value.ToString()).SetMetaDataValue("Type",realType);
                trans.EndUpdate();
            }
        }

        private static T Getter(INamedDomainObject originalObject, string path, T defaultValue)
        {
            if (!originalObject.PropertiesRoot.ContainsProperty(path)) return defaultValue;

            // Enum.Parse turns the stored name back into T; it is case-sensitive, and a name that
            // T lacks throws ArgumentException.
            return (T)Enum.Parse(typeof(T), originalObject.PropertiesRoot.GetValue<string>(path));
        }
    }

    internal class PropertyDescriptorReadOnlyTyped<T> : PropertyDescriptor
    {
        private readonly object owner;
        private readonly object tag;
        private readonly Func<object, object, T> getter;
        private readonly string category;
        private readonly string description;

        public PropertyDescriptorReadOnlyTyped(object owner, object tag, Func<object, object, T> getter, string displayName,
            string category, string description) : base(displayName, new Attribute[] { new ReadOnlyAttribute(true) })
        {
            this.owner = owner;
            this.tag = tag;
            this.getter = getter;
            this.category = category;
            this.description = description;
        }

        /// <summary>
        /// Without an owner the component type falls back to T.
        /// </summary>
        public override Type ComponentType => owner != null ? owner.GetType() : typeof(T);

        public override bool IsReadOnly => true;

        public override Type PropertyType => typeof(T);

        public override string Category => category;

        public override string Description => description;

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override object GetValue(object component)
        {
            // owner and tag are the values given at construction; the component passed by the grid
            // is not used.
            return getter(owner, tag);
        }

        public override void ResetValue(object component)
        {
        }

        public override void SetValue(object component, object value)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }

    public class PropertyDescriptorTyped<T> : PropertyDescriptor
    {
        protected readonly Type componentType;
        protected Func<T> getter;
        protected Action<T> setter;
        private readonly string category;
        private readonly string description;
        private readonly Type t;

        public PropertyDescriptorTyped(Func<T> getter, Action<T> setter, Type t, string displayName, string category,
            string description, Type componentType) : base(displayName, (Attribute[])null)
        {
            this.getter = getter;
            this.setter = setter;
            this.t = t;
            this.componentType = componentType;
            this.category = category;
            this.description = description;
        }

        public override string Category => category;

        public override Type ComponentType => componentType;

        public override string Description => description;

        /// <summary>
        /// A null setter makes the row read-only in the grid.
        /// </summary>
        public override bool IsReadOnly => setter == null;

        public override Type PropertyType => t;

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override object GetValue(object component)
        {
            return getter();
        }

        public override void ResetValue(object component)
        {
        }

        public override void SetValue(object component, object value)
        {
            // The cast unboxes to T exactly, so a boxed int for a double descriptor throws
            // InvalidCastException.
            setter((T)value);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }
}
