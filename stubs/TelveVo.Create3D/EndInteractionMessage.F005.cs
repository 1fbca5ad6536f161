// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial class EndInteractionMessage
    {
        /// <summary>What the interaction did with the target.</summary>
        public InteractionAction Action { get; set; }
    }
}
