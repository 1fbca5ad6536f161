/*
 * Registers one global command that clears every signal group of the device controller found in
 * the active controller context, inside an object store transaction. Services are fetched through
 * the component's service provider on first use and cached in fields, and the context is looked up
 * by name from the UI framework. When the context holds no device controller the command does
 * nothing; otherwise a failure during clearing rolls the transaction back and rethrows.
 */
using System;
using System.Collections;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.SignalConnection.KrcIoAdapter
{
  public class ExtensionComponent : SyritiaComponent
  {
    private IAtomsServices atomsServices;
    private IContext context;
    private IUIFramework2 framework;
    private IObjectStore objectStore;

    public override IEnumerable Commands
    {
      get => new GlobalSyritiaCommand[1]
      {
        new GlobalSyritiaCommand("DeleteKrcSignals", new GlobalSyritiaCommand.ExecuteCommandMethod(this.DeleteKrcSignals))
      };
    }

    internal IAtomsServices AtomsServices => this.atomsServices ?? (this.atomsServices = this.GetService<IAtomsServices>());

    /// <summary>
    /// Not cached, so each read reflects whatever the context currently holds.
    /// </summary>
    internal IDeviceController DeviceController => this.Context.Value as IDeviceController;

    internal IObjectStore ObjectStore => this.objectStore ?? (this.objectStore = this.GetService<IObjectStore>());

    private IContext Context => this.context ?? (this.context = UIFramework.GetContext("BelneVel.ActiveDeviceController"));

    private IUIFramework2 UIFramework => this.framework ?? (this.framework = this.GetService<Syritia.UIFramework.IUIFramework2>());

    private void DeleteKrcSignals()
    {
      if (this.DeviceController == null)
        return;
      bool transaction = false;
      try
      {
        // The returned flag goes to both CommitTransaction and RollbackTransaction, so both act on
        // the same transaction decision.
        transaction = this.ObjectStore.CurrentTransactionDomain.StartTransactionIf("DeleteKrcSignals");
        ((IList) this.DeviceController.SignalGroups).Clear();
        this.ObjectStore.CurrentTransactionDomain.CommitTransaction(transaction);
      }
      catch (Exception)
      {
        this.ObjectStore.CurrentTransactionDomain.RollbackTransaction(transaction);
        throw;
      }
    }

    /// <summary>
    /// Casts the untyped service result; a service of another type throws InvalidCastException.
    /// </summary>
    private T GetService<T>() => (T) this.GetService(typeof (T));
  }
}
