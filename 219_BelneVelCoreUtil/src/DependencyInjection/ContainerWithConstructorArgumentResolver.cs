/*
 * Extends Container so that constructor parameters can be resolved by name. For each parameter, a
 * single-name attribute takes precedence and resolves one named service. A collection attribute
 * resolves every listed name into an array typed by the element type. Any other parameter falls
 * back to the base resolution, as does a collection attribute on a type without a usable element
 * type.
 */
namespace BelneVel.CoreUtil.DependencyInjection
{
    using System;
    using System.Collections;
    using System.Linq;
    using System.Reflection;

    public class ContainerWithConstructorArgumentResolver : Container
    {
        public ContainerWithConstructorArgumentResolver()
        {
        }

        public ContainerWithConstructorArgumentResolver(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        protected override object ResolveServiceForConstructorArgument(ParameterInfo constructorParameter)
        {
            Type typeOfCollection;
            var type = constructorParameter.ParameterType;

            var serviceNameAttribute = constructorParameter.GetCustomAttribute<ConstructorArgumentServiceNameInjectionAttribute>();
            // Checked first, so a parameter carrying both attributes gets the single named
            // service.
            if (serviceNameAttribute != null)
            {
                return this.ResolveNamed(type, serviceNameAttribute.ServiceName);
            }

            var serviceNameCollectionAttribute = constructorParameter.GetCustomAttribute<ConstructorArgumentServiceNameCollectionInjectionAttribute>();
            if (serviceNameCollectionAttribute != null)
            {
                if (type.IsArray)
                {
                    typeOfCollection = type.GetElementType();
                }
                else if (typeof(IEnumerable).IsAssignableFrom(type))
                {
                    var typeGenericArguments = type.GetGenericArguments();
                    // A non-generic IEnumerable such as ArrayList gives no element type, so the
                    // base resolver handles it.
                    if (typeGenericArguments.Any() == false)
                    {
                        return base.ResolveServiceForConstructorArgument(constructorParameter);
                    }

                    // Only the first generic argument is taken as the element type.
                    typeOfCollection = typeGenericArguments.First();
                }
                else
                {
                    return base.ResolveServiceForConstructorArgument(constructorParameter);
                }

                // Names are resolved in attribute order. For example, names a and b on a T[]
                // parameter yield a two-element array holding the service named a, then the one
                // named b.
                object[] result = serviceNameCollectionAttribute.ServiceNames.Select(serviceName => this.ResolveNamed(typeOfCollection, serviceName)).ToArray();
                // An object[] would not match a typed parameter, so an array of the element type
                // is created and the resolved services are copied into it.
                var array = Array.CreateInstance(typeOfCollection, serviceNameCollectionAttribute.ServiceNames.Length);
                Array.Copy(result, array, serviceNameCollectionAttribute.ServiceNames.Length);
                return array;
            }

            return base.ResolveServiceForConstructorArgument(constructorParameter);
        }
    }
}
