using BelneVel.Common.Technology.InlineFormGeneration.Attributes;
using BelneVel.Common.Technology.Krl.Attributes;

namespace BelneVel.Common.Technology.MovementBasics.Structures
{
    /// <summary>
    /// Defines a data structure for frame data usage within a spline.
    /// </summary>
    /// <seealso cref="BelneVel.Common.Technology.MovementBasics.Structures.FrameData" />
    public class FrameDataSpline : FrameData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FrameDataSpline"/> class.
        /// </summary>
        /// <param name="provider">The provider.</param>
        /// <param name="position">The position.</param>
        public FrameDataSpline(MovementBase provider, PositionBaseStructure position) : base(provider, position)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is in spline fold.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is in spline fold; otherwise, <c>false</c>.
        /// </value>
        public bool IsInSplineFold { get; set; }

        /// <summary>
        /// Gets the index from the parameter list.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>the index from the parameter list</returns>
        protected internal override int GetPositionInParameterList(string propertyName)
        {
            // Inside a spline fold, tool, base and external-TCP are hidden by returning -1, which
            // marks them as having no position in the parameter list. Outside a fold the base
            // ordering applies unchanged.
            if(IsInSplineFold)
            {
                if(propertyName == "CurrentTool")
                {
                    return -1;
                }

                if(propertyName == "CurrentBase")
                {
                    return -1;
                }

                if(propertyName == "IsExternalTcp")
                {
                    return -1;
                }
            }
            // Every other property, and every property when not in a fold, keeps the FrameData
            // position.
            return base.GetPositionInParameterList(propertyName);
        }
    }
}
