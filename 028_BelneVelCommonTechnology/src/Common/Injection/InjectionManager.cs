/*
 * Runs extension code by reflection. The first call for a category creates every class configured
 * for it and caches those instances per category. Each call then looks on every instance for a
 * public instance method with the given name that takes InjectionParameters, and invokes it. The
 * generic Raise gathers results of the requested type, while the other Raise runs the methods and
 * drops their results. Dispose disposes the cached instances and clears the cache, so a later call
 * creates them anew.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Syritia.Components;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Common.Technology.Common.Injection
{
    /// <summary>
    /// Calls the injection methods of the classes configured for a category. The configuration
    /// section "BelneVel.Injection" holds entries Key = category, Value = assembly-qualified type
    /// name; an injection class has public methods taking one <see cref="InjectionParameters"/>.
    /// A class is created once, with the owner as service provider if it has such a constructor.
    /// </summary>
    public class InjectionManager : IInjectionManager
    {
        private const string SectionName = "BelneVel.Injection";

        private readonly object owner;
        private readonly Dictionary<string, List<object>> injectees = new Dictionary<string, List<object>>();
        private readonly List<Entry> entries;

        public InjectionManager(object owner, ISyritiaConfigurationService configService)
        {
            this.owner = owner;
            // A missing service, or a section of another shape, gives no entries, and every Raise
            // then does nothing; only items that are Entry are kept.
            var items = configService?.ReadConfiguration(SectionName) as SyritiaComponentConfigurationListItem[];
            this.entries = items == null ? new List<Entry>() : items.OfType<Entry>().ToList();
        }

        public IEnumerable<T> Raise<T>(string category, string method, InjectionParameters parameters)
        {
            var results = new List<T>();
            foreach (var result in this.Invoke(category, method, parameters))
            {
                // A result of type T is kept; other enumerables are flattened to their T elements,
                // with string excluded because it enumerates chars. A void method yields null,
                // which matches neither branch.
                if (result is T)
                {
                    results.Add((T)result);
                }
                else if (result is IEnumerable && !(result is string))
                {
                    results.AddRange(((IEnumerable)result).OfType<T>());
                }
            }

            return results;
        }

        public void Raise(string category, string method, InjectionParameters parameters)
        {
            // ToList forces the lazy Invoke; without it no method would run.
            this.Invoke(category, method, parameters).ToList();
        }

        public void Dispose()
        {
            foreach (var disposable in this.injectees.Values.SelectMany(i => i).OfType<IDisposable>())
            {
                disposable.Dispose();
            }

            this.injectees.Clear();
        }

        private IEnumerable<object> Invoke(string category, string method, InjectionParameters parameters)
        {
            foreach (var injectee in this.GetInjectees(category))
            {
                var methodInfo = injectee.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null, new[] { typeof(InjectionParameters) }, null);
                if (methodInfo != null)
                {
                    // Exceptions thrown by the method reach the caller wrapped in
                    // TargetInvocationException.
                    yield return methodInfo.Invoke(injectee, new object[] { parameters });
                }
            }
        }

        private List<object> GetInjectees(string category)
        {
            List<object> list;
            if (!this.injectees.TryGetValue(category, out list))
            {
                list = new List<object>();
                foreach (var entry in this.entries.Where(e => e.Key == category))
                {
                    // Throws when the type cannot be loaded; because the list is stored only after
                    // the loop, the category is tried again on the next call.
                    var type = Type.GetType(entry.Value, true);
                    var withProvider = this.owner is IServiceProvider ? type.GetConstructor(new[] { typeof(IServiceProvider) }) : null;
                    list.Add(withProvider != null ? withProvider.Invoke(new[] { this.owner }) : Activator.CreateInstance(type));
                }

                this.injectees[category] = list;
            }

            return list;
        }
    }
}
