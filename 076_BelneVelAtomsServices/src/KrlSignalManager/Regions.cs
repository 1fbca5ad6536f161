/*
 * Provides the technology regions of one device controller, with at most one region per active
 * device, stored under a Signals node in that device's properties. Adding a region checks that the
 * device belongs to the controller, creates both signal paths inside an object store transaction,
 * and then sets the overlap flag, file and name. Removing a region deletes the whole Signals node.
 * Lookups and enumeration build a fresh Region each time and keep it only if both paths exist, so
 * the results always reflect the current node state.
 */
using System;
using System.Collections.Generic;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.KrlSignalManager;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.AtomsServices.KrlSignalManager
{
    /// <summary>
    /// Provides signal regions for different devices
    /// </summary>
    internal class Regions : IRegions
    {
        /// <summary>
        /// Every membership check and enumeration works on this controller's active devices.
        /// </summary>
        private readonly IDeviceController controller = null;

        public Regions(IDeviceController controller)
        {
            this.controller = controller;
        }

        public IRegion AddTechnologyRegion(IActiveDevice device,string name, bool signalsMayOverlapInRegion, string fileName)
        {
            using (var ostrans = new OsTrans(device)) {
                if (device == null)
                    throw new ArgumentNullException("device");

                // A device from another controller is rejected, so new regions can only appear
                // where GetEnumerator will find them.
                if (!controller.ActiveDevices.Contains(device))
                    throw new InvalidOperationException(
                        "The device has to belong to the given controller.");

                // Passing this as the region list lets the region's signal collections see the
                // controller's other regions.
                Region region = new Region(device, this);
                // For a device that already has a region, this keeps the existing signal lists,
                // and the lines below only overwrite the flag, file and name.
                region.EnsureNodes();
                region.SignalsMayOverlapInRegion = signalsMayOverlapInRegion;
                region.File = fileName;
                region.Name = name;
                // An exception in the steps above skips EndUpdate before the using block disposes
                // the transaction.
                ostrans.EndUpdate();
                return region;
            }
        }
        public IRegion GetRegion(IActiveDevice device)
        {
            if (IsTechnologyRegionExisting(device))
            {
                return new Region(device, this);
            } else
            {
                return null;
            }
        }
        public bool IsTechnologyRegionExisting(IActiveDevice device)
        {
            return new Region(device, this).HasNodes();
        }
        public void RemoveTechnologyRegion(IActiveDevice device)
        {
            using (var ostrans = new OsTrans(controller)) {
                // Removing the shared Signals parent deletes both the input and output lists in
                // one step.
                device.PropertiesRoot.Nodes["Signals"].Remove();
                ostrans.EndUpdate();
            }
        }

        public IEnumerator<IRegion> GetEnumerator() {
            foreach (IActiveDevice activeDevice in controller.ActiveDevices)
            {
                // A new wrapper is built for each device, so regions created or removed since the
                // last pass are reflected.
                Region region = new Region(activeDevice, this);
                if (region.HasNodes())
                {
                    yield return region;
                }
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
