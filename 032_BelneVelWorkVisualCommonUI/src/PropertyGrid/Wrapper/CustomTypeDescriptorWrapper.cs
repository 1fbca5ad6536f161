/*
 * Lets a wrapper supply its own property list to a property grid through ICustomTypeDescriptor.
 * Most descriptor queries forward to TypeDescriptor with noCustomTypeDesc set to true, which reads
 * the wrapper's reflected metadata without calling back into this interface. GetProperties merges
 * the reflected properties with extra descriptors that a subclass adds in FillProperties.
 * GetPropertyOwner returns the wrapper, so the grid reads and writes through it.
 */
namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    using System;
    using System.ComponentModel;

    public abstract class CustomTypeDescriptorWrapper<T> : Wrapper<T>, ICustomTypeDescriptor
    {
        /// <summary>
        /// Subclasses append their synthetic descriptors here. It runs on every GetProperties call,
        /// after the reflected properties are already in the collection.
        /// </summary>
        public abstract void FillProperties(PropertyDescriptorCollection pdc);

        protected CustomTypeDescriptorWrapper(T originalObject) : base(originalObject)
        {
        }

        public AttributeCollection GetAttributes()
        {
            // Passing true skips this class's own ICustomTypeDescriptor implementation; without it
            // these calls would recurse back into these methods.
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
            // The attribute filter is ignored, so every property is returned whatever attributes
            // the grid asks for.
            return this.GetProperties();
        }

        public PropertyDescriptorCollection GetProperties()
        {
            // A fresh collection is built on each call, so FillProperties adds to it without
            // touching the collection TypeDescriptor returned.
            PropertyDescriptorCollection collection = new PropertyDescriptorCollection(null);
            foreach (var pd in TypeDescriptor.GetProperties(this, true))
            {
                collection.Add(pd as PropertyDescriptor);
            }
            FillProperties(collection);
            return collection;
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Every descriptor, including the synthetic ones, gets this wrapper as its owner.
            return this;
        }
    }
}
