using System.Collections;
using System.Collections.Specialized;

namespace BRAVIDOR.KRC.VW.Design
{
    /// <summary>
    /// Represents an error
    /// </summary>
    public class ErrorStatement : TreeNode
    {
        /// <summary>
        /// Contains the information of the error.
        /// </summary>
        public readonly VWProgramError Error;

        /// <summary>
        /// Contains further details of the error in a string collection.
        /// </summary>
        public readonly StringCollection MessageParameters;

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorStatement"/> class.
        /// </summary>
        /// <param name="theErrorException">The error exception.</param>
        /// <param name="theSourceString">The source string.</param>
        /// <param name="theLineNumber">The line number.</param>
        public ErrorStatement(VWProgramException theErrorException, string theSourceString, int theLineNumber)
            : base(theSourceString, theLineNumber)
        {
            // Only references are kept, so the error and its parameter collection are the ones
            // held by the exception.
            Error = theErrorException.Error;
            MessageParameters = theErrorException.MessageParameters;
        }

        /// <summary>
        /// Sets the callback that processes error statements in the passed callback set.
        /// </summary>
        /// <param name="callback">The callback-delegate to execute.</param>
        /// <param name="callbackSet">The callback set to use.</param>
		public static new void SetProcessStatementCallback(ProcessStatementDelegate callback, int callbackSet)
        {
            // Declared with new so that error statements register in their own static list instead
            // of the one used by the base class.
            SetProcessStatementCallback(callback, callbackSet, MyCallbacks);
        }

        /// <summary>
        /// Calls the current callback for the current statement.
        /// The callback must already be defined by calling the method SetProcessStatementCallback.
        /// </summary>
        /// <param name="callbackSet">The callback set to use.</param>
        public override void ProcessStatement(int callbackSet)
        {
            // The callback for this set must already be registered through
            // SetProcessStatementCallback.
            ProcessStatement(callbackSet, MyCallbacks);
        }

        /// <summary>
        /// Array with ErrorStatement callback functions for the different callback sets.
        /// </summary>
        static ArrayList MyCallbacks = new ArrayList(2);
    }
}
