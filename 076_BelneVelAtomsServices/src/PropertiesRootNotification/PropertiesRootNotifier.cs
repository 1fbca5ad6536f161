/*
 * Dispatches object store changes to callbacks registered under converted path keys. The registry
 * maps each key to a list of weak delegate references, and the store subscription exists only
 * while the registry is non-empty, as UpdateRegistration enforces after each change. For each
 * removed, created and changed object the notifier computes its path and calls every live callback
 * whose key occurs in that path and whose type argument fits the object. Dead references are
 * pruned during dispatch and by CleanRegistry. Register returns a token carrying the converted key
 * and reference, which Unregister uses to find the entry.
 */
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.CoreUtil.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.AtomsServices.PropertiesRootNotification
{
    public class PropertiesRootNotifier : IPropertiesRootNotifier
    {
        /// <summary>
        /// Guards the registry in Register, Unregister, CleanRegistry and each per-object dispatch;
        /// C# lock is reentrant, so a callback running under it can register or unregister on the
        /// same thread.
        /// </summary>
        private readonly object lockObject = new object();
        private readonly Dictionary<string, List<IDelegateReference>> registry = new Dictionary<string, List<IDelegateReference>>();
        /// <summary>
        /// Tracks whether OnObjectStoreChanged is subscribed so UpdateRegistration never adds it
        /// twice.
        /// </summary>
        private bool attached;
        private IPathResolver resolver;

        public PropertiesRootNotifier(IObjectStore objectStore)
        {
            ObjectStore = objectStore;
        }

        public IPathResolver Resolver
        {
            // Keys already in the registry were converted by the resolver in place at the time of
            // registration and are not reconverted when Resolver changes.
            get { return resolver ?? (resolver = new DefaultPathResolver()); }
            set { resolver = value; }
        }

        internal Dictionary<string, List<IDelegateReference>> Registry
        {
            get
            {
                return this.registry;
            }
        }

        protected IObjectStore ObjectStore { get; private set; }

        public RegistrationToken Register<T>(string pathToRegister, Action<T, PropertyChangeType> callback)
        {
            var delegateReference = new DelegateReference(callback);

            lock (this.lockObject)
            {
                // With the default resolver, "A/B/c" becomes "A/Nodes#B/Properties#c", and "A/B/"
                // (whole object) becomes "A/Nodes#B".
                pathToRegister = Resolver.ConvertPath(pathToRegister);
                if (!Registry.ContainsKey(pathToRegister))
                {
                    Registry.Add(pathToRegister, new List<IDelegateReference>());
                }

                var callbackList = Registry[pathToRegister];
                // The duplicate check uses DelegateReference equality, which compares callback
                // targets and methods.
                if (!callbackList.Contains(delegateReference))
                {
                    callbackList.Add(delegateReference);
                }

                // The first registration attaches the store handler.
                this.UpdateRegistration();
            }

            // The token carries the new reference even when an equal one was already listed;
            // Unregister still works, because List.Remove matches by equality.
            return new RegistrationToken(pathToRegister, delegateReference);
        }
        /// <summary>
        /// Removes the matching reference, drops the key when its list empties, and detaches from
        /// the store once no keys remain.
        /// </summary>
        public void Unregister(RegistrationToken token)
        {
            var pathToRegister = token.Path;
            lock (this.lockObject)
            {
                if (Registry.ContainsKey(pathToRegister))
                {
                    var callbackList = Registry[pathToRegister];

                    callbackList.Remove(token.Reference);

                    if (!callbackList.Any())
                    {
                        Registry.Remove(pathToRegister);
                    }
                }

                this.UpdateRegistration();
            }
        }

        internal void CleanRegistry()
        {
            var keysToRemove = new List<string>();
            lock (this.lockObject)
            {
                foreach (var kvp in this.Registry)
                {
                    // Walks backwards so removals do not shift entries not yet visited; emptied
                    // keys are collected and removed after the loop, since the dictionary cannot
                    // change during the foreach.
                    for (var i = kvp.Value.Count - 1; i >= 0; i--)
                    {
                        var delegateReference = kvp.Value[i];
                        if (!delegateReference.IsAlive)
                        {
                            kvp.Value.Remove(delegateReference);
                        }
                    }

                    if (kvp.Value.Count == 0) keysToRemove.Add(kvp.Key);
                }

                foreach (var key in keysToRemove) this.Registry.Remove(key);
            }
        }

        /// <summary>
        /// A key matches when it occurs anywhere in the object's path, not only at its start. Keys
        /// and handler lists are copied before iterating, so callbacks that register or unregister
        /// do not break enumeration, and ContainsKey is rechecked because a callback may already
        /// have removed the key.
        /// </summary>
        internal void OnObjectChanged(IDomainObject changedObject, PropertyChangeType changeType)
        {
            var completeObjectPath = Resolver.GetDomainObjectPath(changedObject);

            var keysToRemove = new List<string>();
            foreach (var pathRegistration in this.Registry.Keys.ToList())
            {
                if (completeObjectPath.Contains(pathRegistration) && this.Registry.ContainsKey(pathRegistration))
                {
                    var entriesToRemove = new List<IDelegateReference>();
                    var registeredHandler = this.Registry[pathRegistration];
                    foreach (var delegateRegistration in registeredHandler.ToList())
                    {
                        // check if the registration is still valid
                        if (!delegateRegistration.IsAlive)
                        {
                            entriesToRemove.Add(delegateRegistration);
                            continue;
                        }
                        // check if the registration matches the changedObject
                        if (delegateRegistration.MatchedSignature(changedObject))
                        {
                            try
                            {
                                delegateRegistration.Call(changedObject, changeType);
                            }
                            catch (Exception ex)
                            {
                                DebugLogger.WriteError($"Error while calling {delegateRegistration.Target} for object {changedObject}", 0);
                                DebugLogger.WriteError(ex);
                            }
                        }
                    }

                    foreach (var entryToRemove in entriesToRemove)
                    {
                        registeredHandler.Remove(entryToRemove);
                    }

                    if (!registeredHandler.Any())
                    {
                        keysToRemove.Add(pathRegistration);
                    }
                }
            }

            // Emptiness is checked again, since a callback may have registered new entries under
            // the same key.
            keysToRemove.ForEach(p => { if (this.Registry.TryGetValue(p, out var list) && !list.Any()) this.Registry.Remove(p); });
        }

        /// <summary>
        /// Handles removals first, then creations, then changes, taking the lock per object rather
        /// than across the batch; UpdateRegistration afterwards detaches the handler if pruning
        /// emptied the registry.
        /// </summary>
        private void OnObjectStoreChanged(object sender, ObjectStoreChangeEventArgs e)
        {
            foreach (var removedDomainObject in e.RemovedDomainObjects)
            {
                lock (this.lockObject)
                {
                    this.OnObjectChanged(removedDomainObject, PropertyChangeType.Removed);
                }
            }

            foreach (var createdDomainObject in e.CreatedDomainObjects)
            {
                lock (this.lockObject)
                {
                    this.OnObjectChanged(createdDomainObject, PropertyChangeType.Added);
                }
            }

            foreach (var changedDomainObject in e.ChangedDomainObjects)
            {
                lock (this.lockObject)
                {
                    this.OnObjectChanged(changedDomainObject, PropertyChangeType.Changed);
                }
            }

            this.UpdateRegistration();
        }

        /// <summary>
        /// An empty registry detaches from the store; otherwise the handler is attached once and
        /// left attached.
        /// </summary>
        private void UpdateRegistration()
        {
            if (this.Registry.Count == 0)
            {
                this.ObjectStore.ObjectStoreChanged -= this.OnObjectStoreChanged;
                this.attached = false;
                return;
            }

            if (!this.attached)
            {
                this.ObjectStore.ObjectStoreChanged += this.OnObjectStoreChanged;
                this.attached = true;
            }
        }
    }
}
