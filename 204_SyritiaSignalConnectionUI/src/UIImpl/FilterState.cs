using System;
using Syritia.Components;

namespace Syritia.SignalConnection.UIImpl
{
  /// <summary>
  /// The state of a signal list's connection filter (show connected / show non-connected signals), read from the
  /// filter command's state: <see cref="ShowConnected"/> is the command's checked bit, set while the list shows the
  /// signals the filter names.
  /// </summary>
  public struct FilterState : IEquatable<FilterState>
  {
    /// <summary>The filter shows its signals (the filter command is checked).</summary>
    public static readonly FilterState ShowConnected = new FilterState(CommandStates.Checked);

    /// <summary>The filter hides its signals.</summary>
    public static readonly FilterState None = new FilterState(CommandStates.None);

    private readonly CommandStates state;

    private FilterState(CommandStates state)
    {
      this.state = state;
    }

    /// <summary>The filter state of a filter command's state.</summary>
    public static implicit operator FilterState(CommandStates state)
    {
      return new FilterState(state);
    }

    /// <summary>The bits both states have.</summary>
    public static FilterState operator &(FilterState left, FilterState right)
    {
      return new FilterState(left.state & right.state);
    }

    public static bool operator ==(FilterState left, FilterState right)
    {
      return left.state == right.state;
    }

    public static bool operator !=(FilterState left, FilterState right)
    {
      return left.state != right.state;
    }

    public bool Equals(FilterState other)
    {
      return state == other.state;
    }

    public override bool Equals(object obj)
    {
      return obj is FilterState && Equals((FilterState)obj);
    }

    public override int GetHashCode()
    {
      return (int)state;
    }

    public override string ToString()
    {
      return state.ToString();
    }
  }
}
