/*
 * Holds the property descriptors that a container item shows, as a settable list.
 */
namespace LanviTix.Properties.Editors.ItemContainer
{
    using System.Collections.Generic;

    public interface IContainerItemData
    {
        IList<IPropertyDescriptor> Values { get; set; }
    }
}
