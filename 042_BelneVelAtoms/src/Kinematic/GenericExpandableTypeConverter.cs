using System;
using System.Collections;
using System.ComponentModel;

namespace BelneVel.Atoms.Kinematic
{
    /// <summary>
    /// Shows an object's properties expanded in a property grid; a struct value is rebuilt from its
    /// edited property values.
    /// </summary>
    public class GenericExpandableTypeConverter : ExpandableObjectConverter
    {
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            return context?.PropertyDescriptor != null && context.PropertyDescriptor.PropertyType.IsValueType;
        }

        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
        {
            object instance = Activator.CreateInstance(context.PropertyDescriptor.PropertyType);
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(instance))
            {
                if (!property.IsReadOnly && propertyValues.Contains(property.Name))
                    property.SetValue(instance, propertyValues[property.Name]);
            }

            return instance;
        }
    }
}
