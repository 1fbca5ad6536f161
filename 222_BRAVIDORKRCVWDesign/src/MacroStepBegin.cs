/*
 * Tree node for a source line; it keeps its callbacks apart from other node types by handing the
 * TreeNode helpers its own static list.
 */
using System;
using System.Collections;

namespace BRAVIDOR.KRC.VW.Design
{
  public class MacroStepBegin : TreeNode
  {
    public MacroStepBegin(String theSourceString, int theLineNumber) : base(theSourceString, theLineNumber) {}
    public static void SetProcessStatementCallback(ProcessStatementDelegate callback, int callbackSet) { TreeNode.SetProcessStatementCallback(callback, callbackSet, MyCallbacks); }
     /// <summary>
     /// Passes MyCallbacks, the same list that SetProcessStatementCallback fills.
     /// </summary>
     public override void ProcessStatement(int callbackSet) { ProcessStatement(callbackSet, MyCallbacks); }
     private static ArrayList MyCallbacks = new ArrayList(2);
  }
}
