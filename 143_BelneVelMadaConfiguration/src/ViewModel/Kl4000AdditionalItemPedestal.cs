using BelneVel.CoreUtil.Windows;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.ComponentModel;

namespace BelneVel.MadaConfiguration.ViewModel
{
  /// <summary>
  /// Provides functionality of an additional item pedestal for Kl4000ComposedDescriptionViewModel.
  /// </summary>
  public class Kl4000AdditionalItemPedestal : Kl4000AdditionalItemWeightBase, IKl4000AdditionalWeight
  {
    /// <summary>
    /// An item created as dirty reports dirty until its dirty state is reset.
    /// </summary>
    private bool initialDirtyStatus;
    private DirtyIntValue height;

    /// <summary>
    /// Initializes a new instance of the <see cref="Kl4000AdditionalItemPedestal"/> class.
    /// </summary>
    /// <param name="series">Kl4000 series.</param>
    /// <param name="weight">The weight [kg].</param>
    /// <param name="height">The height [mm].</param>
    /// <param name="caption">The caption.</param>
    /// <param name="hasRobot">Specifies if a robot is attached or not.</param>
    /// <param name="isDirty">Specifies whether there were any changes.</param>
    public Kl4000AdditionalItemPedestal(
      string series,
      float weight,
      int height,
      LinearUnitParameterViewModelCaptions caption,
      bool hasRobot,
      bool isDirty) : base(
                           null,
                           Kl4000AdditionalItemType.Pedestal,
                           caption,
                           weight,
                           hasRobot)
    {
      // Like the weight, the height starts dirty only when no robot is attached.
      Height = new DirtyIntValue(height, !hasRobot);
      // The height subscription above is already active; the flag set here counts from the next
      // recompute, which the following line forces.
      initialDirtyStatus = isDirty;
      IsDirty = GetDirty();
      Series = series;
    }

    /// <summary>
    /// Gets a value indicating whether [can remove item].
    /// </summary>
    public override bool CanRemoveItem => false;

    /// <summary>
    /// Gets or sets the height.
    /// </summary>
    public DirtyIntValue Height
    {
      get
      {
        return height;
      }
      set
      {
        if (ReferenceEquals(value, height))
        {
          return;
        }

        if (height != null)
        {
          height.IsDirtyChanged -= UpdateDirty;
          height.PropertyChanged -= HeightPropertyChanged;
        }

        height = value;

        if (height != null)
        {
          height.IsDirtyChanged += UpdateDirty;
          height.PropertyChanged += HeightPropertyChanged;
        }

        FirePropertyChanged(() => Height);
      }
    }

    /// <summary>
    /// Gets or sets the series.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Property has to be changed, because selected station should not be trigger a property changed event every time an item is added or removed.")]
    public string Series
    {
      get; set;
    }

    public override Kl4000AdditionalItemBase Clone()
    {
      // The series is copied as well; the clone is built with no remove action and forced dirty.
      return new Kl4000AdditionalItemPedestal(
        Series,
        Weight.Value,
        height.Value, 
        Captions,
        HasRobot,
        true);
    }

    /// <summary>
    /// Gets the dirty state of the item.
    /// </summary>
    /// <returns>
    /// Returns true if any portion of item is dirty.
    /// </returns>
    protected sealed override bool GetDirty()
    {
      // initialDirtyStatus is cleared only by ResetDirty, so an item built with isDirty true stays
      // dirty until then.
      return initialDirtyStatus ||
             Height.IsDirty ||
             base.GetDirty();
    }

    /// <summary>
    /// Gets the name of the inherited additional item.
    /// </summary>
    /// <returns>
    /// Gets the name of the inherited additional item.
    /// </returns>
    protected override string GetName()
    {
      return string.Format("{0}", Captions.Pedestal);
    }

    /// <summary>
    /// Resets the dirty state of all wrapped parameters.
    /// </summary>
    protected override void ResetDirty()
    {
      initialDirtyStatus = false;

      if (Height.IsDirty)
      {
        Height.IsDirty = false;
      }

      base.ResetDirty();
    }

    private void HeightPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (string.Equals(e.PropertyName, "Value"))
      {
        // A change to zero raises no notification for Height.
        if (Height?.Value != 0)
        {
          FirePropertyChanged(() => Height);
        }
      }
    }
  }
}
