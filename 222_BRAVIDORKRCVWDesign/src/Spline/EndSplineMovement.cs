using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using BRAVIDOR.KRC.VW.Design.Interfaces;
using BRAVIDOR.KRC.VW.Parser;

namespace BRAVIDOR.KRC.VW.Design.Spline
{
    /// <summary>
    /// Class for functional processing of parsed SPLINE statements
    /// </summary>
    public class EndSplineMovement : SplineMovementBase
    {
        #region constants
        /// <summary>
        /// The allowed range is 0 to 300, which is wider than the 0 to 100 that SplineBlock
        /// accepts.
        /// </summary>
        private const int MaxApproxPosRange = 300;
        private const int MinApproxPosRange = 0;
        #endregion
        #region constructor and properties

        /// <summary>
        /// Constructor for the <c>Spline</c> class is in a transition state.
        /// The parser will throw an exception, if <c>velocity</c> or <c>acceleration</c> is outside
        /// of their respective limits.
        /// </summary>
        /// <param name="movementType">type of movement (SLIN, SPL, SCIRC, NONE, SPTP)</param>
        /// <param name="velocity">velocity of spline movement</param>
        /// <param name="approxRange">range for Approximation</param>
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
        public EndSplineMovement(string movementType, int velocity, int approxRange, int acceleration,
            string oriType, bool oriVisible, string constVelocity,
            string theSourceString, int theLineNumber, int parentPoint, int targetPoint,
            int helpPoint, int trigger, int secondTrigger = -1)
            : base(movementType, velocity, acceleration, oriType, oriVisible, constVelocity,
            theSourceString, theLineNumber, parentPoint, targetPoint, helpPoint, trigger, secondTrigger)
        {
            // The comparison is case sensitive, so only the exact upper-case "NONE" marks a hidden
            // sub movement.
            IsHidden = (movementType == "NONE");
            // This check runs after the base constructor, so the base constructor's own checks
            // report their errors first.
            if (approxRange < MinApproxPosRange || approxRange > MaxApproxPosRange)
            {
                // The error values go in the order name, value, minimum, maximum, and the numbers
                // are formatted with the invariant culture.
                var stringValues = new StringCollection { "Approximate Positioning Range" };
                stringValues.Add(approxRange.ToString(CultureInfo.InvariantCulture));
                stringValues.Add(MinApproxPosRange.ToString(CultureInfo.InvariantCulture));
                stringValues.Add(MaxApproxPosRange.ToString(CultureInfo.InvariantCulture));
                throw new VWProgramException(VWProgramError.XXOutOfRange, stringValues);
            }

            ApproxPosRange = approxRange;
        }

        /// <summary>
        /// The range for approximated points, near target point.
        /// </summary>
        public int ApproxPosRange { get; set; }

        /// <summary>
        /// identifies a sub (spline) movement
        /// </summary>
        public bool IsHidden { get; private set; }

        /// <summary>
        /// the defined movement types, which are possible in art user guide
        /// </summary>
        protected override string MovementTypePattern
        {
            get
            {
                // The pattern is a concatenated string of movement types. A type is accepted when
                // it occurs as a substring of it, which is why "NONE" is included here.
                return "SLINSPLSCIRNONE";
            }
        }
        #endregion

        #region callback handling

        #region varibles
        /// <summary>
        /// This static list is shared by all EndSplineMovement nodes.
        /// </summary>
        private static readonly ArrayList callbacks = new ArrayList(2);
        #endregion

        #region methods
        /// <summary>
        /// This method is called by a client to register a call back method.<br />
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
            // This method adds the callback to the list shared by all EndSplineMovement nodes.
            SetProcessStatementCallback(callback, callbackSet, callbacks);
        }


        /// <summary>
        /// Processing of the statement consists of firing all corresponding callbacks
        /// previously registered with the Add method.
        /// </summary>
        /// <param name="callbackSet">Callback set or client identifier</param>
        public override void ProcessStatement(int callbackSet)
        {
            // Only the EndSplineMovement callbacks are fired here.
            ProcessStatement(callbackSet, callbacks);
        }
        #endregion
        #endregion
    }
}
