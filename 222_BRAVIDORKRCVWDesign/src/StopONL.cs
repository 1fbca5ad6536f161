namespace BRAVIDOR.KRC.VW.Design
{
    /// <summary>
    /// Create a new instance of the STOP ON LIN class that represents the parsed task tree node.
    /// </summary>
    public class StopONL : TreeNode
    {
        /// <summary>
        /// Processing of the statement consists of firing all corresponding callbacks
        /// previously registered with the Add method.
        /// </summary>
        /// <param name="callbackSet">Callback set or client identifier</param>
        public override void ProcessStatement(int callbackSet)
        {
            // The callbacks in this list are separate from those of StopPSPS, although both
            // classes hold the same kind of stop condition.
            ProcessStatement(callbackSet, MyCallbacks);
        }
        /// <summary>
        /// The boolean expression to specify the condition for continued
        /// program execution of the stop instruction.
        /// </summary>
        public readonly Expression StopCondition;
        /// <summary>
        /// Constructor for the stop instruction.
        /// </summary>
        /// <param name="theStopCondition">
        /// The StopConditon defines the expression which has to evaluate to true in order to
        /// resume interpreting the subsequent statements of the current file.
        /// </param>
        /// <param name="theSourceString">Source String.(Only used for error reporting in Parser)</param>
        /// <param name="theLineNumber">Line Number.(Only used for error reporting in Parser)</param>
        public StopONL(Expression theStopCondition,
            string theSourceString, int theLineNumber)
            : base(theSourceString, theLineNumber)
        {
            // The condition is stored as given and is not checked here. Whether it is boolean or
            // not null is left to the caller.
            this.StopCondition = theStopCondition;
        }

        #region Callback related Methods and Variables
        /// <summary>
        /// This static list is shared by all StopONL instances and lives for the whole process.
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
            // The callback is stored per node type, so a client has to register with StopONL and
            // with StopPSPS separately to hear about both stop forms.
            TreeNode.SetProcessStatementCallback(callback, callbackSet, StopONL.MyCallbacks);
        }
        #endregion Callback related Methods and Variables
    }
}
