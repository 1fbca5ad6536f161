/*
 * Immutable event data for a property change on a statement scope, with the same four values as
 * the statement variant. ToString shows scope, change type and property but not OldValue.
 */
using System;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Programs.Observer
{
  public class StatementScopePropertyChangedEventArgs : EventArgs
  {
    public StatementScopePropertyChangedEventArgs(IStatementScope statementScope, PropertyChangeType changeType, IProperty property, object oldValue)
    {
      this.StatementScope = statementScope;
      this.ChangeType = changeType;
      this.Property = property;
      this.OldValue = oldValue;
    }

    public IStatementScope StatementScope { get; }

    public PropertyChangeType ChangeType { get; }

    public IProperty Property { get; }

    public object OldValue { get; }

    public override string ToString()
    {
      return string.Format("StatementScope: {0}, ChangeType: {1}, Property: {2}", this.StatementScope, this.ChangeType, this.Property);
    }
  }
}
