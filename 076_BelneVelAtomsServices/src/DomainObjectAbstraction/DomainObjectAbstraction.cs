/*
 * Collects changes from bound domain objects, their lists and the UI selection, and reports them
 * all through one DataChanged event. BindDomainObject watches an object's ObjectChanged and
 * reports Changed. BindDomainList watches a list's ListChanged and reports Added, Removed or
 * Moved. Two dictionaries share list state and are updated together: domainObjectListDictionary
 * holds the subscribed list instances per owner, and domainObjectListRepository holds a snapshot
 * of each list per owner and list name, which deletions need. Selection changes to a project
 * object report SelectionChanged, and object store removals detach the lists of removed owners.
 */
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using BelneVel.Atoms;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AFApplicationCore;
using BelneVel.AtomsServicesInterfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BelneVel.AtomsServices.DomainObjectAbstraction
{
    /// <summary>
    /// Payload of DataChanged; Parent is set only for the list changes Added, Removed and Moved,
    /// and stays null for Changed and SelectionChanged.
    /// </summary>
    public class ChangedEventArgs : EventArgs
    {
        public ChangeType ChangeType { get; set; }

        public INamedDomainObject Element { get; set; }

        public INamedDomainObject Parent { get; set; }
    }

    public class DomainObjectAbstraction : IDomainObjectAbstraction
    {
        private readonly IAtomsServices atomsServices;
        /// <summary>
        /// Owners and the list instances whose ListChanged is subscribed; a list is present here
        /// exactly while its handler is attached by this class.
        /// </summary>
        private readonly Dictionary<INamedDomainObject, List<IDomainObjectList>> domainObjectListDictionary = new Dictionary<INamedDomainObject, List<IDomainObjectList>>();
        private readonly IPropertiesAccessorFactory propertyAccessorFactory;
        /// <summary>
        /// Per owner and list name, the list value as it was before the next change;
        /// DomainObjectListChanged reads it to name a deleted item and then replaces it.
        /// </summary>
        private readonly Dictionary<IDomainObject, Dictionary<string, IDomainObjectList>> domainObjectListRepository = new Dictionary<IDomainObject, Dictionary<string, IDomainObjectList>>();
        private readonly IObjectStore objectStore;
        private readonly IUIFramework2 uiFramework;
        /// <summary>
        /// Objects whose ObjectChanged is subscribed; OnNamedDomainObjectChanged fires only for
        /// objects still in this list.
        /// </summary>
        private readonly List<INamedDomainObject> watchedDomainObjects = new List<INamedDomainObject>();

        /// <summary>
        /// Subscribes to UI selection and object store changes at construction; OnDispose undoes
        /// the selection subscription.
        /// </summary>
        public DomainObjectAbstraction(IUIFramework2 uiFramework, IObjectStore objectStore, IAtomsServices atomsServices, IPropertiesAccessorFactory propertyAccessorFactory)
        {
            this.uiFramework = uiFramework;
            this.uiFramework.SelectedObjectChanged += this.UiFrameworkSelectedObjectChanged;
            this.objectStore = objectStore;
            this.atomsServices = atomsServices;
            this.propertyAccessorFactory = propertyAccessorFactory;
            this.objectStore.ObjectStoreChanged += this.OnObjectStoreChanged;
        }

        public event EventHandler<ChangedEventArgs> DataChanged;

        /// <summary>
        /// Reads the owner's current property named by the list's Name and stores it as the
        /// snapshot, refreshing it on every call; the ListChanged handler is attached only on the
        /// first call for a given list instance, so binding the same list twice yields one handler
        /// and a fresh snapshot.
        /// </summary>
        public void BindDomainList(INamedDomainObject domainObject, IDomainObjectList domainObjectList)
        {
            if (!this.domainObjectListDictionary.ContainsKey(domainObject))
            {
                // The 3 is only the initial capacity; more lists can be bound.
                this.domainObjectListDictionary.Add(domainObject, new List<IDomainObjectList>(3));
            }
            if (!this.domainObjectListRepository.ContainsKey(domainObject))
            {
                this.domainObjectListRepository.Add(domainObject, new Dictionary<string, IDomainObjectList>());
            }
            var propertiesAccessor = this.propertyAccessorFactory.GetPropertiesAccessor(domainObject);
            var createdList = propertiesAccessor.GetPropertyValue<IDomainObjectList>(domainObject, domainObjectList.Name);
            if (this.domainObjectListRepository[domainObject].ContainsKey(domainObjectList.Name))
            {
                this.domainObjectListRepository[domainObject][domainObjectList.Name] = createdList;
            }
            else
            {
                this.domainObjectListRepository[domainObject].Add(domainObjectList.Name, createdList);
            }
            // Returns after the snapshot refresh so a rebind never attaches a second handler.
            if (this.domainObjectListDictionary[domainObject].Contains(domainObjectList))
            {
                return;
            }

            domainObjectList.ListChanged += this.DomainObjectListChanged;
            this.domainObjectListDictionary[domainObject].Add(domainObjectList);
        }

        /// <summary>
        /// Unsubscribes the object's change handler, then removes its lists one at a time through
        /// the two-argument overload; the loop rechecks ContainsKey because that overload deletes
        /// the owner's key once its last list is gone.
        /// </summary>
        public void RemoveBinding(INamedDomainObject domainObject)
        {
            if (domainObject == null)
            {
                return;
            }

            if (this.watchedDomainObjects.Contains(domainObject))
            {
                this.watchedDomainObjects.Remove(domainObject);
                domainObject.ObjectChanged -= this.OnNamedDomainObjectChanged;
            }
            if (!this.domainObjectListDictionary.ContainsKey(domainObject))
            {
                return;
            }
            while (this.domainObjectListDictionary.ContainsKey(domainObject) && this.domainObjectListDictionary[domainObject].Count > 0)
            {
                var domainObjectList = this.domainObjectListDictionary[domainObject][0];
                this.RemoveBinding(domainObject, domainObjectList);
            }
        }

        /// <summary>
        /// Owners are taken by ElementAt(0) in a loop rather than a foreach, because RemoveBinding
        /// removes dictionary keys while the loop runs.
        /// </summary>
        public void RemoveBindings()
        {
            foreach (var watchedDomainObject in this.watchedDomainObjects)
            {
                watchedDomainObject.ObjectChanged -= this.OnNamedDomainObjectChanged;
            }

            this.watchedDomainObjects.Clear();

            while (this.domainObjectListDictionary.Count > 0)
            {
                var key = this.domainObjectListDictionary.Keys.ElementAt(0);
                this.RemoveBinding(key);
            }
        }

        public void BindDomainObject(INamedDomainObject namedDomainObject)
        {
            if (namedDomainObject == null)
            {
                return;
            }
            this.watchedDomainObjects.Add(namedDomainObject);
            namedDomainObject.ObjectChanged += this.OnNamedDomainObjectChanged;
        }

        /// <summary>
        /// Returns null when the single selected object is not an INamedDomainObject or is not a
        /// project object.
        /// </summary>
        public INamedDomainObject GetSelectedObject()
        {
            var selectedObject = this.uiFramework.GetSingleSelectedObject() as INamedDomainObject;
            if (selectedObject == null)
            {
                return null;
            }
            if (!selectedObject.IsProjectObject())
            {
                return null;
            }
            return selectedObject;
        }

        /// <summary>
        /// Also null when the selection exists but is not of type T.
        /// </summary>
        public T GetTypedSelectedObject<T>() where T : class, INamedDomainObject
        {
            return this.GetSelectedObject() as T;
        }

        /// <summary>
        /// The path is computed relative to the cell from atomsServices.TheCell.
        /// </summary>
        public string GetSystemPath(INamedDomainObject domainObject)
        {
            return this.objectStore.DomainObjectManager.GetPath(this.atomsServices.TheCell, domainObject);
        }

        protected void OnDispose()
        {
            this.RemoveBindings();
            this.uiFramework.SelectedObjectChanged -= this.UiFrameworkSelectedObjectChanged;
        }

        /// <summary>
        /// context owns the list, and oldDomainObjectList is the snapshot from before this change.
        /// Additions and moves read the current list at NewIndex. Deletions read the snapshot at
        /// NewIndex, since a deleted item is no longer in the current list. Other change types
        /// raise nothing.
        /// </summary>
        private void OnDomainObjectListChanged(INamedDomainObject context, IDomainObjectList domainObjectList, IDomainObjectList oldDomainObjectList, ListChangedEventArgs listChangedEventArgs)
        {
            ChangedEventArgs args = null;
            switch (listChangedEventArgs.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    args = new ChangedEventArgs
                    {
                        ChangeType = ChangeType.Added,
                        Element = domainObjectList[listChangedEventArgs.NewIndex] as INamedDomainObject,
                        Parent = context
                    };
                    break;
                // Example: deleting c from [a, b, c, d] leaves [a, b, d] with NewIndex 2; the
                // current list holds d there, the snapshot holds c.
                case ListChangedType.ItemDeleted:
                    args = new ChangedEventArgs
                    {
                        ChangeType = ChangeType.Removed,
                        Element = oldDomainObjectList[listChangedEventArgs.NewIndex] as INamedDomainObject,
                        Parent = context
                    };
                    break;
                case ListChangedType.ItemMoved:
                    args = new ChangedEventArgs
                    {
                        ChangeType = ChangeType.Moved,
                        Element = domainObjectList[listChangedEventArgs.NewIndex] as INamedDomainObject,
                        Parent = context
                    };
                    break;
            }
            if (args != null)
            {
                this.FireChangedEvent(args);
            }
        }

        /// <summary>
        /// Events arriving for an object after it was unbound are dropped by the watched check.
        /// </summary>
        private void OnNamedDomainObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            if (sender is INamedDomainObject)
            {
                var domainObject = sender as INamedDomainObject;
                if (this.IsWatchedObject(domainObject))
                {
                    var args = new ChangedEventArgs
                    {
                        ChangeType = ChangeType.Changed,
                        Element = domainObject
                    };
                    this.FireChangedEvent(args);
                }
            }
        }

        private void FireChangedEvent(ChangedEventArgs changedEventArgs)
        {
            if (this.DataChanged != null)
            {
                this.DataChanged(this, changedEventArgs);
            }
        }

        private bool IsWatchedObject(INamedDomainObject domainObject)
        {
            return this.watchedDomainObjects.Contains(domainObject);
        }

        /// <summary>
        /// A selection that clears, or that lands on a non-project object, raises nothing.
        /// </summary>
        private void UiFrameworkSelectedObjectChanged(object sender, EventArgs e)
        {
            var selectedObject = this.GetSelectedObject();
            if (selectedObject != null)
            {
                var args = new ChangedEventArgs
                {
                    Element = selectedObject,
                    ChangeType = ChangeType.SelectionChanged
                };
                this.FireChangedEvent(args);
            }
        }

        /// <summary>
        /// For each removed owner that has bound lists, detaches their handlers and drops the owner
        /// from domainObjectListDictionary; its entry in domainObjectListRepository is left in
        /// place.
        /// </summary>
        private void OnObjectStoreChanged(object sender, ObjectStoreChangeEventArgs e)
        {
            foreach (var removedDomainObject in e.RemovedDomainObjects)
            {
                if (removedDomainObject is INamedDomainObject && this.domainObjectListDictionary.ContainsKey(removedDomainObject as INamedDomainObject))
                {
                    foreach (var domainObjectList in this.domainObjectListDictionary[removedDomainObject as INamedDomainObject])
                    {
                        domainObjectList.ListChanged -= this.DomainObjectListChanged;
                        this.domainObjectListDictionary.Remove(removedDomainObject as INamedDomainObject);
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when the list is bound under the owner in both structures; the dictionary is
        /// matched by list instance, the repository by list name. Owners left with no lists are
        /// removed from each structure.
        /// </summary>
        private void RemoveBinding(INamedDomainObject domainObject, IDomainObjectList domainObjectList)
        {
            if (!this.domainObjectListDictionary.ContainsKey(domainObject))
            {
                return;
            }
            if (!this.domainObjectListDictionary[domainObject].Contains(domainObjectList))
            {
                return;
            }
            if (!this.domainObjectListRepository.ContainsKey(domainObject))
            {
                return;
            }
            if (!this.domainObjectListRepository[domainObject].ContainsKey(domainObjectList.Name))
            {
                return;
            }
            domainObjectList.ListChanged -= this.DomainObjectListChanged;
            this.domainObjectListDictionary[domainObject].Remove(domainObjectList);
            this.domainObjectListRepository[domainObject].Remove(domainObjectList.Name);
            if (this.domainObjectListDictionary[domainObject].Count == 0)
            {
                this.domainObjectListDictionary.Remove(domainObject);
            }
            if (this.domainObjectListRepository[domainObject].Count == 0)
            {
                this.domainObjectListRepository.Remove(domainObject);
            }
        }

        /// <summary>
        /// The snapshot is looked up by the list's own Context, so that must be the owner the list
        /// was bound with in BindDomainList.
        /// </summary>
        private void DomainObjectListChanged(object sender, ListChangedEventArgs e)
        {
            if (sender is IDomainObjectList)
            {
                var domainObjectList = sender as IDomainObjectList;
                var domainObject = domainObjectList.Context;
                var domainObjectListRepository = this.domainObjectListRepository[domainObjectList.Context][domainObjectList.Name];
                this.OnDomainObjectListChanged(domainObject as INamedDomainObject, domainObjectList, domainObjectListRepository, e);

                // The snapshot is replaced only after the event has fired, so this change's
                // handler sees the old contents and the next deletion sees the state after this
                // change.
                this.domainObjectListRepository[domainObjectList.Context][domainObjectList.Name] = DomainObjectsHelper.GetPropertyValue<IDomainObjectList>(domainObjectList.Context, domainObjectList.Name);
            }
        }
    }
}
