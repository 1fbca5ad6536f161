/*
 * Models one named signal as a properties node that holds its From and To bounds, its direction
 * flag and its name. Each value is read and written through the base class's expression-keyed
 * accessors. Region2 creates these objects for its child nodes and checks the bounds against its
 * own ranges and against other signals before AddSignal writes them.
 */
using BelneVel.AtomsServices.Interfaces.KrlSignalManager;
using BelneVel.AtomsServices.PropertiesNodeHandling;
using System.Linq.Expressions;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.KrlSignalManager {
    internal class Signal2 : PropertiesNodeModelBase, ISignal2 {
        /// <summary>
        /// Option is the owning option description and is passed in by Region2 for each child node.
        /// </summary>
        public Signal2(IOptionDescription option, IPropertiesNode node) : base(node) {
            this.Option = option;
        }

        /// <summary>
        /// Region2 treats From and To as inclusive. With an input range starting at 10 with length
        /// 5, From 10 and To 15 fit. A signal ending where another same-direction signal starts
        /// counts as overlapping.
        /// </summary>
        public int From {
            get {
                return GetProperty(() => From);
            }
            set {
                SetProperty(() => From, value);
            }
        }

        public bool IsInput {
            get {
                return GetProperty(() => IsInput);
            }
            set {
                SetProperty(() => IsInput, value);
            }
        }

        public IOptionDescription Option { get; private set; }

        public int To {
            get {
                return GetProperty(() => To);
            }
            set {
                SetProperty(() => To, value);
            }
        }

        public string Name {
            get {
                return GetProperty(() => Name);
            }
            set {
                SetProperty(() => Name, value);
            }
        }
    }
}
