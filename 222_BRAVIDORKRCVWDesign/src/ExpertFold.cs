/*
 * Gives ExpertFold nodes a callback list of their own, separate from other TreeNode types;
 * registration and ProcessStatement both pass that private static list to the base class helpers.
 */
using System.Collections;

namespace BRAVIDOR.KRC.VW.Design {
    public class ExpertFold : TreeNode {

        public ExpertFold(string theSourceString, int theLineNumber) :
            base(theSourceString, theLineNumber) {
        }

        public static void SetProcessStatementCallback(ProcessStatementDelegate callback, int callbackSet) {
            SetProcessStatementCallback(callback, callbackSet, MyCallbacks);
        }
        
        public override void ProcessStatement(int callbackSet) {
            ProcessStatement(callbackSet, MyCallbacks);
        }
        
        /// <summary>
        /// One list shared by every ExpertFold instance; 2 is only the starting capacity.
        /// </summary>
        private static ArrayList MyCallbacks = new ArrayList(2);
    }
}
