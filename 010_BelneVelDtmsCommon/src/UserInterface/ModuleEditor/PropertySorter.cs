/*
 * Type converter that lists an object's properties sorted by their PropertyOrderAttribute key
 * instead of the default order. It also makes the object expandable in a property grid.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace BelneVel.Dtms.Common.UserInterface.ModuleEditor
{
    public class PropertySorter : ExpandableObjectConverter
    {
        // Methods

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection orgProps = TypeDescriptor.GetProperties(value, attributes);
            ArrayList properties = new ArrayList();
            foreach (PropertyDescriptor prop in orgProps)
            {
                PropertyOrderAttribute attribute = (PropertyOrderAttribute)prop.Attributes[typeof(PropertyOrderAttribute)];
                if (attribute != null)
                {
                    properties.Add(new PropertyOrderPair(prop.Name, attribute.Order));
                }
                else
                {
                    // Unmarked properties get key 0, so they sort alongside marked properties
                    // whose order is 0.
                    properties.Add(new PropertyOrderPair(prop.Name, 0));
                }
            }
            // ArrayList.Sort needs PropertyOrderPair to be comparable; the name order produced
            // here drives the final sort.
            properties.Sort();
            ArrayList propertyNames = new ArrayList();
            foreach (PropertyOrderPair pair in properties)
            {
                propertyNames.Add(pair.Name);
            }
            // PropertyDescriptorCollection.Sort with a name array puts those names first, in the
            // given order, and returns a new collection.
            return orgProps.Sort((string[])propertyNames.ToArray(typeof(string)));
        }
    }
}
