namespace BelneVel.DraraNor.InlineForms.Interfaces
{
    using BelneVel.DraraNor.InlineForms.Helper;

    /// <summary>
    /// The contract for classes responsible for providing data used for touchups.
    /// </summary>
    public interface ITouchUp
    {
        #region ChangePosition

        /// <summary>
        /// Gets or sets the change position object.
        /// </summary>
        ChangePosition ChangePosition { get; set; }
        #endregion

        #region Jogging

        /// <summary>
        /// Gets the Jogging object.
        /// </summary>
        VwJogging Jogging { get; }
        #endregion

        #region UserDidTouchUp

        /// <summary>
        /// Gets a value indicating whether the user has touched up the point.
        /// </summary>
        bool UserDidTouchUp { get; }

        /// <summary>
        /// Gets a value indicating whether the user did touch up the help point.
        /// </summary>
        bool UserDidTouchUpHelpPoint { get; }
        #endregion

        #region CheckImplicitTouchUpCondition()

        /// <summary>
        /// Checks, whether the user trying the modify the absolute point without
        /// synchronizing the POSITION and EventProvider.
        /// </summary>
        /// <returns>The state of the implicit touchUp condition is met</returns>
        bool CheckImplicitTouchUpCondition();
        #endregion

        #region DoTouchTarget()

        /// <summary>
        /// Assists in doing the movement touch ups.
        /// </summary>
        /// <returns>Whether touch up was successful or not</returns>
        bool DoTouchTarget();
        #endregion

        #region NeedsHelpPointTouchUp()

        /// <summary>
        /// Checks, whether a touch up of the help point is needed.
        /// </summary>
        /// <returns>Whether touch up is needed or not</returns>
        bool NeedsHelpPointTouchUp();
        #endregion

        #region NeedsTargetPointTouchUp()

        /// <summary>
        /// Checks, whether a touch up of the target point is needed.
        /// </summary>
        /// <returns>ob für diese Bewegung das Targetpoint Touchy angezeigt wird</returns>
        bool NeedsTargetPointTouchUp();
        #endregion

        #region OnTouchUpEndPoint(object[] args)

        /// <summary>
        /// The method, which is called if a new endpoint has been touched somewhere in the
        /// CoE and inform the Branch.
        /// </summary>
        /// <param name="args">unit object at the 0 position</param>
        void OnTouchUpEndPoint(object[] args);
        #endregion

        #region OnTouchUpHelpPoint()

        /// <summary>
        /// The method, which is called if a new HelpPoint has been touched somewhere in the
        /// CoE and need a call from the Branch.
        /// </summary>
        /// <param name="args">unit object on the 0 position</param>
        void OnTouchUpHelpPoint(object[] args);
        #endregion

        #region RedeclareMparams(string point)

        /// <summary>
        /// Redeclares the mparams @pointname# for the given point.
        /// </summary>
        /// <param name="point">Name of point</param>
        /// <returns>Indicates whether the mparam has been redeclared</returns>
        bool RedeclareMparams(string point);
        #endregion

        #region TouchUpEndPoint()

        /// <summary>
        /// Do the endpoint touch up if allowed
        /// </summary>
        void TouchUpEndPoint();
        #endregion
    }
}
