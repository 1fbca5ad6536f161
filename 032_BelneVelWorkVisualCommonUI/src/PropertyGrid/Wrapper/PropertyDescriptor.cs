/*
 * Builds grid property descriptors and the wrapper base that uses them. PropertyDescriptor<T>
 * passes getter and setter delegates to PropertyDescriptorTyped<T> and can replace the type
 * converter. PropertyDescriptorEntry<T> and PropertyDescriptorSubEntry<T> derive from it and
 * supply those delegates by reflection: the first reads a named property of an object, and the
 * second reads a named property of that property's value.
 * NamedDomainObjectTypeDescriptorWrapper<T> answers ICustomTypeDescriptor queries with the
 * wrapper's reflected properties plus any rows a subclass adds in FillProperties.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using BelneVel.Atoms;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    internal class PropertyDescriptorSubEntry<T> : PropertyDescriptor<T>
    {
        readonly object obj;
        readonly string propertyId;
        readonly string subPropertyId;

        public PropertyDescriptorSubEntry(
            object obj,
            string propertyId,
            string subPropertyId,
            T defaultValue,
            string displayName,
            string category,
            string description)
            : base(null, null, displayName, category, description, obj.GetType())
        {
            this.obj = obj;
            this.propertyId = propertyId;
            this.subPropertyId = subPropertyId;
            // The base receives null delegates because instance methods can't be used in a
            // constructor initializer, so they are bound here once the object exists.
            getter = Getter;
            setter = Setter;
        }

        public virtual void Setter(T value)
        {
            // The setter reads, modifies and writes back: it sets the sub-property on the value
            // taken from obj and then stores that value again. This keeps the change when the
            // property holds a struct, which reflection returns as a boxed copy.
            var propertyDescriptor = componentType.GetProperty(propertyId);

            var parent = propertyDescriptor.GetValue(obj, null);

            parent.GetType().GetProperty(subPropertyId).SetValue(parent, value, null);
            propertyDescriptor.SetValue(obj, parent, null);
        }

        public virtual T Getter()
        {
            var parent = componentType.GetProperty(propertyId).GetValue(obj, null);
            // The cast to T throws if the sub-property's value is not a T.
            return (T)parent.GetType().GetProperty(subPropertyId).GetValue(parent, null);
        }
    }

    public class PropertyDescriptorEntry<T> : PropertyDescriptor<T>
    {
        readonly object obj;
        readonly string propertyId;

        public PropertyDescriptorEntry(
            object obj,
            string propertyId,
            T defaultValue,
            string displayName,
            string category,
            string description)
            : this(obj, propertyId, defaultValue, displayName, category, description, false)
        {
        }

        public PropertyDescriptorEntry(
            object obj,
            string propertyId,
            T defaultValue,
            string displayName,
            string category,
            string description,
            bool readOnly)
            : base(null, null, displayName, category, description, obj.GetType())
        {
            this.obj = obj;
            this.propertyId = propertyId;
            getter = Getter;
            // When readOnly is true the setter stays unassigned; the six-argument constructor
            // always passes false.
            if (!readOnly)
            {
                setter = Setter;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062")]
        public T Getter()
        {
            // Looks propertyId up on componentType on each call and casts the result to T.
            return (T)componentType.GetProperty(propertyId).GetValue(obj, null);
        }

        [SuppressMessage("Microsoft.Design", "CA1062")]
        public void Setter(T value)
        {
            componentType.GetProperty(propertyId).SetValue(obj, value, null);
        }
    }

    public abstract class NamedDomainObjectTypeDescriptorWrapper<T> : NamedDomainObjectWrapper<T>,
                                                                      ICustomTypeDescriptor
        where T : INamedDomainObject
    {
        protected NamedDomainObjectTypeDescriptorWrapper(T originalObject)
            : base(originalObject)
        {
        }

        public AttributeCollection GetAttributes()
        {
            // The true passed to each TypeDescriptor call skips the custom type descriptor, so
            // these lookups use plain reflection on the wrapper instead of calling back into this
            // class and recursing.
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // The attribute filter is ignored, and the same full list is returned as for the
            // parameterless overload.
            return GetProperties();
        }

        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        public PropertyDescriptorCollection GetProperties()
        {
            var ret = new PropertyDescriptorCollection(null);
            // The wrapper's reflected public properties come first, and then FillProperties
            // appends the subclass's rows to the same collection.
            foreach (
                var property in
                    TypeDescriptor.GetProperties(this, true))
            {
                ret.Add(property as PropertyDescriptor);
            }
            FillProperties(ret);
            return ret;
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Returning the wrapper makes it the component handed to the reflected descriptors'
            // GetValue and SetValue.
            return this;
        }

        /// <summary>
        /// Called on every GetProperties query with a collection that already holds the reflected
        /// rows; implementations add their rows to it.
        /// </summary>
        public abstract void FillProperties(PropertyDescriptorCollection pdc);
    }

    public class PropertyDescriptor<T> : PropertyDescriptorTyped<T>
    {
        readonly TypeConverter converter;

        public PropertyDescriptor(
            Func<T> getter,
            Action<T> setter,
            string displayName,
            string category,
            string description,
            Type componentType)
            : base(getter, setter, typeof (T), displayName, category, description, componentType)
        {
            converter = null;
        }

        public PropertyDescriptor(
            Func<T> getter,
            Action<T> setter,
            string displayName,
            string category,
            string description,
            Type componentType,
            TypeConverter converter)
            : base(getter, setter, typeof (T), displayName, category, description, componentType)
        {
            this.converter = converter;
        }

        public override TypeConverter Converter
        {
            // A converter given to the constructor takes priority; otherwise the base descriptor's
            // converter is used.
            get { return converter ?? base.Converter; }
        }
    }
}
