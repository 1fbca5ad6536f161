/*
 * Keeps registered service objects in a two-level map, first by the type argument used at
 * registration and then by instance name, where a null or empty name means the default name.
 * Registrations under the same type and name are appended, and lookups return them in registration
 * order, cast to T.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;

namespace BelneVel.WorkVisual.Trace.Config.Logic
{
    public class TraceConfigurationServiceProvider : ITraceConfigurationServiceProvider
    {
        private const string DefaultInstanceName = "default";

        /// <summary>
        /// Keyed by typeof(T) exactly as given at registration, so an object registered as its
        /// concrete class is not found when asked for by its interface.
        /// </summary>
        private readonly Dictionary<Type, Dictionary<string, List<object>>> serviceList;

        public TraceConfigurationServiceProvider()
        {
            serviceList = new Dictionary<Type, Dictionary<string, List<object>>>();
        }


        public T GetService<T>(string instanceName = null) where T : class
        {
            // Throws ArgumentException when the list for that name is empty or its first entry is
            // null.
            var firstService = GetServices<T>(instanceName).FirstOrDefault();
            if (firstService == null)
            {
                throw new System.ArgumentException(string.Format("No Service for {0} found.", typeof(T)));
            }
            return firstService;
        }

        public IEnumerable<T> GetServices<T>(string instanceName = null) where T : class
        {
            if (string.IsNullOrEmpty(instanceName))
            {
                instanceName = DefaultInstanceName;
            }

            if (!serviceList.ContainsKey(typeof(T)))
            {
                // An unknown type throws ArgumentException, while a known type with an
                // unregistered name makes First throw InvalidOperationException. Names compare
                // ordinally and case-sensitively.
                throw new System.ArgumentException(string.Format("No Service for {0} found.", typeof(T)));
            }
            // The cast is lazy over the stored list, so later registrations under the same name
            // appear when it is enumerated.
            return serviceList[typeof(T)].First(o => o.Key == instanceName).Value.Cast<T>();
        }

        public void RegisterService<T>([NotNull] T implementation, string instanceName = null)
        {
            RegisterServices(new List<T> { implementation }, instanceName);
        }

        public void RegisterServices<T>([NotNull] List<T> implementations, string instanceName = null)
        {
            if (implementations == null)
            {
                throw new System.ArgumentNullException("implementations");
            }

            if (string.IsNullOrEmpty(instanceName))
            {
                instanceName = DefaultInstanceName;
            }
            if (!serviceList.ContainsKey(typeof(T)))
            {
                serviceList.Add(typeof(T), new Dictionary<string, List<object>>());
                // ToList copies the caller's list, so later changes to that list do not reach the
                // registry.
                serviceList[typeof(T)].Add(instanceName, implementations.Cast<object>().ToList());
            }
            else
            {
                if (!serviceList[typeof(T)].ContainsKey(instanceName))
                {
                    serviceList[typeof(T)].Add(instanceName, implementations.Cast<object>().ToList());
                }
                else
                {
                    // An existing name keeps its earlier services first and gains the new ones at
                    // the end.
                    serviceList[typeof(T)][instanceName].AddRange(implementations.Cast<object>().ToList());
                }
            }
        }

    }
}
