namespace BelneVel.DraraNor.InlineForms.Behavior
{
    using BelneVel.Common.Technology.TechHandler2;
    using BelneVel.DraraNor.InlineForms.Configuration;
    using BelneVel.DraraNor.InlineForms.Spline;

    /// <summary>
    /// The behaviorclass implements the behavior specific for the spline movement.
    /// </summary>
    public class BehaviorSpl : BehaviorBase
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BehaviorSpl"/> class.
        /// </summary>
        /// <param name="movementBase">The base movement class.</param>
        public BehaviorSpl(SplineSpl movementBase) : base(movementBase.OpenReason, movementBase.Parameters, movementBase.Variables, MovementTypes.SPL)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BehaviorSpl"/> class.
        /// </summary>
        /// <param name="openReason">The open reason.</param>
        /// <param name="parameters">The parameters.</param>
        /// <param name="variables">The variables.</param>
        public BehaviorSpl(InlineFormOpenReasons openReason, InlineFormParameters parameters, VariableProvider variables) : base(openReason, parameters, variables, MovementTypes.SPL)
        {
        }
        #endregion

        #region HelpPointParameterName

        /// <summary>
        /// Gets the behavior specific help point parameter name.
        /// </summary>
        public override string HelpPointParameterName => "20";
        #endregion

        #region PointParameterName

        /// <summary>
        /// Gets the behavior specific point parameter name.
        /// </summary>
        public override string PointParameterName => "19";
        #endregion

        #region TriggerParameterName

        /// <summary>
        /// Gets the ilf string for the trigger.
        /// </summary>
        public override string TriggerParameterName => "21";
        #endregion

        #region GetPointAndTriggerParameter()

        /// <summary>
        /// This method returns a string with the point index and trigger number parameters which
        /// change their order depending on the behavior.
        /// </summary>
        /// <returns>The concatenated point index and trigger number.</returns>
        public override string GetPointAndTriggerParameter()
        {
            // The spline target point goes under "19", and the help point slot "20" is written as
            // -1. Both constructors fix the movement type to SPL, so NeedsHelpPoint is false here.
            return string.Format("19:{0}, 20:-1, {1}", this.PointIndex, this.TriggerParameter);
        }
        #endregion
    }
}
