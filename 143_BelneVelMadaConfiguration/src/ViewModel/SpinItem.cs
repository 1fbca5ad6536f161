namespace BelneVel.MadaConfiguration.ViewModel
{
  using System.Linq.Expressions;

  using BelneVel.CoreUtil.Misc;
  using BelneVel.CoreUtil.Windows;
  using BelneVel.MadaConfiguration.KrcTypes;

  /// <summary>
  /// Item for a Spinvisualisation, e.g MadaKRC_Spindefinition
  /// </summary>
  public class SpinItem : NotifyPropertyChanged
  {
    /// <summary>
    /// The name
    /// </summary>
    private readonly string name;
    
    /// <summary>
    /// The spin view model
    /// </summary>
    private readonly SpinParameterViewModel spinViewModel;

    /// <summary>
    /// The original value
    /// </summary>
    private double originalValue;

    /// <summary>
    /// Initializes a new instance of the <see cref="SpinItem"/> class.
    /// </summary>
    /// <param name="spinViewModel">The spin view model.</param>
    /// <param name="name">The name.</param>
    public SpinItem(SpinParameterViewModel spinViewModel, string name)
    {
      this.spinViewModel = spinViewModel;
      this.name = name;

      // The baseline is read immediately, so an unknown name throws InvalidDataException here.
      this.ResetDirtyState();
    }

    /// <summary>
    /// Gets a value indicating whether this instance is dirty.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is dirty; otherwise, <c>false</c>.
    /// </value>
    public bool IsDirty
    {
      get
      {
        // Compares with a tolerance so that tiny floating-point differences do not mark the item
        // dirty.
        return !DoubleUtil.AreClose(this.Value, this.originalValue);
      }
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <value>
    /// The name.
    /// </value>
    public string Name
    {
      get
      {
        return this.name;
      }
    }

    /// <summary>
    /// Gets or sets the value.
    /// </summary>
    /// <value>
    /// The value.
    /// </value>
    public double Value
    {
      get
      {
        return this.GetValue();
      }

      set
      {
        this.SetValue(value);
      }
    }

    /// <summary>
    /// Resets the dirty state.
    /// </summary>
    public void ResetDirtyState()
    {
      this.originalValue = this.GetValue();
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <returns>The Value as double.</returns>
    /// <exception cref="System.IO.InvalidDataException">Name must be SpinAxis, SpinBeta, SpinRadG, SpinRadH or SpinSg</exception>
    private double GetValue()
    {
      switch (this.name)
      {
        case "SpinAxis":
          return this.spinViewModel.Value.SpinAxis;
        case "SpinBeta":
          return this.spinViewModel.Value.SpinBeta;
        case "SpinRadG":
          return this.spinViewModel.Value.SpinRadG;
        case "SpinRadH":
          return this.spinViewModel.Value.SpinRadH;
        case "SpinSg":
          return this.spinViewModel.Value.SpinSg;
        default:
          throw new System.IO.InvalidDataException("Name must be SpinAxis, SpinBeta, SpinRadG, SpinRadH or SpinSg");
      }
    }

    /// <summary>
    /// Sets the value.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetValue(object value)
    {
      // The whole Spin is read, one field is changed, and the Spin is assigned back through Value,
      // so the parent view model's setter sees the change.
      var oldValue = this.spinViewModel.Value;

      int intValue;
      double doubleValue;

      switch (this.name)
      {
        case "SpinAxis":
          // This field accepts whole numbers only; "2.5" fails to parse. On a failed parse the
          // field stays as it was, but the Spin is still written back and notified, so the binding
          // shows the stored value again.
          if (!int.TryParse(value.ToString(), out intValue))
          {
            break;
          }

          // An unchanged value returns before any write or notification.
          if (oldValue.SpinAxis == intValue)
          {
            return;
          }

          oldValue.SpinAxis = intValue;
          break;
        case "SpinBeta":
          // ToString and TryParse both use the current culture, so the decimal separator follows
          // it.
          if (!double.TryParse(value.ToString(), out doubleValue))
          {
            break;
          }

          if (DoubleUtil.AreClose(oldValue.SpinBeta, doubleValue))
          {
            return;
          }

          oldValue.SpinBeta = doubleValue;
          break;
        case "SpinRadG":
          if (!double.TryParse(value.ToString(), out doubleValue))
          {
            break;
          }

          if (DoubleUtil.AreClose(oldValue.SpinRadG, doubleValue))
          {
            return;
          }

          oldValue.SpinRadG = doubleValue;
          break;
        case "SpinRadH":
          if (!double.TryParse(value.ToString(), out doubleValue))
          {
            break;
          }

          if (DoubleUtil.AreClose(oldValue.SpinRadH, doubleValue))
          {
            return;
          }

          oldValue.SpinRadH = doubleValue;
          break;
        case "SpinSg":
          if (!int.TryParse(value.ToString(), out intValue))
          {
            break;
          }

          if (oldValue.SpinSg == intValue)
          {
            return;
          }

          oldValue.SpinSg = intValue;
          break;
      }

      // A name with no matching case also reaches this point and writes back the Spin unchanged.
      this.spinViewModel.Value = oldValue;
      this.FirePropertyChanged(() => this.Value);
      this.FirePropertyChanged(() => this.IsDirty);
    }
  }
}
