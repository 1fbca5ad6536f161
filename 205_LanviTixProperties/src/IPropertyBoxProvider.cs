/*
 * Supplies an IPropertyBox of properties on request.
 */
namespace LanviTix.Properties
{
    public interface IPropertyBoxProvider
    {
        IPropertyBox GetProperties();
    }
}
