using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using System;
using System.Linq;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.Contracts.SimComponents
{
    /// <summary>
    /// Wrapper for a frame feature marking one corner of the cell space, identified by its corner
    /// id.
    /// </summary>
    public class SafetyCellSpaceCornerFeature : SafetyComponentFeature, ISafetyCellSpaceCornerFeature
    {
        /// <summary>
        /// The name for the property that contains the corner id.
        /// </summary>
        public static readonly string CornerIdPropertyName = "CornerId";

        /// <summary>
        /// Initializes a new instance of <see cref="SafetyCellSpaceCornerFeature"/>.
        /// </summary>
        private SafetyCellSpaceCornerFeature(uint cornerId, string controllerId, IFrameFeature visualObject) : base(
            controllerId, visualObject)
        {
            CornerId = cornerId;
        }

        /// <summary>
        /// Gets the corner number of the corner feature.
        /// </summary>
        public uint CornerId { get; }

        /// <summary>
        /// Creates a new instance of the feature.
        /// </summary>
        public static ISafetyCellSpaceCornerFeature Create(uint cornerId, ISafetyCellSpaceComponent component)
        {
            var cornerFeature = component.VisualObject.RootNode.RootFeature.CreateFeature<IFrameFeature>();
            // The id is stored as an int property in the scene so that Create(IFrameFeature) can
            // read it back.
            var cornerIdProperty = CreateInvisibleProperty(CornerIdPropertyName, typeof(int), cornerFeature);
            cornerIdProperty.Value = (int) cornerId;

            return new SafetyCellSpaceCornerFeature(cornerId, component.ControllerId, cornerFeature);
        }

        /// <summary>
        /// Creates a new instance using an existing <see cref="IFrameFeature"/>.
        /// </summary>
        public static ISafetyCellSpaceCornerFeature Create(IFrameFeature feature)
        {
            // The corner id property and a parent component are both required, or
            // ArgumentException is thrown.
            if (!feature.PropertyNames.Contains(CornerIdPropertyName) ||
                !feature.TryGetParentComponent(out var parent))
                throw new ArgumentException("The given feature has no parent component valid for this operation.", nameof(feature));

            var cornerId = Convert.ToUInt32(feature.GetProperty(CornerIdPropertyName).Value);
            // Throws when the parent is not a cell space component.
            var component = SafetyCellSpaceComponent.Create(parent);
            return new SafetyCellSpaceCornerFeature(cornerId, component.ControllerId, feature);
        }
    }
}
