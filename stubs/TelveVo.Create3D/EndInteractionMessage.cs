// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>Published when the user releases a manipulator in the 3D view.</summary>
    public partial class EndInteractionMessage
    {
        public EndInteractionMessage(IManipulationTarget target)
        {
            Target = target;
        }

        public IManipulationTarget Target { get; }

        /// <summary>What the interaction did with the target.</summary>
        public InteractionAction Action { get; set; }
    }
}
