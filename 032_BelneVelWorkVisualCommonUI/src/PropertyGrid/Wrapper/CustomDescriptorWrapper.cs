/*
 * Base for property-grid wrappers that combine attribute-declared properties with descriptors
 * added at run time. GetProperties first collects the properties that TypeDescriptor reflects from
 * the concrete wrapper class, then calls the abstract FillProperties to append more.
 * GetPropertyOwner returns the wrapper itself as the owner of each descriptor.
 */
namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    using System.ComponentModel;

    public abstract class CustomDescriptorWrapper<T> : Wrapper<T>, ICustomTypeDescriptor
    {
        public abstract void FillProperties(PropertyDescriptorCollection pdc);

        protected CustomDescriptorWrapper( T originalObject ): base(originalObject)
        {
        }
        
        #region ICustomTypeDescriptor Members

        public AttributeCollection GetAttributes()
        {
            // Passing true for noCustomTypeDesc makes TypeDescriptor use the class's reflected
            // metadata instead of calling back into this ICustomTypeDescriptor, which would
            // recurse without end; every member below does the same.
            return TypeDescriptor.GetAttributes( this, true );
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName( this, true );
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName( this, true );
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter( this, true );
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent( this, true );
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty( this, true );
        }

        public object GetEditor( System.Type editorBaseType )
        {
            return TypeDescriptor.GetEditor( this, editorBaseType, true );
        }

        public EventDescriptorCollection GetEvents( System.Attribute[] attributes )
        {
            return TypeDescriptor.GetEvents( this, attributes, true );
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents( this, true );
        }

        public PropertyDescriptorCollection GetProperties( System.Attribute[] attributes )
        {
            // The attribute filter is ignored, so all reflected and filled properties are
            // returned.
            return GetProperties();
        }

        public PropertyDescriptorCollection GetProperties()
        {
            // The reflected descriptors are copied into a new collection, so FillProperties
            // appends to this call's own list rather than to the one TypeDescriptor returned.
            var pdc = new PropertyDescriptorCollection(null);

            PropertyDescriptorCollection pdl = TypeDescriptor.GetProperties(this, true);
            foreach (object o in pdl)
            {
                PropertyDescriptor pd = o as PropertyDescriptor;
                pdc.Add(pd);
            }

            FillProperties(pdc);

            return pdc;
        }

        public object GetPropertyOwner( PropertyDescriptor pd )
        {
            return this;
        }

        #endregion
    }
}
