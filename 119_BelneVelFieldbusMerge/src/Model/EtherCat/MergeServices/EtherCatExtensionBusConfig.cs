/*
 * Wraps a DTM tree node to read its EtherCAT stack options once at construction and to save
 * options back through the node's encapsulation.
 */
using BelneVel.Dtms.Common.Interfaces.EtherCat;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeServices
{
    public class EtherCatExtensionBusConfig : IEtherCatExtensionBusConfig
    {
        private readonly IDtmTreeNodeProxy dtmNode;

        /// <summary>
        /// The node must be an IDtmTreeNodeProxy and its encapsulation an IEtherCatStack, or the
        /// casts throw; Initialize runs before the encapsulation is read.
        /// </summary>
        internal EtherCatExtensionBusConfig(IActiveDtmTreeNode dtm)
        {
            dtmNode = (IDtmTreeNodeProxy)dtm;
            dtmNode.Initialize();
            var encapsulation = (IEtherCatStack)dtmNode.GetEncapsulation();
            StackOptions = encapsulation.GetStackOptions();
        }

        public IEtherCatStackOptions StackOptions { get; }
        public void Save(IEtherCatStackOptions source)
        {
            var config = this.dtmNode.GetEncapsulation() as IEtherCatStack;
            // Nothing is saved when the encapsulation is not an IEtherCatStack.
            config?.Save(source);
        }

    }

}
