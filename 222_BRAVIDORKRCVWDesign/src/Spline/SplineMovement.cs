using System.Collections;
using BRAVIDOR.KRC.VW.Design.Interfaces;
using BRAVIDOR.KRC.VW.Parser;

namespace BRAVIDOR.KRC.VW.Design.Spline
{
    /// <summary>
    /// Class for functional processing of parsed SPLINE statements
    /// </summary>
    public class SplineMovement : SplineMovementBase
    {
        #region constructor and properties

        /// <summary>
        /// Constructor for the <c>Spline</c> class is in a transition state.
        /// The parser will throw an exception, if <c>velocity</c> or <c>acceleration</c> is outside
        /// of their respective limits.
        /// </summary>
        /// <param name="movementType">type of movement (SLIN, SPL, SCIRC, NONE, SPTP)</param>
        /// <param name="velocity">velocity of spline movement</param>
        /// <param name="acceleration">acceleration of spline movement</param>
        /// <param name="oriType">type of orientation</param>
        /// <param name="oriVisible">is orientation visble</param>
        /// <param name="constVelocity">constant velocity</param>
        /// <param name="theSourceString">source code line</param>
        /// <param name="theLineNumber">source code linenumber</param>
        /// <param name="parentPoint">number of parent point</param>
        /// <param name="targetPoint">number of point</param>
        /// <param name="helpPoint">number of help point</param>
        /// <param name="trigger">number of trigger</param>
        /// <param name="secondTrigger">number of second parameter</param>
        public SplineMovement(string movementType, int velocity, int acceleration,
            string oriType, bool oriVisible, string constVelocity,
            string theSourceString, int theLineNumber, int parentPoint, int targetPoint,
            int helpPoint, int trigger, int secondTrigger = -1)
            : base(movementType, velocity, acceleration, oriType, oriVisible, constVelocity,
            theSourceString, theLineNumber, parentPoint, targetPoint, helpPoint, trigger, secondTrigger)
        {

        }
        #endregion constructor and properties

        #region callback handling

        #region varibles
        /// <summary>
        /// This static list is shared by all SplineMovement nodes, separately from
        /// EndSplineMovement.
        /// </summary>
        private static readonly ArrayList callbacks = new ArrayList(2);
        #endregion

        #region methods
        /// <summary>
        /// This method is called by a client to register a call back methode.<br />
        /// The delegate specifies the methods signature. By invoking the method
        /// with a callback a client will become notified whenever the process statement
        /// is executed.
        /// </summary>
        /// <param name="callback">
        /// A delegate that registers the call-back.
        /// </param>
        /// <param name="callbackSet">
        /// An identifier to specify a group of callbacks.
        /// </param>
        public static void SetProcessStatementCallback(ProcessStatementDelegate callback, int callbackSet)
        {
            // The registration applies only to SplineMovement nodes.
            SetProcessStatementCallback(callback, callbackSet, callbacks);
        }


        /// <summary>
        /// Processing of the statement consists of firing all corresponding callbacks
        /// previously registered with the Add method.
        /// </summary>
        /// <param name="callbackSet">Callback set or client identifier</param>
        public override void ProcessStatement(int callbackSet)
        {
            // Only the SplineMovement callbacks are fired here.
            ProcessStatement(callbackSet, callbacks);
        }
        #endregion
        #endregion
    }
}
