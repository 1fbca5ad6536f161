/*
 * Resolves, per kinematic machine, which configured factory component supplies its forward and
 * inverse transformations, and caches what those factories return. GetSelectedProvider matches the
 * machine's kinematic type string against the configuration list. GetForward and GetBackward then
 * load the named IKinTransFactory component and store its result. Initialize must run first: it
 * publishes the framework statically and defers object-store hooks to startup completion. Object
 * store changes, solution closing and termination dispose and evict cached transformations.
 */
using System;
using System.Collections.Generic;
using Syritia.Components;
using BelneVel.AtomsServices.Interfaces.KinematicMachineServices;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.ExtensionMethods;
using Syritia.ObjectStore.Model;
using System.ComponentModel;

namespace BelneVel.KinematicTransformations
{

	/// <summary>
	/// Provides the kinematic transformations of the configured machine types.
	/// </summary>
	public class TransformationComponent : SyritiaComponent, IKinTransFactory
    {
        /// <summary>
        /// Static so that GetService&lt;T&gt; works without an instance. It is assigned in
        /// Initialize, so GetService&lt;T&gt; fails before that point, and a later-initialized
        /// instance overwrites the value.
        /// </summary>
        public static ISyritiaComponentFramework framework;

        /// <summary>
        /// Keyed by IKinematicMachine equality. Evicted values are disposed. A factory returning
        /// null is cached as null, which is why disposal uses ?.
        /// </summary>
        private Dictionary<IKinematicMachine, IKinTransForward> forwardCache;
        private Dictionary<IKinematicMachine, IKinTransInverse> backwardCache;

        /// <summary>
        /// Initializes a new instance of the <see cref="TransformationComponent"/> class.
        /// </summary>
        public TransformationComponent()
        {
            forwardCache = new Dictionary<IKinematicMachine, IKinTransForward>(4);
            backwardCache = new Dictionary<IKinematicMachine, IKinTransInverse>(4);
        }

        public static T GetService<T>() where T : class
        {
            T service = framework.GetService(typeof(T)) as T;
            if (service == null)
                throw new InvalidOperationException("The service " + typeof(T) + " was not found.");
            return service;
        }

        /// <summary>
        /// This method is being called first after the object has been created.
        /// All other components and services have already been linked in and programmatic controled objects have been created.
        /// SYRITIA will be initialized before this method is being called.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // Object store events are subscribed only once startup has completed, in the
            // StartupCompleted handler.
            this.ComponentFramework.StartupCompleted += new EventHandler(ComponentFramework_StartupCompleted);
            this.ComponentFramework.Terminating += new CancelEventHandler(ComponentFramework_Terminating);

            framework = this.ComponentFramework;
        }

        private void ComponentFramework_Terminating(object sender, CancelEventArgs e)
        {
            ClearCache();
        }

        private void ComponentFramework_StartupCompleted(object sender, EventArgs e)
        {
            // Uses the component's own GetService, not the static GetService<T>, and requires the
            // object store to exist at startup.
            IObjectStore objectStore = GetService(typeof(IObjectStore)) as IObjectStore;
            if (objectStore == null)
                throw new InvalidOperationException("Objectstore has to exist.");

            objectStore.Solution.SolutionClosing += Solution_SolutionClosing;
            objectStore.ObjectStoreChanged += OnObjectStoreChanged;
        }

        private void OnObjectStoreChanged(object sender, ObjectStoreChangeEventArgs e)
        {
            foreach (IDomainObject o in e.ChangedDomainObjects)
            {
                if (o is IKinematicMachine)
                {
                    IKinematicMachine machine = o as IKinematicMachine;
                    // Runs for every changed machine, so a changed machine whose type has no
                    // configured provider makes this handler throw.
                    KinematicTransformationProvider provider = GetSelectedProvider(machine);
                    // Compares the cached transformation with the provider record by reference.
                    // When they differ, the entry is disposed and removed, so the next Get call
                    // rebuilds it from the current configuration.
                    if (backwardCache.ContainsKey(machine))
                        if (backwardCache[machine] != provider)
                        {
                            backwardCache[machine]?.Dispose();
                            backwardCache.Remove(machine);
                        }
                    if (forwardCache.ContainsKey(machine))
                        if (forwardCache[machine] != provider)
                        {
                            forwardCache[machine]?.Dispose();
                            forwardCache.Remove(machine);
                        }
                }
            }
            // Removed machines are evicted unconditionally, without consulting the configuration.
            foreach (IDomainObject o in e.RemovedDomainObjects)
            {
                if (o is IKinematicMachine)
                {
                    IKinematicMachine machine = o as IKinematicMachine;
                    if (backwardCache.ContainsKey(machine))
                    {
                        backwardCache[machine]?.Dispose();
                        backwardCache.Remove(machine);
                    }
                    if (forwardCache.ContainsKey(machine))
                    {
                        forwardCache[machine]?.Dispose();
                        forwardCache.Remove(machine);
                    }
                }
            }
        }

