/*
 * Adds an active device to a catalog folder inside an object-store transaction. With no device
 * given, it creates a new one under a generated default name; with a device given, it adds that
 * device under a name made unique among its siblings' display names. Execute(catalog) stores the
 * catalog in the parent field, runs the inherited command execution and returns ActiveDevice,
 * which DoExecute replaces with the object the folder returns.
 */
using System;
using System.Linq;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;

namespace BelneVel.AtomsServices.Commands.Implementation
{
    public class AddActiveDeviceToCatalogCommand : CommandBase, IAddActiveDeviceToCatalogCommand 
    {
        #region fields
        /// <summary>
        /// Target folder set by Execute(catalog) and read by DoExecute, so it must be assigned
        /// before the command runs.
        /// </summary>
        private Syritia.ObjectStore.Model.IFolder parent;
        #endregion

        #region constructors
        public AddActiveDeviceToCatalogCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the ActiveDevice that will be assigned to the <see cref="IDeviceController"/> resulting from
        /// command execution.
        /// </summary>
        public IActiveDevice ActiveDevice { get; set; }
        #endregion

        #region methods
        /// <summary>
        /// Gets the name of the command. It is unique.
        /// </summary>
        public override string CommandName
        {
            get { return "AddActiveDeviceName"; }
        }

        public IActiveDevice Execute([NotNull] Syritia.ObjectStore.Model.ICatalog catalog)
        {
            if (catalog == null)
            {
                throw new ArgumentNullException("parent");
            }
            parent = catalog;
            Execute();

            return ActiveDevice;
        }

        protected override void DoExecute()
        {
            using (var transaction = new OsTrans(ObjectStore, "AddDevice"))
            {
                // Deferred LINQ query over the existing devices' display names; it is enumerated
                // only when GetUniqueName runs on it.
                var names = parent.GetChildren<IActiveDevice>().Select(device => device.DisplayName);

                var actualName = ActiveDevice == null
                    ? CreateNewDeviceName(parent)
                    : names.GetUniqueName(ActiveDevice.DisplayName, true, false, false);

                // ActiveDevice is overwritten with what AddNew or Add returns, so the property
                // ends up holding the folder's object.
                ActiveDevice = ActiveDevice == null
                    ? (IActiveDevice)parent.AddNew(typeof(IActiveDevice), actualName)
                    : (IActiveDevice)parent.Add((Syritia.ObjectStore.Model.IObject)ActiveDevice);

                ActiveDevice.SetDefaultName(actualName);
                // If any step above throws, the using block is left without reaching EndUpdate.
                transaction.EndUpdate();
            }
        }

        /// <summary>
        /// Uniqueness here is checked against the children's Name values, while a given device is
        /// checked against DisplayName values.
        /// </summary>
        private static string CreateNewDeviceName(Syritia.ObjectStore.Model.IComposite parentContext)
        {
            return parentContext.GetChildren<IActiveDevice>().Select(x => x.Name).GetUniqueName(Resources.DefaultDeviceName);
        }
        #endregion
    }
}
