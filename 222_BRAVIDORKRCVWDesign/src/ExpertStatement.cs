using System.Collections;

namespace BRAVIDOR.KRC.VW.Design {
  public class ExpertStatement : TreeNode {

    #region Public Interface

    /// <summary>
    /// Constructs a Statement object
    /// </summary>
    public ExpertStatement(string theSourceString, int theLineNumber) :
        base(theSourceString, theLineNumber) {
    }


    /// <summary>
    /// Sets the callback methods to process parsing information
    /// </summary>
    /// <param name="callback">The method that is to be called.  The method defintion must match the signature for <see cref="ProcessStatementDelegate"/></param>
    /// <param name="callbackSet">An integer representing the identifier for the set of callbacks to call in response to a call to ProcessStatement</param>
    /// <remarks>
    /// A callback typically represents logic that processes objects after they are parsed.
    /// The callback methods to be called are loaded according to the set specified by
    /// the client.  When the user invokes ProcessStatement, the callback methods called
    /// is based on the callbackSet passed in. Clients may assign more than one call back method.
    /// </remarks>
    public static void SetProcessStatementCallback(ProcessStatementDelegate callback, int callbackSet) {
       // Registers into this class's own list, so a callback set here applies to every
       // ExpertStatement but not to ExpertFold.
       SetProcessStatementCallback(callback, callbackSet, MyCallbacks);
    }
    
    public override void ProcessStatement(int callbackSet) {
        // Must pass the same list the setter uses, or callbacks registered for this type would not
        // be found.
        ProcessStatement(callbackSet, MyCallbacks);
    }
    
    private static ArrayList MyCallbacks = new ArrayList(2);
    #endregion Public Interface
  }
}
