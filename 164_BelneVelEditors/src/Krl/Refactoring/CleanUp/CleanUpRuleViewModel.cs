/*
 * Wraps one cleanup rule for list binding: the display name is read-only, and Enabled reads and
 * writes go straight through to the wrapped rule.
 */
using BelneVel.CoreUtil.Windows;

namespace BelneVel.Editors.Krl.Refactoring.CleanUp
{
  public class CleanUpRuleViewModel
  {
    public CleanUpRuleViewModel(ICleanupRule rule)
    {
      Rule = rule;
    }

    public string DisplayName
    {
      get { return Rule.DisplayName; }
    }

    public bool Enabled
    {
      get { return Rule.Enabled; }
      set { Rule.Enabled = value; }
    }

    public ICleanupRule Rule { get; set; }
  }
}
