/*
 * Lets extenders add to a property list, register a callback to run on disposal, and raise a
 * collection-changed signal.
 */
namespace LanviTix.Properties
{
    using System.Collections.Generic;

    public interface IExtendablePropertyBox
    {
        IList<IPropertyDescriptor> Properties { get; }

        void RegisterDisposeCallback(System.Action onDispose);

        void RaisePropertyCollectionChanged();
    }
}
