namespace BRAVIDOR.KRC.VW.Design
{
    /// <summary>
    /// Create a new instance of the Time Based Wait class that represents the parsed task tree node.
    /// </summary>
    public class TimeBasedWait : TreeNode
    {
        /// <summary>
        /// Processing of the statement consists of firing all corresponding callbacks
        /// previously registered with the Add method.
        /// </summary>
        /// <param name="callbackSet">Callback set or client identifier</param>
        public override void ProcessStatement(int callbackSet)
        {
            // For a ConditionalTimeBasedWait, the override in the subclass runs instead, so this
            // list is not used for it.
            ProcessStatement(callbackSet, MyCallbacks);
        }
        /// <summary>
        /// The wait time in [s].
        /// </summary>
        public readonly Expression WaitLength;
        /// <summary>
        /// Constructor for the time based wait instruction.
        /// </summary>
        /// <param name="theWaitLength">
        /// The wait time in [s].
        /// </param>
        /// <param name="theSourceString">Source String.(Only used for error reporting in Parser)</param>
        /// <param name="theLineNumber">Line Number.(Only used for error reporting in Parser)</param>
        public TimeBasedWait(Expression theWaitLength,
            string theSourceString, int theLineNumber)
            : base(theSourceString, theLineNumber)
        {
            // The wait length is an unchecked Expression. No range is enforced on it here.
            this.WaitLength = theWaitLength;
        }

        #region Callback related Methods and Variables
        /// <summary>
        /// This list is private to TimeBasedWait. The derived conditional wait does not inherit it
        /// and keeps its own.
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
            // A callback registered here fires only for plain time based waits, not for
            // conditional ones.
            TreeNode.SetProcessStatementCallback(callback, callbackSet, MyCallbacks);
        }
        #endregion Callback related Methods and Variables
    }

    /// <summary>
    /// Create a new instance of the Conditional Time Based Wait class that represents the parsed task tree node.
    /// </summary>
    public class ConditionalTimeBasedWait : TimeBasedWait
    {
        /// <summary>
        /// The variable/parameter to be tested.
        /// </summary>
        public readonly Expression Condition;
        /// <summary>
        /// A flag to determine if the test of the variable/parameter is positive or negative.
        /// </summary>
        public readonly bool Negation;
        /// <summary>
        /// Constructor for the time based wait instruction.
        /// </summary>
        /// <param name="negation">
        /// A flag to determine if the test of the variable/parameter is positive or negative.
        /// </param>
        /// <param name="theWaitCondition">
        /// The variable/parameter to be tested.
        /// </param>
        /// <param name="theWaitLength">
        /// The maximum wait time in [s] to wait for the condition to become fulfilled.
        /// </param>
        /// <param name="theSourceString">Source String.(Only used for error reporting in Parser)</param>
        /// <param name="theLineNumber">Line Number.(Only used for error reporting in Parser)</param>
        public ConditionalTimeBasedWait(bool negation, Expression theWaitCondition, Expression theWaitLength,
            string theSourceString, int theLineNumber)
            : base(theWaitLength, theSourceString, theLineNumber)
        {
            // The condition goes into Condition, while the maximum wait time goes to the base
            // WaitLength field.
            this.Condition = theWaitCondition;
            this.Negation = negation;
        }

        #region Callback related Methods and Variables
        /// <summary>
        /// This list hides the base class's list. Registering on TimeBasedWait therefore does not
        /// notify ConditionalTimeBasedWait nodes, and the reverse also holds.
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
        public static new void SetProcessStatementCallback(
            ProcessStatementDelegate callback, int callbackSet)
        {
            // The 'new' modifier hides the base static method. Calling
            // TimeBasedWait.SetProcessStatementCallback registers in the other list.
            TreeNode.SetProcessStatementCallback(callback, callbackSet, MyCallbacks);
        }

        /// <summary>
        /// Processing of the statement consists of firing all corresponding callbacks
        /// previously registered with the Add method.
        /// </summary>
        /// <param name="callbackSet">Callback set or client identifier</param>
        public override void ProcessStatement(int callbackSet)
        {
            // This overrides the base class and fires only the conditional list, so the callbacks
            // of TimeBasedWait are never fired for this node.
            ProcessStatement(callbackSet, MyCallbacks);
        }
        #endregion Callback related Methods and Variables
    }
}
