using System;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Infrastructure
{
  /// <summary>
  /// Command of the PROFINET topology editor's view models: the relay command of CoreUtil under the
  /// name the topology code uses.
  /// </summary>
  public class RelayCommand : BelneVel.CoreUtil.Windows.Input.RelayCommand
  {
    public RelayCommand(Action<object> execute)
      : base(execute)
    {
    }

    public RelayCommand(Action<object> execute, Predicate<object> canExecute)
      : base(execute, canExecute)
    {
    }
  }
}
