/*
 * Tree node that keeps its own static callback list, shared by every instance, so registering and
 * processing statements involve only callbacks set through MacroAnfang.
 */
namespace BRAVIDOR.KRC.VW.Design
{
  public class MacroAnfang : TreeNode
  {
    private static System.Collections.ArrayList MyCallbacks = new System.Collections.ArrayList(2);
    public MacroAnfang(string theSourceString, int theLineNumber) : base(theSourceString, theLineNumber)
    {
    }
    /// <summary>
    /// The new modifier hides the base static method, so registration must go through this class to
    /// land in MyCallbacks.
    /// </summary>
    new public static void SetProcessStatementCallback(ProcessStatementDelegate callback, int callbackSet)
    {
      SetProcessStatementCallback(callback, callbackSet, MyCallbacks);
    }
    public override void ProcessStatement(int callbackSet)
    {
      ProcessStatement(callbackSet, MyCallbacks);
    }
  }
}
