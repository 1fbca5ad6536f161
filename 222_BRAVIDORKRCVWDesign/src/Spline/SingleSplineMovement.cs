using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using BRAVIDOR.KRC.VW.Design.Interfaces;
using BRAVIDOR.KRC.VW.Parser;

namespace BRAVIDOR.KRC.VW.Design.Spline
{
    /// <summary>
    /// Class for functional processing of parsed <c>SMOVE</c> statements
    /// </summary>
    public class SingleSplineMovement : SplineBase
    {
        #region constants
        /// <summary>
        /// The velocity maximum depends on the movement type (2000 for path moves, 100 for PTP),
        /// while the acceleration range is 1 to 100 for all types.
        /// </summary>
        private const int MaxAcceleration = 100;
        private const int MaxVelocityCp = 2000;
        private const int MaxVelocityPtp = 100;
        private const int MinAcceleration = 1;
        private const int MinVelocity = 1;
        private const int MaxApproxPosRange = 300;
        private const int MinApproxPosRange = 0;
        #endregion

        #region constructor and properties

        /// <summary>
        /// Constructor for the <c>SingleSplineMovement</c> class is in a transition state.
        /// The parser will throw an exception, if <c>velocity</c> or another parameter is outside of its limits.
        /// </summary>
        /// <param name="movementType">type of movement (SLIN, SPL, SCIRC, NONE, SPTP)</param>
        /// <param name="velocity">velocity of spline movement</param>
        /// <param name="approxRange">range for Approximation</param>
        /// <param name="acceleration">acceleration of spline movement</param>
        /// <param name="theTool">the index of the tool</param>
        /// <param name="theBase">the index of the base</param>
        /// <param name="thePlcTriggerTime">the PLCTRIGGERTEIME value</param>
        /// <param name="theSourceString">source code line</param>
        /// <param name="theLineNumber">source code linenumber</param>
        /// <param name="targetPoint">number of point</param>
        /// <param name="helpPoint">number of help point</param>
        /// <param name="trigger">number of trigger</param>
        /// <param name="secondTrigIndex">number of second trigger</param>
        public SingleSplineMovement(string movementType, int velocity, int approxRange, 
            byte acceleration, byte theTool, byte theBase, byte thePlcTriggerTime,
            string theSourceString, int theLineNumber, int targetPoint,
            int helpPoint, int trigger, int secondTrigIndex)
            : base(movementType, theSourceString, theLineNumber, -1, targetPoint,
            helpPoint, trigger, secondTrigIndex)
        {
            Velocity = velocity;
            Acceleration = acceleration;
            ApproxPosRange = approxRange;
            PlcTriggerTime = thePlcTriggerTime;
            Tool = theTool;
            Base = theBase;
            // The comparison uses the raw argument, which must equal "PTP" or "SPTP", ignoring case.
            // Any other string selects the CP limit of 2000.
            int maxVelocity = (string.Equals(movementType, "PTP", System.StringComparison.InvariantCultureIgnoreCase)
                || string.Equals(movementType, "SPTP", System.StringComparison.InvariantCultureIgnoreCase))
                ? MaxVelocityPtp : MaxVelocityCp;

            // The type is accepted when it occurs anywhere in "SPTPSCIRSLIN", ignoring case. This
            // property is virtual and is called from the constructor.
            if (MovementTypePattern.IndexOf(movementType, System.StringComparison.InvariantCultureIgnoreCase) < 0)
            {
                var stringValues = new StringCollection { "Movement type" };
                // The upper-cased MovementType from the base constructor is reported, not the raw
                // argument.
                stringValues.Add(MovementType);
                throw new VWProgramException(VWProgramError.WrongMovementType, stringValues);
            }

            // The checks run in a fixed order: type, velocity, acceleration, range, tool, base,
            // trigger time. The first failure is the one reported.
            if (Velocity < MinVelocity || Velocity > maxVelocity)
            {
                var stringValues = new StringCollection { "Velocity" };
                stringValues.Add(Velocity.ToString(CultureInfo.InvariantCulture));
                stringValues.Add(MinVelocity.ToString(CultureInfo.InvariantCulture));
                stringValues.Add(maxVelocity.ToString(CultureInfo.InvariantCulture));
                throw new VWProgramException(VWProgramError.XXOutOfRange, stringValues);
            }

            // Acceleration is a byte, so only 0 and values above 100 fail this check.
            if (Acceleration < MinAcceleration || Acceleration > MaxAcceleration)
            {
                var stringValues = new StringCollection { "Acceleration" };
                stringValues.Add(Acceleration.ToString(CultureInfo.InvariantCulture));
                stringValues.Add(MinAcceleration.ToString(CultureInfo.InvariantCulture));
                stringValues.Add(MaxAcceleration.ToString(CultureInfo.InvariantCulture));
                throw new VWProgramException(VWProgramError.XXOutOfRange, stringValues);
            }
            if (approxRange < MinApproxPosRange || approxRange > MaxApproxPosRange)
            {
                var stringValues = new StringCollection { "Approximate Positioning Range" };
                stringValues.Add(approxRange.ToString(CultureInfo.InvariantCulture));
                stringValues.Add(MinApproxPosRange.ToString(CultureInfo.InvariantCulture));
                stringValues.Add(MaxApproxPosRange.ToString(CultureInfo.InvariantCulture));
                throw new VWProgramException(VWProgramError.XXOutOfRange, stringValues);
            }

            // Tool, base and PLC trigger time are bytes, so only their upper bounds are tested.
            // The lower bound of 0 appears only in the message.
            if (theTool > 128)
            {
                var stringValues = new StringCollection { "Tool" };
                stringValues.Add(theTool.ToString());
                stringValues.Add(0.ToString());
                stringValues.Add(128.ToString());
                throw new VWProgramException(VWProgramError.XXOutOfRange, stringValues);
            }

            if (theBase > 128)
            {
                var stringValues = new StringCollection { "Base" };
                stringValues.Add(theBase.ToString());
                stringValues.Add(0.ToString());
                stringValues.Add(128.ToString());
                throw new VWProgramException(VWProgramError.XXOutOfRange, stringValues);
            }

            // The PLC trigger time may be 0 to 100.
            if (thePlcTriggerTime > 100)
            {
                var stringValues = new StringCollection { "PLC Trigger Time" };
                stringValues.Add(thePlcTriggerTime.ToString());
                stringValues.Add(0.ToString());
                stringValues.Add(100.ToString());
                throw new VWProgramException(VWProgramError.XXOutOfRange, stringValues);
            }
        }

