using BelneVel.Atoms;

namespace BelneVel.AtomsServices.PropertiesNodeHandling
{
    /// <summary>
    /// Base for property models that wrap one property description.
    /// </summary>
    public interface IPropertyModelBase
    {
        /// <summary>
        /// Gets the property.
        /// </summary>
        /// <value><see cref="IPropertyDescription"/></value>
        IPropertyDescription Property { get; }
    }
}
