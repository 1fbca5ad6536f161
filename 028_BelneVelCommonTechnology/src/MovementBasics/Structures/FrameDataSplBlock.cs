using BelneVel.Common.Technology.InlineFormGeneration.Attributes;
using BelneVel.Common.Technology.Krl.Attributes;

namespace BelneVel.Common.Technology.MovementBasics.Structures
{
    /// <summary>
    /// Defines a data structure for frame data usage on the spline block.
    /// </summary>
    /// <seealso cref="BelneVel.Common.Technology.MovementBasics.Structures.FrameData" />
    public class FrameDataSplBlock : FrameData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FrameDataSplBlock"/> class.
        /// </summary>
        /// <param name="provider">The provider.</param>
        /// <param name="position">The position.</param>
        public FrameDataSplBlock(MovementBase provider, PositionBaseStructure position) : base(provider, position)
        {
        }

        /// <summary>
        /// Gets the index from the parameter list.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>The integer.</returns>

        protected internal override int GetPositionInParameterList(string propertyName)
        {
            // Adds no behaviour; it defers fully to FrameData for parameter-list positions.
            return base.GetPositionInParameterList(propertyName);
        }
    }
}
