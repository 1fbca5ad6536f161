/*
 * Tree node for a source line that routes callback registration and processing through TreeNode
 * helpers with its own static list.
 */
using System;
using System.Collections;

namespace BRAVIDOR.KRC.VW.Design
{
  public class Lookahead : TreeNode
  {
    public Lookahead(String theSourceString, int theLineNumber) : base(theSourceString, theLineNumber) {}
    public static void SetProcessStatementCallback(ProcessStatementDelegate callback, int callbackSet) { TreeNode.SetProcessStatementCallback(callback, callbackSet, MyCallbacks); }
     public override void ProcessStatement(int callbackSet) { ProcessStatement(callbackSet, MyCallbacks); }
     /// <summary>
     /// Shared by every instance; 2 is only the initial capacity.
     /// </summary>
     private static ArrayList MyCallbacks = new ArrayList(2);
  }
}