        /// <summary>
        /// The range for approximated points, near target point.
        /// </summary>
        public int ApproxPosRange { get; set; }

        /// <summary>
        /// The Tool to be used for the spline movement
        /// </summary>
        public byte Tool { get; set; }

        /// <summary>
        /// The Base to be used for the spline movement
        /// </summary>
        public byte Base { get; set; }

        /// <summary>
        /// The Acceleration per chain (spline movement)
        /// </summary>
        public byte Acceleration { get; private set; }

        /// <summary>
        /// Determines weather the orientation type is visible in the editor.
        /// </summary>
        public bool OriVisible { get; set; }

        /// <summary>
        /// The time to wait after finishing the spline movement.
        /// </summary>
        public byte PlcTriggerTime { get; private set; }

        /// <summary>
        /// The Velocity per chain (spline movement)
        /// </summary>
        public int Velocity { get; private set; }

        /// <summary>
        /// the defined movement types, which are possible in art user guide
        /// </summary>
        protected virtual string MovementTypePattern
        {
            get
            {
                // The accepted types are SPTP, SCIR and SLIN, concatenated and matched by
                // substring.
                return "SPTPSCIRSLIN";
            }
        }
        #endregion

        #region callback handling

        #region varibles
        /// <summary>
        /// This static list is shared by all SingleSplineMovement nodes.
        /// </summary>
        private static readonly ArrayList Callbacks = new ArrayList(2);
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
            // The registration applies only to SMOVE nodes.
            SetProcessStatementCallback(callback, callbackSet, Callbacks);
        }


        /// <summary>
        /// Processing of the statement consists of firing all corresponding callbacks
        /// previously registered with the Add method.
        /// </summary>
        /// <param name="callbackSet">Callback set or client identifier</param>
        public override void ProcessStatement(int callbackSet)
        {
            // Only the SingleSplineMovement callbacks are fired here.
            ProcessStatement(callbackSet, Callbacks);
        }
        #endregion
        #endregion
    }
}
