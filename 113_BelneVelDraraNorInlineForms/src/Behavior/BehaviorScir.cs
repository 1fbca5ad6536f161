namespace BelneVel.DraraNor.InlineForms.Behavior
{
    using BelneVel.Common.Technology.TechHandler2;
    using BelneVel.DraraNor.InlineForms.Configuration;
    using BelneVel.DraraNor.InlineForms.Spline;

    /// <summary>
    /// This behavior class defines the behavior of the SCIR movement.
    /// </summary>
    internal class BehaviorScir : BehaviorBase
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BehaviorScir"/> class.
        /// </summary>
        /// <param name="movementBase">The base class movement.</param>
        public BehaviorScir(SplineSpl movementBase) : base(movementBase.OpenReason, movementBase.Parameters, movementBase.Variables, MovementTypes.SCIR)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BehaviorScir"/> class.
        /// </summary>
        /// <param name="openReason">The reason why inlineform is called</param>
        /// <param name="parameters">The inlineform parameters.</param>
        /// <param name="variables">The Variable provider.</param>
        public BehaviorScir(InlineFormOpenReasons openReason, InlineFormParameters parameters, VariableProvider variables) : base(openReason, parameters, variables, MovementTypes.SCIR)
        {
        }
        #endregion

        #region HelpPointParameterName

        /// <summary>
        /// Gets the behavior specific help point parameter name.
        /// </summary>
        /// <returns>help point parameter</returns>
        public override string HelpPointParameterName => "19";
        #endregion

        #region PointParameterName

        /// <summary>
        /// Gets the behavior specific point parameter name.
        /// </summary>
        public override string PointParameterName => "20";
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
            // SCIR uses the same layout as the circular motion: help point under "19", target
            // point under "20", trigger under "21". Both constructors fix the movement type to
            // SCIR, whatever the spline object reports.
            return string.Format("19:{0}, 20:{1}, {2}", this.HelpPointIndex, this.PointIndex, this.TriggerParameter);
        }
        #endregion
    }
}
