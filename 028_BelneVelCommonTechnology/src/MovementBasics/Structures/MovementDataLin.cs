using BelneVel.Common.Technology.InlineFormGeneration.Attributes;
using BelneVel.Common.Technology.Krl.Attributes;
using System.Linq;

namespace BelneVel.Common.Technology.MovementBasics.Structures
{
    /// <summary>
    /// The linear variant uses the same order as circular, but without CircType.
    /// </summary>
    [ValueNamePrefix("Landalia.MovementData")]
    public class MovementDataLin : MovementDataLdat
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MovementDataLin"/> class.
        /// </summary>
        /// <param name="provider">The provider.</param>
        public MovementDataLin(MovementBase provider) : base(provider)
        {

        }

        /// <summary>
        /// Gets the index from the parameter list.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>A path specific index or -1</returns>
        protected internal override int GetPositionInParameterList(string propertyName)
        {
            // Positions: Acceleration 0, ApproximationDistance 1 (only while blending is enabled,
            // else -1), OrientationType 2.
            if(propertyName == "Acceleration")
            {
                return 0;
            }
            if(propertyName == "ApproximationDistance")
            {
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

            return base.GetPositionInParameterList(propertyName);
        }
    }
}
