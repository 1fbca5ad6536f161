/*
 * Wraps a frame feature that belongs to a safety tool component and carries that tool's number and
 * controller id. One factory adds a new frame under a tool wrapper's root feature. The other
 * rebuilds the wrapper from an existing frame by reading its parent tool component.
 */
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.Contracts.SimComponents
{
    public class SafetyToolTcpFeature : SafetyComponentFeature, ISafetyToolTcpFeature
    {
        private SafetyToolTcpFeature(uint toolNumber, string controllerId, IFrameFeature visualObject) : base(controllerId, visualObject)
        {
            this.ToolNumber = toolNumber;
        }

        /// <inheritdoc />
        public uint ToolNumber { get; }

        public static ISafetyToolTcpFeature Create(ISafetyToolComponent component)
        {
            // Creates a new frame every time; it does not look for existing frames.
            var newToolTcpFeature = component.VisualObject.RootNode.RootFeature.CreateFeature<IFrameFeature>();
            return new SafetyToolTcpFeature(component.ToolNumber, component.ControllerId, newToolTcpFeature);
        }

        public static ISafetyToolTcpFeature Create(IFrameFeature feature)
        {
            // The parent must exist and be a Tool-type component. SafetyToolComponent.Create then
            // throws if the parent lacks the other required tags.
            if (!feature.TryGetParentComponent(out var parent)
                || !parent.IsOfType(SafetySimComponentTypes.Tool))
            {
                throw new System.ArgumentException("The given feature has no parent component valid for this operation.", nameof(feature));
            }

            // Building a tool wrapper here also subscribes to the parent's visibility events when
            // the parent is valid.
            var parentToolComponent = SafetyToolComponent.Create(parent);
            return new SafetyToolTcpFeature(parentToolComponent.ToolNumber, parentToolComponent.ControllerId, feature);
        }
    }
}
