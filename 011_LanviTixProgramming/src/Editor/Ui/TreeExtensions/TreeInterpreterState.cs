/*
 * Lists the interpreter states a statement tree node can show. None is the default value.
 */
namespace LanviTix.Programming.Editor.Ui.TreeExtensions
{
   public enum TreeInterpreterState
   {
      None,
      NotExecuting,
      Reset,
      End,
      Stop,
      Active,
      ActiveCall,
      InactiveCall,
      ActiveChild,
      InactiveChild,
   }
}
