namespace BelneVel.DraraNor.InlineForms.Behavior
{
    using BelneVel.DraraNor.InlineForms.Movement;

    /// <summary>
    /// The behaviorclass implements the behavior specific for the SEARCH movement.
    /// </summary>
    internal class BehaviorSearch : BehaviorBase
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BehaviorSearch"/> class.
        /// </summary>
        /// <param name="movementBase">The base movement class.</param>
        public BehaviorSearch(MovementBase movementBase) : base(movementBase)
        {
        }
        #endregion

        #region HelpPointParameterName

        /// <summary>
        /// Gets the behavior specific help point parameter name.
        /// </summary>
        public override string HelpPointParameterName => "21";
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
        public override string TriggerParameterName => "22";
        #endregion

        #region GetPointAndTriggerParameter()

        /// <summary>
        /// This method returns a string with the point index and trigger number parameters which
        /// change their order depending on the behavior.
        /// </summary>
        /// <returns>The concatenated point index and trigger number.</returns>
        public override string GetPointAndTriggerParameter()
        {
            // Search lines shift all keys up by one: the target point goes under "20", the unused
            // help point slot "21" is written as -1, and the trigger under "22".
            return string.Format("20:{0}, 21:-1, {1}", this.PointIndex, this.TriggerParameter);
        }
        #endregion
    }
}
