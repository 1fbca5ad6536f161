/*
 * Presents an Int32 parameter as six boolean flags. The constructor reads each flag once from the
 * current Value by masking it with a BitValues member, and from then on the six fields hold the
 * state. Setting a flag to a new value raises its change notification and calls SetValue, which
 * rebuilds Value from all six fields and raises the dirty notification.
 */
using System;
using System.Collections;
using System.Linq.Expressions;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Common.LockHandling;

namespace BelneVel.MadaConfiguration.ViewModel
{
	public class ActiveKarMaskParameterViewModel : PropertyViewModelGeneric<Int32>
  {
		public ActiveKarMaskParameterViewModel([NotNull] IPropertyDescription propertyOwner, [NotNull] IServiceProvider serviceProvider, Func<String, String> resolveResource, LockCondition canParameterEditCondition)
			: base(propertyOwner, serviceProvider, resolveResource, canParameterEditCondition)
		{
      a = BitIsSet(BitValues.BitValueA);
      b = BitIsSet(BitValues.BitValueB);
      c = BitIsSet(BitValues.BitValueC);
      x = BitIsSet(BitValues.BitValueX);
      y = BitIsSet(BitValues.BitValueY);
      z = BitIsSet(BitValues.BitValueZ);
    }

    private Boolean BitIsSet(BitValues bitValue)
    {
      // A flag counts as set when any bit of its BitValues mask is set in Value.
      return (Value & (int) bitValue) != 0;
    }

    private Boolean a;

    public Boolean A
    {
      get
      {
        return a;
      }
      set
      {
        // Assigning the current value returns here, so neither a notification nor a rewrite of
        // Value happens.
        if (a == value)
        {
          return;
        }
        a = value;

        FirePropertyChanged(() => A);
        SetValue();
      }
    }

    private Boolean b;

    public Boolean B
    {
      get
      {
        return b;
      }
      set
      {
        if (b == value)
        {
          return;
        }
        b = value;

        FirePropertyChanged(() => B);
        SetValue();
      }
    }

    private Boolean c;

    public Boolean C
    {
      get
      {
        return c;
      }
      set
      {
        if (c == value)
        {
          return;
        }
        c = value;

        FirePropertyChanged(() => C);
        SetValue();
      }
    }

    private Boolean x;

    public Boolean X
    {
      get
      {
        return x;
      }
      set
      {
        if (x == value)
        {
          return;
        }
        x = value;

        FirePropertyChanged(() => X);
        SetValue();
      }
    }

    private Boolean y;

    public Boolean Y
    {
      get
      {
        return y;
      }
      set
      {
        if (y == value)
        {
          return;
        }
        y = value;

        FirePropertyChanged(() => Y);
        SetValue();
      }
    }

    private Boolean z;

    public Boolean Z
    {
      get
      {
        return z;
      }
      set
      {
        if (z == value)
        {
          return;
        }
        z = value;

        FirePropertyChanged(() => Z);
        SetValue();
      }
    }

    /// <summary>
    /// Sums 2 to the power of each set index, so index 0 is the lowest bit; for entries true,
    /// false, false, false, true, false the result is 1 + 16 = 17.
    /// </summary>
    private Int32 GetIntFromBitArray(BitArray bitArray)
    {
      Int32 value = 0;

      for (Int32 i = 0; i < bitArray.Count; i++)
      {
        if (bitArray[i])
        {
          value += Convert.ToInt16(Math.Pow(2, i));
        }
      }

      return value;
    }

    public void SetValue()
    {
      // Packs by position: x goes to bit 0, y to bit 1, z to bit 2, a to bit 3, b to bit 4 and c
      // to bit 5, giving a value from 0 to 63.
      var bitArray = new BitArray(new[] { x, y, z, a, b, c });
      Value = GetIntFromBitArray(bitArray);

      RaiseIsDirtyChanged();
    }
  }
}
