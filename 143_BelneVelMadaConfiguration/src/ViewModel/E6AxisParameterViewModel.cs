/*
 * Shows one E6Axis value as twelve separately editable numeric rows, A1 to A6 and E1 to E6, and
 * tracks for each row whether it differs from a saved snapshot. Each E6AxisItem picks its
 * component out of the owning view model's Value by name. Writing a row reads Value, changes one
 * field and assigns the result back to Value. The parent counts as dirty while any row is dirty.
 * Save hands off to the base save and then takes a new snapshot of every row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.CoreUtil.Misc;
using BelneVel.CoreUtil.Windows;
using BelneVel.MadaConfiguration.KrcTypes;

namespace BelneVel.MadaConfiguration.ViewModel
{
  public class E6AxisParameterViewModel : PropertyViewModelGeneric<E6Axis>
  {
    public E6AxisParameterViewModel(IPropertiesNode propertyOwner, [NotNull] IServiceProvider serviceProvider, Func<string, string> resolveResource, Common.LockHandling.LockCondition canParameterEditCondition)
      : base(propertyOwner, serviceProvider, resolveResource, canParameterEditCondition)
    {
      // The resource key comes from the owner node's simple name.
      ResourceKey = propertyOwner.SimpleName();
      // Runs after the base constructor, because each item's constructor calls ResetDirtyState,
      // which reads Value right away.
      InitItems();
    }

    public IList<E6AxisItem> E6AxisItems { get; private set; }
    /// <summary>
    /// Only the rows decide dirtiness. For example, if A3 is changed from 10 to 12, the A3 row is
    /// no longer close to its snapshot, so the whole parameter reports dirty.
    /// </summary>
    public override bool IsDirty => E6AxisItems.Any(i => i.IsDirty);

    public override void Save()
    {
      // The rows take new snapshots only after base.Save returns. If it throws, the rows stay
      // dirty.
      base.Save();
      foreach (var item in E6AxisItems)
      {
        item.ResetDirtyState();
      }
      // Raised once after all rows are reset. ResetDirtyState only fires PropertyChanged for
      // IsDirty, so the parent's own IsDirtyChanged has to be raised here.
      RaiseIsDirtyChanged();
    }

    private void InitItems()
    {
      ParameterType = "NumericFloat";
      // The list order is the row order. Every name must match a case in GetValue, or that item's
      // constructor throws.
      E6AxisItems = new List<E6AxisItem>
                          {
                            new E6AxisItem(this, "A1"),
                            new E6AxisItem(this, "A2"),
                            new E6AxisItem(this, "A3"),
                            new E6AxisItem(this, "A4"),
                            new E6AxisItem(this, "A5"),
                            new E6AxisItem(this, "A6"),
                            new E6AxisItem(this, "E1"),
                            new E6AxisItem(this, "E2"),
                            new E6AxisItem(this, "E3"),
                            new E6AxisItem(this, "E4"),
                            new E6AxisItem(this, "E5"),
                            new E6AxisItem(this, "E6")
                          };

      foreach (var item in E6AxisItems)
      {
        // Relays each row's IsDirtyChanged to the parent's IsDirtyChanged.
        item.IsDirtyChanged += OnFrameIsDirtyChanged;
      }
    }

    private void OnFrameIsDirtyChanged(object sender, EventArgs eventArgs)
    {
      RaiseIsDirtyChanged();
    }
  }

  public class E6AxisItem : NotifyPropertyChanged
  {
    private readonly E6AxisParameterViewModel e6AxisParameterViewModel;
    private readonly string name;
    /// <summary>
    /// Holds the component value from the last ResetDirtyState, taken at construction or after
    /// Save.
    /// </summary>
    private double originalValue;

    public E6AxisItem(E6AxisParameterViewModel e6AxisParameterViewModel, string name)
    {
      this.e6AxisParameterViewModel = e6AxisParameterViewModel;
      this.name = name;

      ResetDirtyState();
    }

    public event EventHandler IsDirtyChanged;

    public void RaiseIsDirtyChanged()
    {
      var temp = IsDirtyChanged;
      temp?.Invoke(this, EventArgs.Empty);
    }

    public bool IsDirty
    {
      // Uses DoubleUtil.AreClose rather than ==, so a value that differs from the snapshot only
      // within that tolerance still counts as clean.
      get { return !DoubleUtil.AreClose(Value, originalValue); }
    }

    public string Name
    {
      get { return name; }
    }

    public double Value
    {
      get
      {
        return GetValue();
      }
      set
      {
        SetValue(value);
      }
    }

    #region functions

    public void ResetDirtyState()
    {
      originalValue = GetValue();
      FirePropertyChanged(() => IsDirty);
    }

    private double GetValue()
    {
      // The row name selects the field. Any name outside the twelve throws InvalidDataException.
      switch (name)
      {
        case "A1":
          return e6AxisParameterViewModel.Value.A1;
        case "A2":
          return e6AxisParameterViewModel.Value.A2;
        case "A3":
          return e6AxisParameterViewModel.Value.A3;
        case "A4":
          return e6AxisParameterViewModel.Value.A4;
        case "A5":
          return e6AxisParameterViewModel.Value.A5;
        case "A6":
          return e6AxisParameterViewModel.Value.A6;
        case "E1":
          return e6AxisParameterViewModel.Value.E1;
        case "E2":
          return e6AxisParameterViewModel.Value.E2;
        case "E3":
          return e6AxisParameterViewModel.Value.E3;
        case "E4":
          return e6AxisParameterViewModel.Value.E4;
        case "E5":
          return e6AxisParameterViewModel.Value.E5;
        case "E6":
          return e6AxisParameterViewModel.Value.E6;
        default:
          throw new System.IO.InvalidDataException("Name must be A1, A2, A3, A4, A5, A6, E1, E2, E3, E4, E5 or E6");
      }
    }

    private void SetValue(double value)
    {
      // The setter works on the whole value: read it, change one field, then assign it back
      // through the parent's Value setter below.
      var e6Axis = e6AxisParameterViewModel.Value;
      switch (name)
      {
        case "A1":
          // A value close to the current one returns early, so nothing is written and nothing is
          // notified. For example, setting A1 to 5.0 when it is already 5.0 changes nothing.
          if (DoubleUtil.AreClose(e6Axis.A1, value)) { return; }
          e6Axis.A1 = value;
          break;
        case "A2":
          if (DoubleUtil.AreClose(e6Axis.A2, value)) { return; }
          e6Axis.A2 = value;
          break;
        case "A3":
          if (DoubleUtil.AreClose(e6Axis.A3, value)) { return; }
          e6Axis.A3 = value;
          break;
        case "A4":
          if (DoubleUtil.AreClose(e6Axis.A4, value)) { return; }
          e6Axis.A4 = value;
          break;
        case "A5":
          if (DoubleUtil.AreClose(e6Axis.A5, value)) { return; }
          e6Axis.A5 = value;
          break;
        case "A6":
          if (DoubleUtil.AreClose(e6Axis.A6, value)) { return; }
          e6Axis.A6 = value;
          break;
        case "E1":
          if (DoubleUtil.AreClose(e6Axis.E1, value)) { return; }
          e6Axis.E1 = value;
          break;
        case "E2":
          if (DoubleUtil.AreClose(e6Axis.E2, value)) { return; }
          e6Axis.E2 = value;
          break;
        case "E3":
          if (DoubleUtil.AreClose(e6Axis.E3, value)) { return; }
          e6Axis.E3 = value;
          break;
        case "E4":
          if (DoubleUtil.AreClose(e6Axis.E4, value)) { return; }
          e6Axis.E4 = value;
          break;
        case "E5":
          if (DoubleUtil.AreClose(e6Axis.E5, value)) { return; }
          e6Axis.E5 = value;
          break;
        case "E6":
          if (DoubleUtil.AreClose(e6Axis.E6, value)) { return; }
          e6Axis.E6 = value;
          break;
      }

      // Assigning the modified value back is how the change reaches the parent view model.
      e6AxisParameterViewModel.Value = e6Axis;

      // Both notifications are needed because IsDirty is computed from Value.
      FirePropertyChanged(() => Value);
      FirePropertyChanged(() => IsDirty);
    }

    #endregion
  }
}