        private void Solution_SolutionClosing(object sender, SolutionCancelEventArgs e)
        {
            ClearCache();
        }

        private void ClearCache()
        {
            // Every cached value is disposed before the dictionaries are emptied. This runs on
            // both framework termination and solution closing.
            foreach(var pair in forwardCache)
                pair.Value?.Dispose();
            forwardCache.Clear();

            foreach(var pair in backwardCache)
                pair.Value?.Dispose();
            backwardCache.Clear();
        }


        /// <summary>Getst the selected forward-transformation</summary>
        /// <param name="machine"></param>
        /// <returns></returns>
        public IKinTransForward GetForward(IKinematicMachine machine)
        {
            IKinTransForward transformation;
            if (!this.forwardCache.ContainsKey(machine))
            {
                // Reached only on a cache miss, and reads the configuration each time.
                KinematicTransformationProvider provider = GetSelectedProvider(machine);

                // Return null for the case, that there is no forward transformation
                if (provider.ForwardComponentName == "null")
                    return null;

                // The cast throws InvalidCastException if the named component is not an
                // IKinTransFactory. A missing component falls through to the null check.
                IKinTransFactory factory = (IKinTransFactory)ComponentFramework.GetComponent(provider.ForwardComponentName);
                if (factory == null)
                    throw new InvalidOperationException("The kinematic transformation factory" + provider.ForwardComponentName + " could not be loaded.");
                transformation = factory.GetForward(machine);
                forwardCache.Add(machine, transformation);
            }
            else
            {
                transformation = forwardCache[machine];
            }
            return transformation;
        }

		/// <summary>Gets the selected backward-transformation</summary>
		/// <param name="machine"></param>
		/// <returns></returns>
		public IKinTransInverse GetBackward(IKinematicMachine machine)
        {
            IKinTransInverse transformation;
            if (!backwardCache.ContainsKey(machine))
            {
                KinematicTransformationProvider provider = GetSelectedProvider(machine);

                // Return null for the case, that there is no backward transformation
                if (provider.BackwardComponentName == "null")
                    return null;

                // Same lookup as the forward path, but using BackwardComponentName. A factory such
                // as FactoryForwardSerial throws NotSupportedException at the GetBackward call
                // below.
                IKinTransFactory factory = (IKinTransFactory)ComponentFramework.GetComponent(provider.BackwardComponentName);
                if (factory == null)
                    throw new InvalidOperationException("The kinematic transformation factory" + provider.BackwardComponentName + " could not be loaded.");
                transformation = factory.GetBackward(machine);
                backwardCache.Add(machine, transformation);
            }
            else
            {
                transformation = backwardCache[machine];
            }
            return transformation;
        }

		/// <summary>Getst the selected Provider</summary>
		/// <param name="machine"></param>
		/// <returns></returns>
		private KinematicTransformationProvider GetSelectedProvider(IKinematicMachine machine)
        {
            // The machine's kinematic type, as a string, is the key matched against MaschineType.
            string type = machine.GetTypeOfKinematic().ToString();

            KinematicTransformationProvider[] providers = (KinematicTransformationProvider[])ConfigurationService.ReadConfiguration(
                "BelneVel.KinematicTransformationProviders");
            KinematicTransformationProvider selectedProvider = null;
            // The first provider whose MaschineType matches wins; later duplicates are ignored. If
            // none matches, InvalidOperationException is thrown.
            foreach (KinematicTransformationProvider provider in providers)
            {
                if (provider.MaschineType == type)
                {
                    selectedProvider = provider;
                    break;
                }
            }
            if (selectedProvider == null)
                throw new InvalidOperationException("A kinematic transformation for the type " + type + " was not configured.");
            return selectedProvider;
        }

    }

}
