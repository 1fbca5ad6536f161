using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.KrlSignalManager;
using Syritia.Components;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.AtomsServices.PropertiesNodeHandling;

namespace BelneVel.AtomsServices.KrlSignalManager {
    /// <summary>
    /// The class that implements <see cref="IKrlSignalManager"/>.
    /// </summary>
    public class KrlSignalManagerComponent : SyritiaComponent, IKrlSignalManager {
        /// <summary>
        /// Gets a readonly signal manager for a device controller.
        /// </summary>
        public IRegions GetSignalManagerFor(IDeviceController controller) {
            return new Regions(controller);
        }

        /// <inherit-doc/>
        public string CanAddRegion(IOptionDescription option,
            int inputStart, int inputLenght,
            int outputStart, int outputLength) {
            // The option's parent must be a device controller, otherwise the cast throws
            // InvalidCastException.
            var controller = (IDeviceController)option.Parent;
            foreach (var region in GetAllRegions(controller)) {
                if (Equals(region.Option, option)) {
                    continue;
                }
                // Each end is start plus length, e.g. start 10 with length 4 gives end 14. Both
                // ends count as inside, so ranges that only touch still collide.
                string temp = CheckIfInRegion(region,
                    inputStart, inputStart + inputLenght,
                    outputStart, outputStart + outputLength);
                if (temp != null) {
                    return temp;
                }
            }
            // Null means no conflict. Only the first conflict found is reported.
            return null;
        }

        /// <summary>
        /// Adds a new region to the option. If the region already exists it will be changed.
        /// An exception is throws if the region overlaps with another region.
        /// </summary>
        public IRegion2 AddOrEditRegion(IOptionDescription option, bool signalsMayOverlapInRegion, int inputStart, int inputLength, int outputStart, int outputLength) {
            // Validation runs before the transaction is opened, so a conflict leaves the store
            // untouched.
            var test = CanAddRegion(option, inputStart, inputLength, outputStart, outputLength);
            if (!string.IsNullOrEmpty(test)) {
                throw new InvalidOperationException(test);
            }
            using (var ost = new OsTrans(option.PropertiesRoot)) {
                try {
                    if (TryEnsureRegionsNode(option)) {
                        return new Region2(option) {
                            InputStart = inputStart,
                            InputLength = inputLength,
                            OutputStart = outputStart,
                            OutputLength = outputLength,
                        };
                    }
                    // Null is returned when the option has no properties root.
                    return null;
                } finally {
                    // EndUpdate runs even when creation throws, so the update is always closed.
                    ost.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Removes a region from the given option.
        /// </summary>
        public void RemoveRegion(IOptionDescription option) {
            using (var t = new OsTrans(option.PropertiesRoot)) {
                try {
                    // Removing a region that does not exist does nothing.
                    if (option.PropertiesRoot.ContainsNode(Constants.RegionRootPath)) {
                        option.PropertiesRoot.GetNode(Constants.RegionRootPath).Remove();
                    }
                } finally {
                    t.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Gets the regions root on the given option or null if it is not present.
        /// </summary>
        public IRegion2 GetRegion(IOptionDescription option) {
            if (option.PropertiesRoot.ContainsNode(Constants.RegionRootPath)) {
                return new Region2(option);
            }
            return null;
        }

        /// <summary>
        /// Gets all regions of the given controller.
        /// </summary>
        public IEnumerable<IRegion2> GetAllRegions(IDeviceController controller) {
            // Options without a properties root are skipped because they cannot hold a region
            // node.
            foreach (var option in from o in controller.Options
                     where o.PropertiesRoot != null
                     select o) {
                if (option.PropertiesRoot.ContainsNode(Constants.RegionRootPath)) {
                    // Evaluated lazily, so each enumeration creates new Region2 objects that read
                    // the current node values.
                    yield return new Region2(option);
                }
            }
        }

        /// <summary>
        /// Ensures that there is a properties node on the given option on which a region can attach.
        /// </summary>
        /// <param name="option">The option to attach to.</param>
        /// <returns>True, if the node was present or could be created.</returns>
        private bool TryEnsureRegionsNode(IOptionDescription option) {
            // With no properties root nothing can be created, so callers return null instead of
            // throwing.
            if (option.PropertiesRoot == null) {
                return false;
            }
            if (!option.PropertiesRoot.ContainsNode(Constants.RegionRootPath)) {
                option.PropertiesRoot.CreateNode(Constants.RegionRootPath);
            }
            return true;
        }

        /// <inherit-doc/>
        public ISignal2 AddOrEditSignal(IOptionDescription option, string name, int from, int to, bool isInput) {
            using (var ost = new OsTrans(option.PropertiesRoot)) {
                try {
                    if (TryEnsureRegionsNode(option)) {
                        Region2 region = new Region2(option);
                        // AddSignal throws InvalidOperationException for a new signal outside the
                        // region or overlapping another signal. The finally block still ends the
                        // update.
                        return region.AddSignal(name, @from, to, isInput);
                    }
                    return null;
                } finally {
                    ost.EndUpdate();
                }
            }
        }
        
        public IEnumerable<ISignal2> GetSignals(IOptionDescription option) {
            // In an iterator, these checks run on the first MoveNext, not when the method is
            // called.
            if (option.PropertiesRoot == null) {
                yield break;
            }
            if (!option.PropertiesRoot.ContainsNode(Constants.RegionRootPath)) {
                yield break;
            }
            Region2 reg = new Region2(option);
            foreach (var signal2 in reg) {
                yield return signal2;
            }
        }

        /// <summary>
        /// Checks if a region specified by the parameters overlaps with another region.
        /// </summary>
        /// <returns>An error message if the ranges overlap with the given region; otherwise <c>null</c>.</returns>
        private string CheckIfInRegion(IRegion2 region, int inputStart, int inputEnd, int outputStart, int outputEnd) {
            // Region ends are inclusive, e.g. input start 0 with length 8 covers 0 through 8.
            int in1 = region.InputStart + region.InputLength;
            int out1 = region.OutputStart + region.OutputLength;

            if (inputStart <= in1 && inputEnd >= region.InputStart) {
                return
                    string.Format(
                        "The inputs overlap with another region ('{0}').", region.Option.DisplayName);
            }
            // Inputs are checked first, so when both ranges overlap only the input message is
            // returned.
            if (outputStart <= out1 && outputEnd >= region.OutputStart) {
                return
                    string.Format(
                        "The outputs overlap with another region ('{0}').", region.Option.DisplayName);
            }
            return null;
        }
    }
}
