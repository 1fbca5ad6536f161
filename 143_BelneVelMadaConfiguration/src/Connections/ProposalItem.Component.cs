using BelneVel.Atoms.Device;

namespace BelneVel.MadaConfiguration.Connections
{
    public abstract partial class ProposalItem
    {
        /// <summary>
        /// The controller component of a component row; null for controller rows.
        /// </summary>
        public IControllerComponent Component => (this as ProposalComponentItem)?.Component;
    }
}
