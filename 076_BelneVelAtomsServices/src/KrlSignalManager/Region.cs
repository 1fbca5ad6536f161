/*
 * Models a technology region stored in a device's properties node. Its File, Name and
 * SignalsMayOverlapInRegion values are read and written through the base class's expression-keyed
 * accessors. The input and output signal lists are created lazily under two fixed paths that share
 * a Signals parent, and they receive the controller's region list. A region exists only when both
 * paths are present: EnsureNodes creates them and HasNodes checks for them, and Regions relies on
 * both. Two regions are equal when they wrap the same node.
 */
using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.KrlSignalManager;
using BelneVel.AtomsServices.PropertiesNodeHandling;
using System.Linq.Expressions;
using BelneVel.Atoms;
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.AtomsServices.KrlSignalManager
{
    /// <summary>
    /// Contains all signals between easy kckient and the VM
    /// </summary>
    internal class Region : PropertiesNodeModelBase, IRegion
    {
        /// <summary>
        /// This is set only by the device constructor; the node-only constructor leaves it null,
        /// and that null is then passed to the Signals collections.
        /// </summary>
        private readonly IEnumerable<IRegion> allRegions;

        /// <summary>
        /// Both paths sit under the same Signals parent, so removing that parent in Regions drops
        /// both lists at once.
        /// </summary>
        public const string inputSignalsString = "Signals/InputSignals";
        public const string outputSignalsString = "Signals/OutputSignals";

        /// <summary>
        /// Each field is cached on first access to Inputs or Outputs, so one region instance hands
        /// out a single Signals object per direction.
        /// </summary>
        private ISignals inputs;
        private ISignals outputs;

        public Region(IActiveDevice device, IEnumerable<IRegion> allRegions) : this(device.PropertiesRoot) {
            this.allRegions = allRegions;
        }

        public Region(IPropertiesNode node) : base(node)
        {
        }

        public string File
        {
            get
            {
                return GetProperty(() => File);
            } set
            {
                SetProperty(() => File, value);
            }
        }

        public string Name
        {
            get
            {
                return GetProperty(() => Name);
            } set
            {
                SetProperty(() => Name, value);
            }
        }

        public ISignals Inputs
        {
            get { 
                // The final true marks this collection as inputs; Outputs passes false for the
                // same constructor.
                return inputs ?? (inputs = new Signals(Node, inputSignalsString, this, allRegions, true)); 
            }
        }

        public ISignals Outputs
        {
            get
            {
                return outputs ?? (outputs = new Signals(Node, outputSignalsString, this, allRegions, false));
            }
        }

        public bool SignalsMayOverlapInRegion
        {
            get
            {
                return GetProperty(() => SignalsMayOverlapInRegion);
            } set
            {
                SetProperty(() => SignalsMayOverlapInRegion, value);
            }
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Region);
        }

        public bool Equals(Region other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Regions builds a new Region on every call, so equality has to compare the wrapped
            // node rather than the instance.
            return Equals(other.Node, Node);
        }

        public override int GetHashCode()
        {
            if (allRegions == null) 
                return 0;

            return Node.GetHashCode();
        }

        /// <summary>
        /// Only missing paths are created, so calling this on an existing region keeps its signal
        /// lists untouched.
        /// </summary>
        internal void EnsureNodes()
        {
            if (!Node.ContainsNode(inputSignalsString))
                Node.CreateNode(inputSignalsString);
            if (!Node.ContainsNode(outputSignalsString))
                Node.CreateNode(outputSignalsString);
        }

        /// <summary>
        /// A device holding only one of the two paths does not count as having a region and is
        /// skipped by Regions.
        /// </summary>
        internal bool HasNodes()
        {
            return Node.ContainsNode(outputSignalsString)
                && Node.ContainsNode(inputSignalsString);
        }
    }
}
