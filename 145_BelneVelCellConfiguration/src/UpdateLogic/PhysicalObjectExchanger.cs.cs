/*
 * Maps the physical objects of a downloaded controller's cell to the matching objects of the
 * original controller, and to the objects later created in the current cell. The constructor
 * builds one ExchangedPhysicalObject per downloaded object and pairs it with the original found at
 * the same store path. SetCurrentDevices, ExchangeActiveDevices and AddPhysicalObject then fill in
 * Current, and GetCurrentObject reads it back. Every lookup goes through the same list and accepts
 * a downloaded, original or current object.
 */
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.Commands;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.CellConfiguration.UpdateLogic
{
    /// <summary>
    /// One row of the mapping: Original and Downloaded are fixed at construction, while Current
    /// stays null until an object from the current cell is assigned.
    /// </summary>
    internal class ExchangedPhysicalObject
    {
        public ExchangedPhysicalObject(IPhysicalObject original, IPhysicalObject downloaded)
        {
            Original = original;
            Downloaded = downloaded;
        }

        public IPhysicalObject Original { get; }

        public IPhysicalObject Downloaded { get; }
        
        public IPhysicalObject Current { get; set; }

        public override string ToString()
        {
            // Hash codes are appended so that objects sharing a display name can be told apart in
            // the output.
            var original = Original != null ? Original.DisplayName + "(" + Original.GetHashCode() + ")" : "null";
            var downloaded = Downloaded != null ? Downloaded.DisplayName + "(" + Downloaded.GetHashCode() + ")" : "null";
            var current = Current != null ? Current.DisplayName + "(" + Current.GetHashCode() + ")" : "null";
            return "Original: " + original + ", Downloaded: " + downloaded + ", Current: " + current;
        }
    }

    public class PhysicalObjectExchanger
    {
        private readonly IObjectStore objectStore;

        private readonly IAddPhysicalObjectToCellCommand addPhysicalObjectToCellCommand;

        private readonly IAddActiveDeviceToControllerCommand addActiveDeviceToControllerCommand;

        private readonly IDeviceController originalController;

        private readonly IDeviceController downloadedController;

        /// <summary>
        /// Filled once by the constructor; later calls add no rows and only set Current values.
        /// </summary>
        private readonly List<ExchangedPhysicalObject> exchangedList;

        public PhysicalObjectExchanger(
            [NotNull] IObjectStore objectStore,
            [NotNull] IAddPhysicalObjectToCellCommand addPhysicalObjectToCellCommand,
            [NotNull] IAddActiveDeviceToControllerCommand addActiveDeviceToControllerCommand,
            [CanBeNull] IDeviceController originalController,
            [NotNull] IDeviceController downloadedController)
        {          
            if (objectStore == null)
            {
                throw new ArgumentNullException(nameof(objectStore));
            }

            if (addPhysicalObjectToCellCommand == null)
            {
                throw new ArgumentNullException(nameof(addPhysicalObjectToCellCommand));
            }

            if (addActiveDeviceToControllerCommand == null)
            {
                throw new ArgumentNullException(nameof(addActiveDeviceToControllerCommand));
            }

            if (downloadedController == null)
            {
                throw new ArgumentNullException(nameof(downloadedController));
            }

            this.objectStore = objectStore;
            this.addPhysicalObjectToCellCommand = addPhysicalObjectToCellCommand;
            this.addActiveDeviceToControllerCommand = addActiveDeviceToControllerCommand;
            this.originalController = originalController;
            this.downloadedController = downloadedController;

            // ToList runs the lazy iterator right away, after the fields it reads are assigned,
            // and fixes the list so that later lookups do not query the object store again.
            exchangedList = BuildInitialExchangeList().ToList();
        }

        /// <summary>
        /// Each cell object that equals some row's Downloaded, Original or Current becomes that
        /// row's Current; objects without a row are skipped.
        /// </summary>
        public void SetCurrentDevices(ICell cell)
        {
            foreach (var current in cell.PhysicalObjects)
            {
                var downloaded = this.GetExchangeInfo(current);
                if (downloaded != null)
                {
                    downloaded.Current = current;
                }
            }
        }

        /// <summary>
        /// Each active device of the downloaded controller is added to the cell through the shared
        /// command. DisplayName is set before Execute, and PhysicalObject is read after it as the
        /// added object. That object is attached to currentController and stored as the row's
        /// Current. The cast throws if the object is not an IActiveDevice.
        /// </summary>
        public void ExchangeActiveDevices(IDeviceController currentController)
        {
            foreach (var activeDeviceToAdd in downloadedController.ActiveDevices)
            {
                this.addPhysicalObjectToCellCommand.DisplayName = activeDeviceToAdd.DisplayName;
                this.addPhysicalObjectToCellCommand.Execute(activeDeviceToAdd);

                this.addActiveDeviceToControllerCommand.Execute(currentController, (IActiveDevice)this.addPhysicalObjectToCellCommand.PhysicalObject);

                this.GetExchangeInfo(activeDeviceToAdd).Current = this.addPhysicalObjectToCellCommand.PhysicalObject;
            }
        }

        /// <summary>
        /// Returns null when value has no row, or when its row has no Current yet.
        /// </summary>
        public IPhysicalObject GetCurrentObject(IPhysicalObject value)
        {
            var downloaded = this.GetExchangeInfo(value);

            return downloaded?.Current;
        }

        /// <summary>
        /// Takes the same add steps as ExchangeActiveDevices but does not attach the result to a
        /// controller; the returned object is also stored as the downloaded row's Current.
        /// </summary>
        public IPhysicalObject AddPhysicalObject(IPhysicalObject downloaded)
        {
            this.addPhysicalObjectToCellCommand.DisplayName = downloaded.DisplayName;
            this.addPhysicalObjectToCellCommand.Execute(downloaded);
            var currentPhysicalObject = this.addPhysicalObjectToCellCommand.PhysicalObject;
            
            this.GetExchangeInfo(downloaded).Current = currentPhysicalObject;

            return currentPhysicalObject;
        }

        private static bool IsActiveDevice(IPhysicalObject physicalObject)
        {
            return physicalObject is IActiveDevice;
        }

        /// <summary>
        /// The parent cast throws when the controller's parent is not an ICell. Non-active objects
        /// are yielded whatever the controller, but active devices only when this controller lists
        /// them. A cell holding a fixture, robot A of this controller and robot B of another yields
        /// the fixture and A.
        /// </summary>
        private static IEnumerable<IPhysicalObject> GetPhysicalObjectsForController(IDeviceController controller)
        {
            var cell = (ICell)controller.Parent;
            foreach (var physicalObject in cell.PhysicalObjects)
            {
                if (IsActiveDevice(physicalObject))
                {
                    if (controller.ActiveDevices.Contains(physicalObject))
                    {
                        yield return physicalObject;
                    }
                }
                else
                {
                    yield return physicalObject;
                }
            }
        }

        /// <summary>
        /// Original stays null when no original controller was given. Otherwise it is looked up by
        /// the downloaded object's path relative to the downloaded controller, resolved against the
        /// original controller.
        /// </summary>
        private IEnumerable<ExchangedPhysicalObject> BuildInitialExchangeList()
        {
            var downloadedPhysicalObjects = PhysicalObjectExchanger.GetPhysicalObjectsForController(this.downloadedController);
            foreach (var downloaded in downloadedPhysicalObjects)
            {
                IPhysicalObject original = null;
                if (this.originalController != null)
                {
                    original = this.GetOriginalPhysicalObjectFromDownloaded(downloaded);
                }

                yield return new ExchangedPhysicalObject(original, downloaded);
            }
        }

        private IPhysicalObject GetOriginalPhysicalObjectFromDownloaded(IPhysicalObject downloaded)
        {
            var path = this.GetPath(this.downloadedController, downloaded);
            return this.GetDomainObject<IPhysicalObject>(this.originalController, path);
        }

        /// <summary>
        /// The as cast gives null when the resolved object is not a T.
        /// </summary>
        private T GetDomainObject<T>(IDomainObject relative, string path) where T : class, IDomainObject
        {
            return this.objectStore.DomainObjectManager.GetDomainObject(relative, path) as T;
        }

        private string GetPath(IDomainObject relative, IDomainObject domainObject)
        {
            return this.objectStore.DomainObjectManager.GetPath(relative, domainObject);
        }
        
        /// <summary>
        /// Checks Downloaded in every row first, then Original, then Current, and returns the first
        /// row that matches. An object that is Original in row 2 and Current in row 1 is therefore
        /// found as row 2's Original.
        /// </summary>
        private ExchangedPhysicalObject GetExchangeInfo(IPhysicalObject value)
        {
            if (value == null)
            {
                return null;
            }

            //tested value against downloaded
            var downloaded = this.exchangedList.FirstOrDefault(e => value.Equals(e.Downloaded));
            if (downloaded != null)
            {
                return downloaded;
            }

            //test value against original
            downloaded = this.exchangedList.FirstOrDefault(e => value.Equals(e.Original));
            if (downloaded != null)
            {
                return downloaded;
            }

            //test value against current
            return this.exchangedList.FirstOrDefault(e => value.Equals(e.Current));
        }
    }
}
