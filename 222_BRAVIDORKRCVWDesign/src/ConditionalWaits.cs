namespace BRAVIDOR.KRC.VW.Design
{
    /// <summary>
    /// Create a new instance of the Wait ONLIN class that represents the parsed task tree node.
    /// </summary>
    public class ConditionalWaitONL : TreeNode
    {
        /// <summary>
        /// Processing of the statement consists of firing all corresponding callbacks
        /// previously registered with the Add method.
        /// </summary>
        /// <param name="callbackSet">Callback set or client identifier</param>
        public override void ProcessStatement(int callbackSet)
        {
            // This class fires only its own callbacks. ConditionalWaitBIS keeps a separate list
            // for its own callbacks.
            ProcessStatement(callbackSet, MyCallbacks);
        }
        /// <summary>
        /// The boolean expression to specify the condition for continued
        /// program execution of the wait ONLINE instruction.
        /// </summary>
        public readonly Expression WaitCondition;
        /// <summary>
        /// Constructor for the wait instruction.
        /// </summary>
        /// <param name="theWaitCondition">
        /// The WaitCondition defines the expression which has to evaluate to true in order to
        /// resume interpreting the subsequent statements of the current file.
        /// </param>
        /// <param name="theSourceString">Source String.(Only used for error reporting in Parser)</param>
        /// <param name="theLineNumber">Line Number.(Only used for error reporting in Parser)</param>
        public ConditionalWaitONL(Expression theWaitCondition,
            string theSourceString, int theLineNumber)
            : base(theSourceString, theLineNumber)
        {
            // The expression is stored without any validation.
            this.WaitCondition = theWaitCondition;
        }

        #region Callback related Methods and Variables
        /// <summary>
        /// This static list is shared by all ConditionalWaitONL nodes for the lifetime of the
        /// process.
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
            // A callback registered here is not seen by ConditionalWaitBIS.
            TreeNode.SetProcessStatementCallback(callback, callbackSet, MyCallbacks);
        }
        #endregion Callback related Methods and Variables
    }

    /// <summary>
    /// Create a new instance of the Wait BIS class that represents the parsed task tree node.
    /// </summary>
    public class ConditionalWaitBIS : TreeNode
    {
        /// <summary>
        /// Processing of the statement consists of firing all corresponding callbacks
        /// previously registered with the Add method.
        /// </summary>
        /// <param name="callbackSet">Callback set or client identifier</param>
        public override void ProcessStatement(int callbackSet)
        {
            // The list used here is separate from the one in ConditionalWaitONL.
            ProcessStatement(callbackSet, MyCallbacks);
        }
        /// <summary>
        /// The boolean expression to specify the condition for continued
        /// program execution of the wait BIS instruction.
        /// </summary>
        public readonly Expression WaitCondition;
        /// <summary>
        /// Constructor for the wait instruction.
        /// </summary>
        /// <param name="theWaitCondition">
        /// The WaitCondition defines the expression which has to evaluate to true in order to
        /// resume interpreting the subsequent statements of the current file.
        /// </param>
        /// <param name="theSourceString">Source String.(Only used for error reporting in Parser)</param>
        /// <param name="theLineNumber">Line Number.(Only used for error reporting in Parser)</param>
        public ConditionalWaitBIS(Expression theWaitCondition,
            string theSourceString, int theLineNumber)
            : base(theSourceString, theLineNumber)
        {
            // The expression is stored without any validation.
            this.WaitCondition = theWaitCondition;
        }

        #region Callback related Methods and Variables
        /// <summary>
        /// This static list is shared by all ConditionalWaitBIS nodes.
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
            // The registration applies only to ConditionalWaitBIS.
            TreeNode.SetProcessStatementCallback(callback, callbackSet, MyCallbacks);
        }
        #endregion Callback related Methods and Variables
    }
}
