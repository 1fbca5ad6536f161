/*
 * Named, equatable factory creating a field bus provider for a controller view model and component
 * filter.
 */
using System;
using LanviTix.FieldBus.UI.IoMapping.Interface;
using LanviTix.FieldBus.Enum;

namespace LanviTix.FieldBus.Interfaces
{
    public interface IFieldBusProviderFactory : IEquatable<IFieldBusProviderFactory>
    {
        string Name { get; }

        IFieldBusProvider CreateProvider(IControllerViewModel controller, ComponentFilter componentFilter);
    }
}
