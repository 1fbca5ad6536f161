namespace BelneVel.Diff.Extensions {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;

    public static class ReflectionExtensions {

        /// <summary>
        /// The expression must be a method call; only its name is used, so overloads of that name
        /// are ambiguous.
        /// </summary>
        public static MethodInfo GetMethod<T>(this Type type, Expression<Func<T>> expression, BindingFlags bindingFlags = BindingFlags.Default) {

            string methodName = GetMethodName(expression);
            return bindingFlags == BindingFlags.Default ? type.GetMethod(methodName) : type.GetMethod(methodName, bindingFlags);
        }

        /// <summary>
        /// Throws if the expression body is not a method call.
        /// </summary>
        public static string GetMethodName<T>(Expression<Func<T>> expression) {
            MethodCallExpression methodCallExpression = expression.Body as MethodCallExpression;
            return methodCallExpression.Method.Name;
        }

        /// <summary>
        /// Returns the item type of the first IEnumerable&lt;T&gt; interface found, or null if
        /// none; a type that is itself an interface is not checked as one of its own interfaces.
        /// </summary>
        /// <summary>
        /// The stored data properties of a domain type (those marked <see cref="Syritia.ObjectStore.DomainObjects.PersistentAttribute"/>);
        /// for an interface also those of the interfaces it extends. Compositions are compared as children and associations
        /// merged by path, so neither is a property here (following them would lead back to the parent).
        /// </summary>
        public static IEnumerable<PropertyInfo> Properties(this Type type) {
            var types = type.IsInterface ? new[] { type }.Concat(type.GetInterfaces()) : new[] { type };
            return types.SelectMany(t => t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                .Where(p => p.IsDefined(typeof(Syritia.ObjectStore.DomainObjects.PersistentAttribute), true));
        }

        public static Type GetTypeOfEnumerableItems(this Type enumerableBaseType) {
            return (from baseInterface in enumerableBaseType.GetInterfaces()
                    where baseInterface.IsGenericType && baseInterface.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                    select baseInterface.GetGenericArguments().First()).FirstOrDefault();
        }
    }
}
