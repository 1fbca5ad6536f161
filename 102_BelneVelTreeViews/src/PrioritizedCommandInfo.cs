/*
 * Pairs a command description with an integer priority, both set in the constructor and not
 * changeable from outside the class.
 */
namespace BelneVel.TreeViews
{
  using Syritia.UIFramework;

  internal class PrioritizedCommandInfo
  {
    public PrioritizedCommandInfo(CommandInfo commandInfo, int priority)
    {
      this.CommandInfo = commandInfo;
      this.Priority = priority;
    }

    public CommandInfo CommandInfo { get; private set; }

    public int Priority { get; private set; }
  }
}
