using System;
using System.Collections.Specialized;

namespace BRAVIDOR.KRC.VW.Design
{
    /// <summary>
    /// Create a new instance of the Interlock class that represents the parsed task tree node.
    /// </summary>
    public class Interlock : TreeNode
    {
        /// <summary>
        /// Processing of the statement consists of firing all corresponding callbacks
        /// previously registered with the Add method.
        /// </summary>
        /// <param name="callbackSet">Callback set or client identifier</param>
        public override void ProcessStatement(int callbackSet)
        {
            // Each node type fires only the callbacks in its own static list, so a callback
            // registered on another TreeNode subclass never runs for an Interlock.
            ProcessStatement(callbackSet, MyCallbacks);
        }
        /// <summary>
        /// The work area index.
        /// </summary>
        public readonly int WorkArea;
        /// <summary>
        /// Specifies the allowed minimum for this token node type.
        /// </summary>
        public const short MinWorkArea = 1;
        /// <summary>
        /// Specifies the allowed maximum for this token node type.
        /// </summary>
        public const short MaxWorkArea = 8;
        /// <summary>
        /// The name of the robot controlled by the interlock.
        /// </summary>
        public readonly string RobotName;
        /// <summary>
        /// A flag to indicate if the interlock has an additional option, i.e.
        /// InterlockInput and InterlockOutput. If <c>Option</c> is true, you will
        /// find the names of the input and output in the corresponding properties.
        /// </summary>
        public readonly bool Option;
        /// <summary>
        /// The name of the interlock input.
        /// </summary>
        public readonly DigitalInput InterlockInput;
        /// <summary>
        /// The name of the interlock output.
        /// </summary>
        public readonly DigitalOutput InterlockOutput;
        /// <summary>
        /// The priority of the interlock.
        /// </summary>
        public readonly byte Priority;
        /// <summary>
        /// Specifies the allowed minimum for this token node type.
        /// </summary>
        public const short MinPriority = 1;
        /// <summary>
        /// Specifies the allowed maximum for this token node type.
        /// </summary>
        public const short MaxPriority = 2;
        /// <summary>
        /// Constructor for normal interlocks, i.e. interlocks without an additional option, InterlockInput and
        /// InterlockOutput. An exception is thrown if <c>theWorkArea</c> is outside the range of 1-8.
        /// </summary>
        /// <param name="theWorkArea">
        /// The work area index.<br />
        /// This value must be in the range from 1-8.
        /// </param>
        /// <param name="theRobotName">The name of the robot controlled by the interlock.</param>
        /// <param name="theSourceString">Source String.(Only used for error reporting in Parser)</param>
        /// <param name="theLineNumber">Line Number.(Only used for error reporting in Parser)</param>
        public Interlock(int theWorkArea, string theRobotName,
            string theSourceString, int theLineNumber)
            : base(theSourceString, theLineNumber)
        {
            // The same range check runs in both constructors so that no Interlock can exist with a
            // work area outside 1 to 8, with or without the option.
            if ((theWorkArea < MinWorkArea) || (theWorkArea > MaxWorkArea))
            {
                // The error values go in the order name, offending value, minimum, maximum. Both
                // VWProgramError.InvalidXXIndex sites in this file depend on that order.
                var stringValues = new StringCollection { "Work Area", theWorkArea.ToString() };
                stringValues.Add(MinWorkArea.ToString());
                stringValues.Add(MaxWorkArea.ToString());
                throw new VWProgramException(VWProgramError.InvalidXXIndex, stringValues);
            }
            // Without the option, the input and output are null and Priority is 0. Because 0 is
            // below MinPriority, a zero priority only occurs together with Option false.
            Option = false;
            WorkArea = theWorkArea;
            RobotName = theRobotName;
            InterlockInput = null;
            InterlockOutput = null;
            Priority = 0;
        }
        /// <summary>
        /// Constructor for interlocks with an additional option, i.e. InterlockInput and
        /// InterlockOutput or ONR_R or ONR_NR flag or interlock with or without an additional Priority.
        /// </summary>
        /// <param name="theWorkArea">
        /// The work area index.<br />
        /// This value must be in the range from 1-8.
        /// </param>
        /// <param name="theRobotName">The name of the robot controlled by the interlock.</param>
        /// <param name="theInterlockInput">The name of the interlock input.</param>
        /// <param name="theInterlockOutput">The name of the interlock output.</param>
        /// <param name="thePriority">The priority of the interlock.</param>
        /// <param name="theSourceString">Source String.(Only used for error reporting in Parser)</param>
        /// <param name="theLineNumber">Line Number.(Only used for error reporting in Parser)</param>
        public Interlock(int theWorkArea, string theRobotName,
            DigitalInput theInterlockInput, DigitalOutput theInterlockOutput, byte thePriority,
            string theSourceString, int theLineNumber) : base(theSourceString, theLineNumber)
        {
            // The work area is checked before the priority, so input that breaks both limits
            // reports the work area.
            if ((theWorkArea < MinWorkArea) || (theWorkArea > MaxWorkArea))
            {
                var stringValues = new StringCollection { "Work Area", theWorkArea.ToString() };
                stringValues.Add(MinWorkArea.ToString());
                stringValues.Add(MaxWorkArea.ToString());
                throw new VWProgramException(VWProgramError.InvalidXXIndex, stringValues);
            }
            // Priority is a byte, so negative values cannot reach this check. The lower bound only
            // rejects 0.
            if ((thePriority < MinPriority) || (thePriority > MaxPriority))
            {
                var stringValues = new StringCollection { "Priority", thePriority.ToString() };
                stringValues.Add(MinPriority.ToString());
                stringValues.Add(MaxPriority.ToString());
                throw new VWProgramException(VWProgramError.InvalidXXIndex, stringValues);
            }
            // Option is true only here. This is the constructor that sets InterlockInput and
            // InterlockOutput, although either of them may still be passed as null.
            Option = true;
            WorkArea = theWorkArea;
            RobotName = theRobotName;
            InterlockInput = theInterlockInput;
            InterlockOutput = theInterlockOutput;
            Priority = thePriority;
        }

        #region Callback related Methods and Variables
        /// <summary>
        /// The list is static and shared by every Interlock instance. A registration lasts for the
        /// lifetime of the process and applies to all parsed programs.
        /// </summary>
        private static System.Collections.ArrayList MyCallbacks
            = new System.Collections.ArrayList(2);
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
        public static void SetProcessStatementCallback(
            ProcessStatementDelegate callback, int callbackSet)
        {
            // The list is passed explicitly so that the shared TreeNode helper stores the callback
            // for this node type only.
            TreeNode.SetProcessStatementCallback(callback, callbackSet, Interlock.MyCallbacks);
        }
        #endregion Callback related Methods and Variables
    }
}
