using System.ComponentModel;

namespace BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel
{
    /// <summary>
    /// Selection of different types.
    /// </summary>
    public enum EntityTypes
    {
        /// <summary>
        /// Description of circle type.
        /// </summary>
        [Description("Circle")]
        Circle,

        /// <summary>
        /// Description of square type.
        /// </summary>
        [Description("Square")]
        Square
    }
}
