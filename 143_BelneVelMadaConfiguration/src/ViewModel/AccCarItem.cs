/*
 * Exposes one component of the parent view model's AccCar value (X, Y, Z, A, B, C or ABS, chosen
 * by name) as an editable double with its own dirty tracking. Reads and writes go straight through
 * the parent's Value every time. Dirtiness is a difference beyond DoubleUtil.AreClose tolerance
 * from a snapshot taken at construction and on each ResetDirtyState.
 */
using System;
using System.IO;
using BelneVel.CoreUtil.Misc;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.MadaConfiguration.ViewModel
{
  public class AccCarItem : NotifyPropertyChanged
  {
    private readonly AccCarParameterViewModel accCarParameterViewModel;
    private readonly string name;
    /// <summary>
    /// Snapshot that IsDirty compares against; only ResetDirtyState updates it.
    /// </summary>
    private double originalValue;

    public AccCarItem(AccCarParameterViewModel accCarParameterViewModel, string name)
    {
      this.accCarParameterViewModel = accCarParameterViewModel;
      this.name = name;
      // Takes the first snapshot. For any name outside the seven, GetValue throws
      // InvalidDataException here, so such an item cannot be constructed.
      this.ResetDirtyState();
    }

    public event EventHandler IsDirtyChanged;

    /// <summary>
    /// Raises IsDirtyChanged only when called explicitly; SetValue raises PropertyChanged for
    /// IsDirty but does not raise this event.
    /// </summary>
    public void RaiseIsDirtyChanged()
    {
      EventHandler handler = IsDirtyChanged;
      handler?.Invoke(this, EventArgs.Empty);
    }

    public bool IsDirty
    {
      get { return !DoubleUtil.AreClose(Value, originalValue); }
    }

    public void Save()
    {
    }

    public string Name
    {
      get { return name; }
    }

    public double Value
    {
      get { return GetValue(); }
      set { SetValue(value); }
    }

    public void ResetDirtyState()
    {
      this.originalValue = GetValue();
      FirePropertyChanged(() => IsDirty);
    }

    private double GetValue()
    {
      switch (this.name)
      {
        case "X":
          return accCarParameterViewModel.Value.X;
        case "Y":
          return accCarParameterViewModel.Value.Y;
        case "Z":
          return accCarParameterViewModel.Value.Z;
        case "A":
          return accCarParameterViewModel.Value.A;
        case "B":
          return accCarParameterViewModel.Value.B;
        case "C":
          return accCarParameterViewModel.Value.C;
        case "ABS":
          return accCarParameterViewModel.Value.ABS;
        default:
          throw new InvalidDataException("Name must be X, Y, Z, A, B C or ABS");
      }
    }

    private void SetValue(double value)
    {
      var accCar = this.accCarParameterViewModel.Value;
      // Each case returns early when the new value is close to the stored one, so no write-back or
      // notification happens for changes within tolerance.
      switch (this.name)
      {
        case "X":
          if (DoubleUtil.AreClose(accCar.X, value)) return;
          accCar.X = value;
          break;
        case "Y":
          if (DoubleUtil.AreClose(accCar.Y, value)) return;
          accCar.Y = value;
          break;
        case "Z":
          if (DoubleUtil.AreClose(accCar.Z, value)) return;
          accCar.Z = value;
          break;
        case "A":
          if (DoubleUtil.AreClose(accCar.A, value)) return;
          accCar.A = value;
          break;
        case "B":
          if (DoubleUtil.AreClose(accCar.B, value)) return;
          accCar.B = value;
          break;
        case "C":
          if (DoubleUtil.AreClose(accCar.C, value)) return;
          accCar.C = value;
          break;
        case "ABS":
          if (DoubleUtil.AreClose(accCar.ABS, value)) return;
          accCar.ABS = value;
          break;
      }
      // Writes the changed object back through the parent's Value property, then notifies for
      // Value and IsDirty.
      accCarParameterViewModel.Value = accCar;
      FirePropertyChanged(() => Value);
      FirePropertyChanged(() => IsDirty);
    }
  }
}
