/*
 * Builds the frame data variable name: F plus the position's display name. The g prefix is added
 * only when the configuration switch is true and the point data is global, so P3 gives FP3 or
 * gFP3.
 */
namespace BelneVel.Common.Technology.MovementBasics.NameGenerators
{
    class VariableNameGeneratorFrameData : VariableNameGeneratorBase
    {
        #region Fields

        private readonly MovementBase movementBase;

        #endregion Fields

        #region Constructors

        public VariableNameGeneratorFrameData(MovementBase movementBase)
        {
            this.movementBase = movementBase;
        }

        #endregion Constructors

        #region Methods

        public override string GetVariableName()
        {
            // The switch is read on every call, so a configuration change affects the next name
            // built.
            bool usePathboundMcro = this.movementBase.Configuration.GetValue<bool>("BelneVel.Techhandler.MovementBasic.MovementBase.FDATglobal_WhenE6POSglobal");

            bool isGlobal = this.movementBase.PointParamData.IsGlobal;

            string globalMacroPrefix = usePathboundMcro && isGlobal ? "g" : string.Empty;

            return globalMacroPrefix + "F" + this.movementBase.Position.DisplayName;
        }

        #endregion Methods
    }
}
