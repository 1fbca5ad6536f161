/*
 * Builds the auxiliary point variable name: X plus the help position's display name. The g prefix
 * is added whenever the point data is global, with no configuration switch, so P2 gives XP2 or
 * gXP2.
 */
namespace BelneVel.Common.Technology.MovementBasics.NameGenerators
{
    class VariableNameGeneratorHelpPoint : VariableNameGeneratorBase
    {
        #region Fields

        private readonly MovementBase movementBase;

        #endregion Fields

        #region Constructors

        public VariableNameGeneratorHelpPoint(MovementBase movementBase)
        {
            this.movementBase = movementBase;
        }

        #endregion Constructors

        #region Methods

        public override string GetVariableName()
        {
            bool isGlobal = this.movementBase.PointParamData.IsGlobal;

            string globalMacroPrefix = isGlobal ? "g" : string.Empty;

            return globalMacroPrefix + "X" + this.movementBase.HelpPosition.DisplayName;
        }

        #endregion Methods
    }
}
