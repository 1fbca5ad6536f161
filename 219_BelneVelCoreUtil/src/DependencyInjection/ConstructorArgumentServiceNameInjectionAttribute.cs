/*
 * Marks a constructor parameter to receive the service registered under one name, which
 * ContainerWithConstructorArgumentResolver resolves. The constructor rejects a null, empty or
 * whitespace name.
 */
namespace BelneVel.CoreUtil.DependencyInjection
{
    using System;

    using JetBrains.Annotations;

    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class ConstructorArgumentServiceNameInjectionAttribute : Attribute
    {
        public ConstructorArgumentServiceNameInjectionAttribute([NotNull] string serviceName)
        {
            if (string.IsNullOrWhiteSpace(serviceName))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(serviceName));
            }

            this.ServiceName = serviceName;
        }

        public string ServiceName { get; }
    }
}
