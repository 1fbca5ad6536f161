/*
 * Wraps a domain object as a tree node for a structure provider, exposing the object and its
 * parent to the base node and keeping its children in a private list. While the node is assigned
 * to a tag, each property change of the domain object is re-raised as the node's own change
 * through one cached handler, which is detached again on unassignment.
 */
namespace BelneVel.TreeViews
{
  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using Syritia.ObjectStore.DomainObjects;
  using Syritia.ObjectStoreUI.StructureProvider;

  [SuppressMessage("Microsoft.Maintainability", "CA1506: Es ist unwahrscheinlich, dass der Code einfach zu warten ist.")]
  [SuppressMessage("Microsoft.Design", "CA1033: Generische Interfaces wie 'IList<T>' müssen von Typen abgeleitet werden, die für Benutzer sichtbar sind.")]
  internal class BaseNode<T> : NodeObject
    where T : IDomainObject
  {
    private readonly T domainObject;
    /// <summary>
    /// Starts with room for ten entries and reaches the base class through InnerList.
    /// </summary>
    private readonly List<object> innerList;
    /// <summary>
    /// Created on first assignment and then reused, so the very same delegate instance can later be
    /// removed from the event.
    /// </summary>
    private PropertyChangedEventHandler propertyChangedHandler;

    public BaseNode(IStructureProvider provider, T domainObject)
      : base(provider)
    {
      this.domainObject = domainObject;
      this.innerList = new List<object>(10);
    }

    public T DomainObject
    {
      get
      {
        return this.domainObject;
      }
    }

    public override object Object
    {
      get
      {
        return this.domainObject;
      }
    }

    public override object Parent
    {
      get
      {
        IDomainObject domainObject = this.domainObject;

        // A null domain object yields a null parent rather than throwing.
        return (domainObject != null) ? domainObject.Parent : null;
      }
    }

    protected override IList InnerList
    {
      get
      {
        return this.innerList;
      }
    }

    protected override void OnAssignedToTag()
    {
      INotifyPropertyChanged notifyDomainObject = this.DomainObject as INotifyPropertyChanged;

      if (notifyDomainObject != null)
      {
        // Forwards every property change of the domain object as raised by this node, so the tree
        // view refreshes it. The handler is removed when the node is unassigned from the tag.
        if (this.propertyChangedHandler == null)
        {
          this.propertyChangedHandler = (sender, e)
            => base.OnPropertyChanged(this, e); // notify TWV
        }

        // Removing before adding keeps repeated assignments from subscribing twice, which would
        // raise every change more than once.
        notifyDomainObject.PropertyChanged -= this.propertyChangedHandler;
        notifyDomainObject.PropertyChanged += this.propertyChangedHandler;
      }
    }

    protected override void OnUnassignedFromTag()
    {
      INotifyPropertyChanged notifyDomainObject = this.DomainObject as INotifyPropertyChanged;

      // A node that was never assigned has no handler, so nothing is detached.
      if (notifyDomainObject != null && this.propertyChangedHandler != null)
      {
        notifyDomainObject.PropertyChanged -= this.propertyChangedHandler;
      }
    }
  }
}
