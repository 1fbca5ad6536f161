/*
 * Subprogram tree node with a static callback list separate from other node types, shared by all
 * its instances.
 */
namespace BRAVIDOR.KRC.VW.Design
{
  public class SubprogramAnfang : TreeNode
  {
    private static System.Collections.ArrayList MyCallbacks = new System.Collections.ArrayList(2);
    public SubprogramAnfang(string theSourceString, int theLineNumber) : base(theSourceString, theLineNumber)
    {
    }
    new public static void SetProcessStatementCallback(ProcessStatementDelegate callback, int callbackSet)
    {
      SetProcessStatementCallback(callback, callbackSet, MyCallbacks);
    }
    public override void ProcessStatement(int callbackSet)
    {
      // Passes this class's list, so only callbacks registered through
      // SubprogramAnfang.SetProcessStatementCallback take part in processing.
      ProcessStatement(callbackSet, MyCallbacks);
    }
  }
}
