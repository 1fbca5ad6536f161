/*
 * Adapts a component's signal behavior into a KRC signal whose names and start number stay in step
 * with that behavior. The constructor reads the initial values from the behavior. The name setters
 * and the start number write straight back into it, so edits persist on the component. Update
 * copies keys and values from the connectable signal wrappers and takes the KRC index from a
 * signal.
 */
using System;
using TelveVo.Create3D;
using LanviTix.FieldBus.Extensions;
using LanviTix.FieldBus.Behavior;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Sim.Interfaces;
using ISignal = LanviTix.FieldBus.Interfaces.ISignal;

namespace LanviTix.FieldBus.Sim.Implementation.Sim.Signal
{
    internal sealed class SimTechPacketSignal : SimComponentSignal, ISimTechPacketSignal
    {
        private readonly ISignalBehavior componentBehavior;
        private OptionValue fdtSignalName;
        private OptionValue krcSignalName;

        /// <summary>
        /// The data type is looked up from the behavior's KRC signal type name, and the name comes
        /// from the behavior cast to INamed.
        /// </summary>
        public SimTechPacketSignal(ISignalBehavior componentBehavior)
            : base(((INamed)componentBehavior).Name, DataTypeFactory.GetType(componentBehavior.KrcSignalTypeName))
        {
            this.componentBehavior = componentBehavior;
            KrcIoStartNumber = componentBehavior.KrcIoStartNumber;
            FdtSignalName = new OptionValue(componentBehavior.FdtSignalNameKey, componentBehavior.FdtSignalNameValue);
            KrcSignalName = new OptionValue(componentBehavior.KrcSignalNameKey, componentBehavior.KrcSignalNameValue);
            // Only Input direction marks the signal as an input; every other direction counts as
            // an output.
            if (componentBehavior.KrcDirection == SignalMapDirection.Input)
            {
                Input = true;
            }
            else
            {
                Input = false;
            }
        }

        public void Dispose() => componentBehavior?.Dispose();

        public override bool Input { get; }

        /// <summary>
        /// The setter stores the option locally and writes its key and value through to the
        /// behavior. The value is cast to string, so a value that is neither a string nor null
        /// throws.
        /// </summary>
        public OptionValue FdtSignalName
        {
            get => fdtSignalName;
            set
            {
                fdtSignalName = value;
                componentBehavior.FdtSignalNameKey = value.Key;
                componentBehavior.FdtSignalNameValue = (string)value.Value;
            }
        }

        /// <summary>
        /// This property has no backing field, so every read reflects the behavior's current
        /// number.
        /// </summary>
        public int KrcIoStartNumber
        {
            get => componentBehavior.KrcIoStartNumber;
            set => componentBehavior.KrcIoStartNumber = value;
        }

        public OptionValue KrcSignalName
        {
            get => krcSignalName;
            set
            {
                krcSignalName = value;
                componentBehavior.KrcSignalNameKey = value.Key;
                componentBehavior.KrcSignalNameValue = (string)value.Value;
            }
        }

        public ISimNode Node => componentBehavior.Node;

        /// <summary>
        /// The signal counts as used once either name option has a non-empty key.
        /// </summary>
        public bool IsUsed =>
            !String.IsNullOrEmpty(FdtSignalName.Key) ||
            !String.IsNullOrEmpty(KrcSignalName.Key);

        /// <summary>
        /// The direction chooses between the KRC digital input and output node types.
        /// </summary>
        public override NodeType NodeType => Input ? NodeType.Krc_Input_Digital : NodeType.Krc_Output_Digital;

        public void Update(IConnectableSignalWrapper connectableKrcSignal, IConnectableSignalWrapper connectableFdtSignal, ISignal krcSignal)
        {
            // Null wrappers produce options with a null key and value; if both are null, IsUsed
            // becomes false.
            KrcSignalName = new OptionValue(connectableKrcSignal?.Key, connectableKrcSignal?.Value);
            FdtSignalName = new OptionValue(connectableFdtSignal?.Key, connectableFdtSignal?.Value);
            KrcIoStartNumber = krcSignal.GetKrcIndex();
        }
    }
}
