using System;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.KrlSignalManager;
using BelneVel.AtomsServices.PropertiesNodeHandling;
using System.Linq.Expressions;

namespace BelneVel.AtomsServices.KrlSignalManager {
    /// <summary>
    /// A region on an option, stored under the SignalRegion node, with its signals as child nodes.
    /// </summary>
    internal class Region2 : CollectionPropertiesNodeModelBase<ISignal2>, IRegion2 {
        public Region2(IOptionDescription option) : this(@option.PropertiesRoot) {
            this.Option = option;
        }

        private Region2(IPropertiesNode node) : base(node, Constants.RegionRootPath) {
        }

        /// <summary>
        /// Adds a signal to this region or changes the signal with the same name.
        /// Throws an exception if a new signal is not within the region or overlaps another signal.
        /// </summary>
        /// <param name="name">Name of the signal</param>
        /// <param name="signalStart">Start of the signal range</param>
        /// <param name="signalEnd">End of the signal range</param>
        /// <param name="isInput">True, if the signal is an input</param>
        /// <returns>The added or changed signal</returns>
        public ISignal2 AddSignal(string name, int signalStart, int signalEnd, bool isInput) {
            // Only a new signal is validated. An existing signal with the same name is overwritten
            // directly.
            var temp = GetSignal(name) as Signal2;
            if (temp == null) {
                var t = CanAddOrChangeSignal(signalStart, signalEnd, isInput, name);
                if (!string.IsNullOrEmpty(t)) {
                    throw new InvalidOperationException(t);
                }
                // The sub-node is named after the signal. Name is also stored as a property, and
                // GetSignal matches on it.
                temp = (Signal2) AddSubNode(name);
            }
            temp.From = signalStart;
            temp.To = signalEnd;
            temp.Name = name;
            temp.IsInput = isInput;
            return temp;
        }

        /// <summary>
        /// Gets a signal by name or null if there is no signal with that name.
        /// </summary>
        /// <param name="signalName">The name of the signal to look for.</param>
        /// <returns>A signal object or null.</returns>
        public ISignal2 GetSignal(string signalName) {
            // The match is ordinal and case-sensitive. If names repeat, the first match wins.
            return this.FirstOrDefault(x => x.Name == signalName);
        }

        internal string CanAddOrChangeSignal(int signalStart, int signalEnd, bool isInput, string name) {
            var check = CheckIfInRegion(signalStart, signalEnd, isInput);
            if (!string.IsNullOrEmpty(check))
                return check;
            
            // When overlap is allowed, only the region bounds apply.
            if (SignalsMayOverlapInRegion) return null;
            
            // The signal with the same name is excluded so it cannot conflict with itself. Inputs
            // and outputs never conflict with each other.
            foreach (var aSignal in from aSignal in this.OfType<Signal2>() where name != aSignal.Name where isInput == aSignal.IsInput select aSignal) {
                check = CheckIfSignalsAreOverlapping(signalStart, signalEnd, aSignal);
                if (!string.IsNullOrEmpty(check)) {
                    return check;
                }
            }
            return null;
        }

        protected override ISignal2 CreateChildInstance(IPropertiesNode propertiesNode) {
            // Each child signal carries this region's Option.
            return new Signal2(Option, propertiesNode);
        }

        /// <summary>
        /// Checks if two sets of signals overlap
        /// </summary>
        private string CheckIfSignalsAreOverlapping(int signalStart, int signalEnd, Signal2 signal) {
            string reason = null;
            // The ranges are disjoint only if both new ends lie on the same side of the existing
            // range. Bounds are inclusive, e.g. an existing range 5 to 8 and a new range 8 to 10
            // overlap.
            if (signalStart < signal.From && signalEnd < signal.From) {
                return reason;
            }
            if (signalStart > signal.To && signalEnd > signal.To) {
                return reason;
            }
            // This also covers a new range that fully encloses the existing one, because its ends
            // lie on opposite sides.
            return string.Format(Resources.SignalIncludesOtherSignal, signal.Name);
        }

        /// <summary>
        /// Returns an error message if the given signal is not within the signal range of this region; otherwise null.
        /// </summary>
        private string CheckIfInRegion(int signalStart, int signalEnd, bool isInput) {
            if (isInput) {
                // The upper bound is start plus length, inclusive, e.g. InputStart 0 and
                // InputLength 8 accept 0 through 8.
                if (signalStart < InputStart || signalStart > InputStart + InputLength ||
                    signalEnd < InputStart || signalEnd > InputStart + InputLength) {
                    return string.Format("Signal not in region.");
                }
            } else {
                if (signalStart < OutputStart || signalStart > OutputStart + OutputLength ||
                    signalEnd < OutputStart || signalEnd > OutputStart + OutputLength) {
                    return string.Format("Signal not in region.");
                }
            }
            return null;
        }

        /// <summary>
        /// Gets or sets the name of the xRegion
        /// </summary>
        internal string Name {
            get {
                return GetProperty(() => Name);
            }
            set {
                SetProperty(() => Name, value);
            }
        }

        public int InputStart {
            get {
                return GetProperty(() => InputStart); 
            }
            set {
                SetProperty(()=>InputStart, value);
            }
        }

        public int InputLength {
            get {
                return GetProperty(() => InputLength); 
            }
            set {
                SetProperty(()=>InputLength, value);
            }
        }

        public int OutputStart {
            get {
                return GetProperty(() => OutputStart); 
            }
            set {
                SetProperty(()=>OutputStart, value);
            }
        }

        public int OutputLength {
            get {
                return GetProperty(() => OutputLength); 
            }
            set {
                SetProperty(()=>OutputLength, value);
            }
        }

        public IOptionDescription Option { get; private set; }

        public bool SignalsMayOverlapInRegion {
            get {
                return GetProperty(()=>SignalsMayOverlapInRegion);
            }
            set {
                SetProperty(() => SignalsMayOverlapInRegion, value);
            }
        }
    }
}
