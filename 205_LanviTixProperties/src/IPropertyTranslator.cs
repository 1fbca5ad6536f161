/*
 * Gives a translation for a property, given the object that owns it.
 */
namespace LanviTix.Properties
{
    public interface IPropertyTranslator
    {
        PropertyTranslation GetPropertyTranslation(IPropertyDescriptor property, object propertyOwner);
    }
}
