/*
 * Gives a property box for a selected object it can handle; unlike IPropertyResolver it has no
 * priority.
 */
namespace LanviTix.Properties.Screens.Configuration
{
    public interface IConfigurationPropertyResolver
    {
        bool CanHandle(object selectedObject);
        IPropertyBox GetProperties(object selectedObject);
    }
}
