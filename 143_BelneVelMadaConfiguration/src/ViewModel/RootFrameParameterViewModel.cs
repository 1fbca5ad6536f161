/*
 * Edits one controller's root frame as six components and saves it through a
 * MeasurementDataAccessor. The frame is loaded from the accessor at construction, or set to
 * Frame.Zero when none is stored. Save writes Value back, resets each FrameItem's dirty state and
 * raises IsDirtyChanged. IsDirty is derived from the items, and each item's dirty change is
 * forwarded as this parameter's IsDirtyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Common.LockHandling;
using BelneVel.CoreUtil.Windows;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.MeasurementDataAccessor;

namespace BelneVel.MadaConfiguration.ViewModel
{
  public sealed class RootFrameParameterViewModel : PropertyViewModel, IFrameParameterViewModel
  {
    #region fields

    private Frame currentValue;

    private readonly IKinematicMachine kinematicMachine;

    private readonly MeasurementDataAccessor.MeasurementDataAccessor measurementDataAccessor;

    #endregion fields

    #region constructors and destructor

    public RootFrameParameterViewModel(IKinematicMachine kinematicMachine, string name, string description,
      string slaveControllerName, [NotNull] IServiceProvider serviceProvider, Func<string, string> resolveResource, LockCondition canParameterEditCondition, MeasurementDataAccessor.MeasurementDataAccessor measurementDataAccessor)
      : base(kinematicMachine, serviceProvider, resolveResource, canParameterEditCondition)
    {
      this.Name = name;
      this.Description = description;
      // The slave controller's name also serves as the automation id.
      this.AutomationId = slaveControllerName;
      this.kinematicMachine = kinematicMachine;
      this.measurementDataAccessor = measurementDataAccessor;
      this.currentValue = GetFrameValue();
      InitItems();
    }

    #endregion constructors and destructor

    #region properties

    public string AutomationId { get; set; }

    /// <summary>
    /// This is dirty when any item reports itself dirty.
    /// </summary>
    public override bool IsDirty => FrameItems.Any(i => i.IsDirty);

    /// <summary>
    /// Root frames are always shown and always editable here.
    /// </summary>
    public override bool IsVisible => true;


    public override bool IsWritable => true;

    public override object GetValue()
    {
      return this.Value;
    }

    public override void Save()
    {
      this.measurementDataAccessor.SetMeasurementData(this.kinematicMachine, this.Value);
      foreach (var item in FrameItems)
      {
        item.ResetDirtyState();
      }
      this.RaiseIsDirtyChanged();
    }

    public Frame Value
    {
      get { return currentValue; }
      set
      {
        // Equal frames are ignored, so no notification, dirty check or validation runs for them.
        if (currentValue.Equals(value))
        {
          return;
        }
        // The dirty flag is sampled before the change, so IsDirtyChanged and the IsDirty
        // notification fire only when the flag flips.
        var dirty = IsDirty;
        this.currentValue = value;
        FirePropertyChanged(() => Value);
        if (IsDirty != dirty)
        {
          this.RaiseIsDirtyChanged();
          FirePropertyChanged(() => IsDirty);
        }

        // When a validation context is attached, the new value is validated and IsValid and Error
        // are refreshed.
        if (this.ValidationContext != null)
        {
          this.ValidationContext.Validate(this);
          FirePropertyChanged(() => IsValid);
          FirePropertyChanged(() => Error);
        }
      }
    }

    public IList<FrameItem> FrameItems { get; private set; }

    /// <summary>
    /// A root frame has no variable name, so this is always empty.
    /// </summary>
    public string VariableName => string.Empty;

    #endregion properties

    #region methods

    private void InitItems()
    {
      // There is one item per frame component, in the order X, Y, Z, A, B, C. Each item's dirty
      // changes are forwarded through OnFrameIsDirtyChanged.
      FrameItems = new List<FrameItem>
      {
        new FrameItem(this, "X", ResolveResource),
        new FrameItem(this, "Y", ResolveResource),
        new FrameItem(this, "Z", ResolveResource),
        new FrameItem(this, "A", ResolveResource),
        new FrameItem(this, "B", ResolveResource),
        new FrameItem(this, "C", ResolveResource)
      };
      foreach (var item in FrameItems)
      {
        item.IsDirtyChanged += this.OnFrameIsDirtyChanged;
      }
    }
    
    private void OnFrameIsDirtyChanged(object sender, EventArgs eventArgs)
    {
      this.RaiseIsDirtyChanged();
    }

    private Frame GetFrameValue()
    {
      var measurement = this.measurementDataAccessor.GetMeasurementData(this.kinematicMachine);
      // A machine without stored measurement data starts from Frame.Zero, so Save writes
      // Frame.Zero if the frame is left unchanged.
      if (!measurement.HasValue)
      {
        return Frame.Zero;
      }
      return measurement.GetValueOrDefault();
    }
    #endregion methods
  }
}
