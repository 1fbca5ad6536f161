/*
 * Represents a FOLGE_WAIT node in the parsed tree and hooks it into TreeNode's callback mechanism.
 * Registration through SetProcessStatementCallback and dispatch through ProcessStatement both go
 * through the same static MyCallbacks list, so the callbacks stored there are shared by every
 * FolgeWait instance.
 */
using System.CodeDom;
using System.Collections;

namespace BRAVIDOR.KRC.VW.Design
{
    /// <summary>
    /// Class for parsing arguments that appear inside FOLGE_WAIT { }.
    /// </summary>
    public class FolgeWait : TreeNode
    {     
        #region Constructors

        /// <summary>
        /// Source text and line number go to TreeNode unchanged; no extra state is set.
        /// </summary>
        public FolgeWait ( string theSourceString,
                         int theLineNumber
                         )
            :
            base(theSourceString,
                 theLineNumber)
        {
            
        }

        #endregion Constructors

        #region Member Functions

        public static void SetProcessStatementCallback ( ProcessStatementDelegate callback,
                                                         int callbackSet
                                                       )
        {
            // Forwards to the base helper with MyCallbacks, so the callback is stored in this
            // class's list for the given set.
            TreeNode.SetProcessStatementCallback(callback,
                                                 callbackSet,
                                                 MyCallbacks);
        }

        public override void ProcessStatement ( int callbackSet
                                              )
        {
            // Uses the same list the setter fills, linking registration to dispatch.
            ProcessStatement(callbackSet,
                             MyCallbacks);
        }      
        #endregion Member Functions
               
        #region Data Members

        /// <summary>
        /// Static, so one list serves all instances; capacity 2 is only the starting size.
        /// </summary>
        private static ArrayList MyCallbacks = new ArrayList(2);

        #endregion Data Members
    }
}
