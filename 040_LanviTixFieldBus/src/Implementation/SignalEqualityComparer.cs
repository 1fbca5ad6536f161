/*
 * Treats signals as equal when their Input value, bit length and type display text match, so
 * signals with different names can compare equal in Distinct or dictionary lookups.
 */
using System.Collections.Generic;
using LanviTix.FieldBus.Interfaces;

namespace LanviTix.FieldBus.Implementation
{
  public class SignalEqualityComparer : IEqualityComparer<ISignal>
  {
    public bool Equals(ISignal x, ISignal y)
    {
      // The same reference, including both null, is equal; a single null never is.
      if (ReferenceEquals(x, y))
        return true;
      if (x is null)
        return false;
      if (y is null)
        return false;

      return x.Input == y.Input && Equals(x.Type.BitLength, y.Type.BitLength) &&
             Equals(x.Type.DisplayText, y.Type.DisplayText);
    }

    public int GetHashCode(ISignal obj)
    {
      // Hashes the same fields that Equals compares: Input, Type.BitLength and Type.DisplayText.
      return unchecked(obj.Input.GetHashCode() * 397 ^ (obj.Type != null
        ? EqualityComparer<object>.Default.GetHashCode(obj.Type.BitLength) * 397 ^
          EqualityComparer<object>.Default.GetHashCode(obj.Type.DisplayText)
        : 0));
    }
  }
}
