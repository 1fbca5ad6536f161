using System.Collections;

namespace BRAVIDOR.KRC.VW.Design
{
    /// <summary>
    /// Create a new instance of the STOP ON PATH class that represents the parsed task tree node.
    /// </summary>
    public class StopPSPS : TreeNode
    {
        /// <summary>
        /// Processing of the statement consists of firing all corresponding callbacks
        /// previously registered with the Add method.
        /// </summary>
        /// <param name="callbackSet">Callback set or client identifier</param>
        public override void ProcessStatement(int callbackSet)
        {
            // This class fires only the callbacks in its own list, independent of StopONL.
            ProcessStatement(callbackSet, MyCallbacks);
        }
        /// <summary>
        /// Property to access the boolean expression.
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
        public StopPSPS(Expression theStopCondition,
            string theSourceString, int theLineNumber)
            : base(theSourceString, theLineNumber)
        {
            // The condition is taken unchecked and stored as given.
            this.StopCondition = theStopCondition;
        }

        #region Callback related Methods and Variables
        /// <summary>
        /// This static list is shared by every StopPSPS instance and kept for the lifetime of the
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
            // The registration lands only in this class's list.
            TreeNode.SetProcessStatementCallback(callback, callbackSet, MyCallbacks);
        }
        #endregion Callback related Methods and Variables
    }
}
