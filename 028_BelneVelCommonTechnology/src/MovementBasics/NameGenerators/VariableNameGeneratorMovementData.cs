/*
 * Builds the movement data variable name from the movement data's display name. The prefix is L
 * for cartesian movements and P otherwise, with g added only when the configuration switch is true
 * and the point data is global. For example, CPDAT1 gives LCPDAT1 or gLCPDAT1, and PDAT1 gives
 * PPDAT1. These are the same prefixes DisplayNameGeneratorMovementData checks.
 */
namespace BelneVel.Common.Technology.MovementBasics.NameGenerators
{
    class VariableNameGeneratorMovementData : VariableNameGeneratorBase
    {
        #region Fields

        private readonly MovementBase movementBase;

        #endregion Fields

        #region Constructors

        public VariableNameGeneratorMovementData(MovementBase movementBase)
        {
            this.movementBase = movementBase;
        }

        #endregion Constructors

        #region Methods

        public override string GetVariableName()
        {
            // Read on every call, so the g prefix follows the current configuration.
            bool usePathboundMcro = this.movementBase.Configuration.GetValue<bool>("BelneVel.Techhandler.MovementBasic.MovementBase.PDATglobal_WhenE6POSglobal");
            bool isGlobal = this.movementBase.PointParamData.IsGlobal;

            string globalMacroPrefix = usePathboundMcro && isGlobal ? "g" : string.Empty;
            if (this.movementBase.MovementBehaviour.IsCartesian)
            {
                // cartesian Data, prefix = L
                return globalMacroPrefix + "L" + this.movementBase.MovementData.DisplayName;
            }

            // Axis Data, prefix = P
            return globalMacroPrefix + "P" + this.movementBase.MovementData.DisplayName;
        }

        #endregion Methods
    }
}
