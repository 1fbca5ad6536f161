// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>Published when the user starts dragging a manipulator in the 3D view.</summary>
    public partial class BeginInteractionMessage
    {
        public BeginInteractionMessage(IManipulationTarget target)
        {
            Target = target;
        }

        public IManipulationTarget Target { get; }

        /// <summary>What the interaction does with the target.</summary>
        public InteractionAction Action { get; set; }
    }
}
