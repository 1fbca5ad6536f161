/*
 * Keeps the services that belong to a single device controller and builds each of them only on
 * first request. The connection manager and the MADA services object are cached in fields and
 * reused on later calls. The owning factory and the service provider passed to the constructor
 * supply their dependencies. Disposing, whether explicit or through the finalizer, marks the
 * object disposed; the cached objects that exist and implement IDisposable are disposed only on
 * the explicit path.
 */
using System;

using JetBrains.Annotations;

using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;
using BelneVel.MadaConfiguration.Connections;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;

using Syritia.ObjectStore;

using BelneVel.MadaConfiguration.FileGenerators;

namespace BelneVel.MadaConfiguration
{
    internal class MadaDeviceControllerInfo : IDisposable
    {
        private readonly IDeviceController deviceController;
        private readonly IMadaServicesFactory owner;
        private readonly IServiceProvider serviceProvider;
        private bool disposed;

        private IMadaConnectionManager madaConnectionManager;
        private IMadaServices madaServices;
        /// <summary>
        /// Filled lazily by the ObjectStore property and shared with the connection manager.
        /// </summary>
        private IObjectStore objectStore;

        public MadaDeviceControllerInfo(
            [NotNull] IMadaServicesFactory owner,
            [NotNull] IServiceProvider serviceProvider,
            [NotNull] IDeviceController deviceController)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            if (serviceProvider == null)
            {
                throw new ArgumentNullException("serviceProvider");
            }
            if (deviceController == null)
            {
                throw new ArgumentNullException("deviceController");
            }
            this.owner = owner;
            this.serviceProvider = serviceProvider;
            this.deviceController = deviceController;
        }

        /// <summary>
        /// Passes false so the finalizer never touches the cached managed objects, which may
        /// already have been finalized.
        /// </summary>
        ~MadaDeviceControllerInfo()
        {
            this.Dispose(false);
        }

        public IObjectStore ObjectStore
        {
            get
            {
                // If the provider has no IObjectStore, the field stays null and the lookup runs
                // again on the next access.
                return
                  this.objectStore ??
                  (this.objectStore =
                    this.serviceProvider.GetService(typeof(IObjectStore)) as IObjectStore);
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public IMadaConnectionManager GetConnectionManager()
        {
            if (this.madaConnectionManager == null)
            {
                // Built once per controller; later calls return this same instance. The connection
                // creator gets its object store straight from the provider, while the manager gets
                // the cached ObjectStore property.
                this.madaConnectionManager =
                  new MadaConnectionManager(
                    this.deviceController,
                    this.serviceProvider.GetServiceSafe<IMadaServicesFactory>(),
                    new MadaConnectionCreator(
                      this.serviceProvider.GetServiceSafe<IObjectStore>()),
                    this.serviceProvider.GetService<IBusSynchronization>(),
                    this.serviceProvider.GetServiceSafe<ITransactionService>(),
                    this.ObjectStore);
            }

            return this.madaConnectionManager;
        }

        public IMadaServices GetMadaServices()
        {
            // A new context is built on every call, but it is used only while madaServices is
            // still null. The cached MadaServices keeps the context from the first call.
            var ctx = new ViewModel.WorkVisualEnvironmentContext(this.deviceController);
            return
              this.madaServices ??
              (this.madaServices =
                new MadaServices(
                  this.owner,
                  ctx,
                  this.serviceProvider,
                  new KinematicMachineServicesFactory(
                    ctx,
                    this.owner),
                  this.deviceController));
        }

        protected virtual void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls a no-op.
            if (this.disposed)
            {
                return;
            }
            if (disposing)
            {
                // Each cached object is disposed only if it was created and implements
                // IDisposable.
                if (this.madaConnectionManager != null
                    && this.madaConnectionManager is IDisposable)
                {
                    ((IDisposable)this.madaConnectionManager).Dispose();
                }
                if (this.madaServices != null
                    && this.madaServices is IDisposable)
                {
                    ((IDisposable)this.madaServices).Dispose();
                }
            }
            // Set on both paths, so a later explicit Dispose after finalization does nothing.
            this.disposed = true;
        }
    }
}
