/*
 * A MEF-exported factory that creates field bus providers from the Caliburn.Micro IoC container
 * and compares factories by their Name.
 */
using System;
using System.ComponentModel.Composition;
using Syritia.Components;
using Caliburn.Micro;
using LanviTix.FieldBus.Enum;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.UI.IoMapping.Interface;

namespace LanviTix.FieldBus.Wov.Implementation
{
    [Export(typeof(IFieldBusProviderFactory))]
    public class WoVBusProviderFactory : IFieldBusProviderFactory, IEquatable<IFieldBusProviderFactory>
    {
        private readonly ISyritiaComponentFramework componentFramework;
        private readonly IEventAggregator eventAggregator;

        [ImportingConstructor]
        public WoVBusProviderFactory(
            [Import] ISyritiaComponentFramework componentFramework,
            [Import] IEventAggregator eventAggregator)
        {
            this.componentFramework = componentFramework;
            this.eventAggregator = eventAggregator;
        }

        public string Name => "Work Visual";

        public IFieldBusProvider CreateProvider(IControllerViewModel controller, ComponentFilter componentFilter)
        {
            // The provider comes from the IoC container and is initialized with the controller and
            // filter before it is returned.
            var provider = IoC.Get<IFieldBusProvider>();
            provider.Initialize(controller, componentFilter);
            return provider;
        }

        public bool Equals(IFieldBusProviderFactory other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Factories of any type are equal here when their names match; since Name is a
            // constant, all instances of this class are equal.
            return Equals(Name, other.Name);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Unlike the interface overload, this one requires the same runtime type before it
            // compares names.
            if (obj.GetType() != GetType())
                return false;

            return Equals((IFieldBusProviderFactory)obj);
        }

        public override int GetHashCode()
        {
            // Name is never null here, so the hash is always that of the constant string,
            // consistent with name-based equality.
            return Name is null
                ? 0
                : Name.GetHashCode();
        }
    }
}
