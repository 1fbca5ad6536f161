/*
 * Yields property descriptors as an enumerable.
 */
using System.Collections.Generic;

namespace LanviTix.Properties
{
    public interface IPropertyProvider
    {
        IEnumerable<IPropertyDescriptor> GetProperties();
    }
}
