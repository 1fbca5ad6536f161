using BelneVel.Common.Technology.Krl.Attributes;

namespace BelneVel.Common.Technology.MovementBasics.Structures
{
    /// <summary>
    /// The circular variant of the LDAT data. It adds CircType to the linear parameter-list order.
    /// </summary>
    [ValueNamePrefix("Landalia.MovementData")]
    public class MovementDataCirc : MovementDataLdat
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MovementDataCirc"/> class.
        /// </summary>
        /// <param name="provider">The provider.</param>
        public MovementDataCirc(MovementBase provider) : base(provider)
        {
        }

        /// <summary>
        /// Gets the index from the parameter list.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>A path specific index or -1</returns>
        protected internal override int GetPositionInParameterList(string propertyName)
        {
            // Fixed order in the parameter list: Acceleration 0, ApproximationDistance 1,
            // OrientationType 2, CircType 3.
            if(propertyName == "Acceleration")
            {
                return 0;
            }
            if(propertyName == "ApproximationDistance")
            {
                // Without blending the approximation distance has no meaning, so it is hidden with
                // -1 rather than shown at slot 1.
                if(!provider.IsBlendingEnabled)
                {
                    return -1;
                }
                return 1;
            }
            if(propertyName == "OrientationType")
            {
                return 2;
            }

            if(propertyName == "CircType")
            {
                return 3;
            }

            // Properties not listed here fall back to the base positions.
            return base.GetPositionInParameterList(propertyName);
        }
    }
}
