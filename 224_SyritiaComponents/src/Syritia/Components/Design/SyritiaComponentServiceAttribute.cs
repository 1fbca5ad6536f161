using System;

namespace Syritia.Components.Design
{
    /// <summary>
    /// Names a service that a component offers to the others; the component itself implements it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class SyritiaComponentServiceAttribute : Attribute
    {
        public SyritiaComponentServiceAttribute(Type serviceType)
        {
            this.ServiceType = serviceType;
        }

        public Type ServiceType { get; }
    }
}
