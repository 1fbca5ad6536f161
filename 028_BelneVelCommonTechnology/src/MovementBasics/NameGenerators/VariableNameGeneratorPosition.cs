/*
 * Builds the position variable name: X plus the position's display name. The g prefix is added
 * whenever the point data is global, so P1 gives XP1 or gXP1, matching prefixes that
 * DisplayNameGeneratorPoint checks.
 */
namespace BelneVel.Common.Technology.MovementBasics.NameGenerators
{
    class VariableNameGeneratorPosition : VariableNameGeneratorBase
    {
        #region Fields

        private readonly MovementBase movementBase;

        #endregion Fields

        #region Constructors

        public VariableNameGeneratorPosition(MovementBase movementBase)
        {
            this.movementBase = movementBase;
        }

        #endregion Constructors

        #region Methods

        public override string GetVariableName()
        {
            bool isGlobal = this.movementBase.PointParamData.IsGlobal;

            string globalMacroPrefix = isGlobal ? "g" : string.Empty;

            return globalMacroPrefix + "X" + this.movementBase.Position.DisplayName;
        }

        #endregion Methods
    }
}
