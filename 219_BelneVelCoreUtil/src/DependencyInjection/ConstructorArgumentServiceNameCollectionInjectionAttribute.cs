/*
 * Marks a constructor parameter to receive services resolved by the listed names, in order. A null
 * array is rejected, but zero names are allowed.
 */
namespace BelneVel.CoreUtil.DependencyInjection
{
    using System;

    using JetBrains.Annotations;

    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class ConstructorArgumentServiceNameCollectionInjectionAttribute : Attribute
    {
        public ConstructorArgumentServiceNameCollectionInjectionAttribute([NotNull] params string[] serviceNames)
        {
            this.ServiceNames = serviceNames ?? throw new ArgumentNullException(nameof(serviceNames));
        }

        public string[] ServiceNames { get; }
    }
}
