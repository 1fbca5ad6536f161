using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Common.Technology.MovementBasics.NameGenerators
{
    /// <summary>
    /// Names the shared point of a spline block, default "S1", "S2", ...
    /// </summary>
    public class DisplayNameGeneratorSplineBlock : DisplayNameGeneratorBase
    {
        #region Constructors

        public DisplayNameGeneratorSplineBlock(MovementBase movementBase) : base(movementBase)
        {
        }

        #endregion Constructors

        #region Properties

        public override string DefaultNamePattern => "S{index}";

        public override string ParameterId => "Landalia.SplineBlockPointName";

        #endregion Properties

        #region Methods

        // The Point of a spline block is shared between all movements within one spline block.
        // Therefore you use the name from the NameGenerator Point here
        public override string GetCurrentDisplayName()
        {
            // Throws if the Point name has not been cached yet, since the block reuses that name.
            return nameGenerator.GetNameFromCache(NameGeneratorIds.Point);
        }

        protected override IEnumerable<string> GetNamesToCheckInDat(string name)
        {
            // Only the frame-data declaration "F" + name is checked for collisions, e.g. "S4" is
            // taken if "FS4" is declared.
            yield return $"F{name}";
        }

        #endregion Methods
    }
}
