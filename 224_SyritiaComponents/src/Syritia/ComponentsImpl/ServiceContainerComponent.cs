using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using Syritia.Components;
using Syritia.Components.Design;

namespace Syritia.ComponentsImpl
{
    /// <summary>
    /// The framework's service container: components register services here at run time
    /// (<see cref="IServiceContainer.AddService(Type, object, bool)"/>) and every component finds them through
    /// its own GetService, since the framework asks each component that is a service provider.
    /// Only the services added here are answered; promoting to a parent is not needed, the framework
    /// already is the parent of every component.
    /// </summary>
    [SyritiaComponentService(typeof(IServiceContainer))]
    public class ServiceContainerComponent : SyritiaComponent, IServiceContainer
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public void AddService(Type serviceType, object serviceInstance)
        {
            this.AddService(serviceType, serviceInstance, false);
        }

        public void AddService(Type serviceType, object serviceInstance, bool promote)
        {
            if (serviceType == null)
            {
                throw new ArgumentNullException(nameof(serviceType));
            }

            if (serviceInstance == null)
            {
                throw new ArgumentNullException(nameof(serviceInstance));
            }

            if (!(serviceInstance is ServiceCreatorCallback) && !serviceType.IsInstanceOfType(serviceInstance))
            {
                throw new ArgumentException("The service object does not implement " + serviceType.FullName + ".", nameof(serviceInstance));
            }

            lock (this.services)
            {
                if (this.services.ContainsKey(serviceType))
                {
                    throw new ArgumentException("The service " + serviceType.FullName + " is already registered.", nameof(serviceType));
                }

                this.services.Add(serviceType, serviceInstance);
            }
        }

        public void AddService(Type serviceType, ServiceCreatorCallback callback)
        {
            this.AddService(serviceType, (object)callback, false);
        }

        public void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote)
        {
            this.AddService(serviceType, (object)callback, promote);
        }

        public void RemoveService(Type serviceType)
        {
            this.RemoveService(serviceType, false);
        }

        public void RemoveService(Type serviceType, bool promote)
        {
            lock (this.services)
            {
                this.services.Remove(serviceType);
            }
        }

        /// <summary>
        /// The container itself, or a service added to it (created on first request by its callback).
        /// </summary>
        object IServiceProvider.GetService(Type service)
        {
            if (service == typeof(IServiceContainer) || service == typeof(ServiceContainerComponent))
            {
                return this;
            }

            object instance;
            lock (this.services)
            {
                if (!this.services.TryGetValue(service, out instance))
                {
                    return null;
                }
            }

            ServiceCreatorCallback callback = instance as ServiceCreatorCallback;
            if (callback != null)
            {
                instance = callback(this, service);
                lock (this.services)
                {
                    this.services[service] = instance;
                }
            }

            return instance;
        }
    }
}
