namespace BelneVel.AtomsServices.CellServices
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;

  using Syritia.ObjectStore.DomainObjects;

  using BelneVel.Atoms.KinematicMachine;
  using BelneVel.Atoms.PhysicalObject;

  /// <summary>
  /// Notifies changes on registered lists of physical objects and kinematic machines.
  /// </summary>
  internal class GeometricChangesNotifier : IDisposable
  {
    /// <summary>
    /// The registered list.
    /// </summary>
    private readonly IList<IDomainObjectList> registeredLists;

    /// <summary>
    /// A value indicating whether this instance has been disposed.
    /// </summary>
    private bool disposed;

    /// <summary>
    /// Initializes a new instance of the <see cref="GeometricChangesNotifier"/> class.
    /// </summary>
    /// <param name="physicalObjects">The physical objects.</param>
    public GeometricChangesNotifier(IEnumerable<IPhysicalObject> physicalObjects)
    {
      this.registeredLists = new List<IDomainObjectList>();
      this.RefreshPhysicalObjects(physicalObjects);
    }

    /// <summary>
    /// Dispose(false) does nothing, so the finalizer never touches the registered lists.
    /// </summary>
    ~GeometricChangesNotifier()
    {
      if (!this.disposed)
      {
        this.Dispose(false);
      }

      this.disposed = true;
    }
    
    /// <summary>
    /// Occurs when geometric position or orientation changed.
    /// </summary>
    public event ListChangedEventHandler GeometricChanged;
    
    /// <summary>
    /// The dispose.
    /// </summary>
    public void Dispose()
    {
      if (!this.disposed)
      {
        this.Dispose(true);
      }

      this.disposed = true;
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The refresh physical objects.
    /// </summary>
    /// <param name="physicalObjects">
    /// The physical objects.
    /// </param>
    public void RefreshPhysicalObjects(IEnumerable<IPhysicalObject> physicalObjects)
    {
      // Every earlier registration is removed first, so repeated refreshes never subscribe to a
      // list twice.
      foreach (IDomainObjectList registeredList in this.registeredLists)
      {
        registeredList.ListChanged -= this.OnListChanged;
      }

      this.registeredLists.Clear();

      // Null means detach only; Dispose uses this to drop all registrations.
      if (physicalObjects == null)
      {
        return;
      }

      // Two lists per object and a third for kinematic machines: three objects, one of them a
      // kinematic machine, give seven registered lists.
      foreach (IPhysicalObject physicalObject in physicalObjects)
      {
        IDomainObjectList list = physicalObject.GeometricStates;
        list.ListChanged += this.OnListChanged;
        this.registeredLists.Add(list);

        list = physicalObject.GeometricFrames;
        list.ListChanged += this.OnListChanged;
        this.registeredLists.Add(list);

        IKinematicMachine kinMachine = physicalObject as IKinematicMachine;
        if (kinMachine != null)
        {
          list = kinMachine.MotionMasters;
          list.ListChanged += this.OnListChanged;
          this.registeredLists.Add(list);
        }
      }
    }

    /// <summary>
    /// Raises the <see cref="GeometricChanged"/> event.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="args">The arguments.</param>
    protected virtual void OnGeometricChanged(object sender, ListChangedEventArgs args)
    {
      ListChangedEventHandler handler = this.GeometricChanged;
      if (handler != null)
      {
        handler(sender, args);
      }
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources
    /// </summary>
    /// <param name="disposing">
    /// Set to <c>true</c> when called from <see cref="Dispose()"/>.
    /// Set to <c>false</c> when called from the finalizer <see cref="Finalize"/>.
    /// </param>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Detaching from every list releases this notifier from the physical objects.
        this.RefreshPhysicalObjects(null);
      }
    }

    /// <summary>
    /// The on geometric changed.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The e.
    /// </param>
    private void OnListChanged(object sender, ListChangedEventArgs e)
    {
      // The changed list is passed on as the sender.
      this.OnGeometricChanged(sender, e);
    }
  }
}
