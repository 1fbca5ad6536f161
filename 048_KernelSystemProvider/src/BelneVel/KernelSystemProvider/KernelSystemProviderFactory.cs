/*
 * Component that creates a new KernelSystemProvider for each controller and answers requests for
 * IKernelSystemProviderFactory with itself, passing other service types to the base component.
 */
using System;
using Syritia.Components;
using BelneVel.Atoms.Device;

namespace BelneVel.KernelSystemProvider
{
    public class KernelSystemProviderFactory : SyritiaComponent, IKernelSystemProviderFactory
    {
        public IKernelSystemProvider GetProvider(IDeviceController controller)
        {
            return new KernelSystemProvider(controller);
        }

        public object GetService(Type service)
        {
            if (service == typeof(IKernelSystemProviderFactory))
            {
                return this;
            }

            return base.GetService(service);
        }
    }
}
