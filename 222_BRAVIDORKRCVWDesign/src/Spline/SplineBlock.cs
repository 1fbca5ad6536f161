using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using BRAVIDOR.KRC.VW.Design.Interfaces;
using BRAVIDOR.KRC.VW.Parser;

namespace BRAVIDOR.KRC.VW.Design.Spline
{
    /// <summary>
    /// Class for functional processing of parsed SPLINEBLOCK statements
    /// </summary>
    public class SplineBlock : SplineBase
    {
        #region constructor and properties
        /// <summary>
        /// The index of the base.
        /// </summary>
        public readonly byte Base;

        /// <summary>
        /// Arbitrary expression applying to the movement of the orientation section.
        /// </summary>
        public readonly Expression OriConst;

        /// <summary>
        /// The index of the tool.
        /// </summary>
        public readonly byte Tool;

        /// <summary>
        /// The contructor.
        /// </summary>
        /// <param name="oriConst">arbitrary expression applying to the movement of the orientation section</param>
        /// <param name="toolNo">the index of tool</param>
        /// <param name="baseNo">the index of base</param>
        /// <param name="approxRange">range for Approximation</param>
        /// <param name="theSourceString">source code line</param>
        /// <param name="theLineNumber">source code line number</param>
        /// <param name="targetPoint">number of store position</param>
        /// <param name="trigger">number of trigger</param>
        /// <param name="secondTrigger">second trigger</param>
        public SplineBlock(Expression oriConst, byte toolNo, byte baseNo, int approxRange, string theSourceString, int theLineNumber, int targetPoint, int trigger, int secondTrigger = -1)
            : base(Constants.CmdSplineBlock, theSourceString, theLineNumber, -1, targetPoint, -1, trigger, secondTrigger)
        {
            // These values repeat what the base constructor already set from the same arguments.
            TargetPointNumber = targetPoint;
            TriggerNumber = trigger;
            SecondTriggerNumber = secondTrigger;
            OriConst = oriConst;
            Tool = toolNo;
            Base = baseNo;
            // A spline block never has a help point, and -1 marks that absence.
            HelpPointNumber = -1;
            // Tool is a byte, so only the upper bound of 128 needs checking. The lower bound of 0
            // is reported for the message.
            if (Tool > 128)
            {
                var stringValues = new StringCollection { "Tool" };
                stringValues.Add(Tool.ToString(CultureInfo.InvariantCulture));
                stringValues.Add(0.ToString(CultureInfo.InvariantCulture));
                stringValues.Add(128.ToString(CultureInfo.InvariantCulture));
                throw new VWProgramException(VWProgramError.XXOutOfRange, stringValues);
            }

            if (Base > 128)
            {
                var stringValues = new StringCollection { "Base" };
                stringValues.Add(Base.ToString(CultureInfo.InvariantCulture));
                stringValues.Add(0.ToString(CultureInfo.InvariantCulture));
                stringValues.Add(128.ToString(CultureInfo.InvariantCulture));
                throw new VWProgramException(VWProgramError.XXOutOfRange, stringValues);
            }

            // A block accepts an approximation range of 0 to 100 only, which is narrower than the
            // 0 to 300 allowed for movements.
            if (approxRange < 0 || approxRange > 100)
            {
                var stringValues = new StringCollection { "Approximate Positioning Range" };
                stringValues.Add(approxRange.ToString(CultureInfo.InvariantCulture));
                stringValues.Add(0.ToString(CultureInfo.InvariantCulture));
                stringValues.Add(100.ToString(CultureInfo.InvariantCulture));
                throw new VWProgramException(VWProgramError.XXOutOfRange, stringValues);
            }
            ApproxPosRange = approxRange;
            // This check guarantees that OriConst is a BooleanLiteral. SplineFunctions casts it
            // without a check. A null oriConst throws before this check is reached.
            if (OriConst.RootToken.GetType() != typeof(BooleanLiteral))
            {
                throw new VWProgramException(VWProgramError.OrientationConstantIsNotBooleanLiteral);
            }
        }

        /// <summary>
        /// The range for approximated points, near target point.
        /// </summary>
        public int ApproxPosRange { get; set; }
        #endregion

        #region callback handling

        #region varibles
        /// <summary>
        /// This static list is shared by all SplineBlock nodes.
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
            // This method adds the callback to the list shared by all SplineBlock nodes.
            SetProcessStatementCallback(callback, callbackSet, Callbacks);
        }


        /// <summary>
        /// Processing of the statement consists of firing all corresponding callbacks
        /// previously registered with the Add method.
        /// </summary>
        /// <param name="callbackSet">Callback set or client identifier</param>
        public override void ProcessStatement(int callbackSet)
        {
            // Only the SplineBlock callbacks are fired here.
            ProcessStatement(callbackSet, Callbacks);
        }
        #endregion
        #endregion

    }
}
