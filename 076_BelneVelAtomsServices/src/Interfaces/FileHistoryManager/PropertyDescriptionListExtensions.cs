using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;

namespace BelneVel.AtomsServices.Interfaces.FileHistoryManager
{
	/// <summary>
	/// Writes properties through the property list of a node.
	/// </summary>
	internal static class PropertyDescriptionListExtensions
	{
		/// <summary>
		/// Creates the property in the node owning the list, or overwrites its value.
		/// </summary>
		public static IPropertyDescription CreateProperty(this IDomainObjectList<IPropertyDescription> properties, string propertyName, object value)
		{
			return PropertiesNodeExtensions.CreateProperty((IPropertiesNode)properties.Context, propertyName, value);
		}
	}
}
