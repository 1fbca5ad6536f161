using System.ComponentModel;

namespace BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel.Entities
{
    /// <summary>
    /// Mode of rendering connectors.
    /// </summary>
    public enum ConnectorModes
    {
        /// <summary>
        /// Rendered fixed position.
        /// </summary>
        [Description("Fixed")]
        Fixed,

        /// <summary>
        /// Rendered fixed position during manipulation.
        /// </summary>
        [Description("Fixed Dynamic")]
        FixedDynamic,

        /// <summary>
        /// Rendered always at maximum distance.
        /// </summary>
        [Description("Dynamic")]
        Dynamic,

        /// <summary>
        /// Connectors for incoming and outgoing links.
        /// </summary>
        [Description("Both")]
        Both,

        InAndOut = Both
    }
}
