/*
 * Chooses the properties the container sets: instance properties marked with DependencyAttribute
 * whose setter is reachable, where the constructor flag decides whether non-public properties and
 * setters count.
 */
namespace BelneVel.CoreUtil.DependencyInjection.Strategies
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Injects the writable properties marked with <see cref="DependencyAttribute"/>; with
    /// <c>injectProtectedAndPrivate</c> also the non-public ones (and those with a non-public setter).
    /// </summary>
    public class AttributePropertySelectionStrategy : PropertySelectionStrategy
    {
        private readonly bool injectProtectedAndPrivate;

        public AttributePropertySelectionStrategy(bool injectProtectedAndPrivate)
        {
            this.injectProtectedAndPrivate = injectProtectedAndPrivate;
        }

        public override IEnumerable<PropertyInfo> SelectProperties(Type type)
        {
            var flags = BindingFlags.Instance | BindingFlags.Public;
            if (this.injectProtectedAndPrivate)
            {
                flags |= BindingFlags.NonPublic;
            }

            // The setter check applies the same flag, so a public property with a private setter
            // is skipped when the flag is false, because GetSetMethod(false) returns null. The
            // result is built into a list once.
            return type.GetProperties(flags)
                .Where(p => p.IsDefined(typeof(DependencyAttribute), true) && p.GetSetMethod(this.injectProtectedAndPrivate) != null)
                .ToList();
        }
    }
}
