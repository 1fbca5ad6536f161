/*
 * Immutable event data for a property change on a statement, holding the statement, change kind,
 * property and previous value. ToString leaves out OldValue.
 */
using System;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Programs.Observer
{
  public class StatementPropertyChangedEventArgs : EventArgs
  {
    public StatementPropertyChangedEventArgs(IStatement statement, PropertyChangeType changeType, IProperty property, object oldValue)
    {
      this.Statement = statement;
      this.ChangeType = changeType;
      this.Property = property;
      this.OldValue = oldValue;
    }

    public IStatement Statement { get; }

    public PropertyChangeType ChangeType { get; }

    public IProperty Property { get; }

    public object OldValue { get; }

    public override string ToString()
    {
      return string.Format("Statement: {0}, ChangeType: {1}, Property: {2}", this.Statement, this.ChangeType, this.Property);
    }
  }
}
