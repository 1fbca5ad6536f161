/*
 * Exposes one transformation chain, ending at a given kinematic node, as a group of frame
 * parameters: up to three axis frames, an optional flange and an optional measurement pin. Callers
 * read and write these frames by ExternalTransformationFrameType through GetFrame and SetFrame,
 * which cast each parameter to IFrameParameterViewModel. The constructor subscribes to
 * PropertyChanged on every item and turns each "Value" change into a single Changed event. Dispose
 * removes those subscriptions before the base class is disposed. The owning
 * TransformationParameterProvider supplies the machine, services, resource lookup and edit lock,
 * and it also receives culture updates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.ViewModel
{
  public sealed class ExtendedTransformationViewModel : ItemsPropertyViewModel, IExternalTransformationProxy
  {
    public ExtendedTransformationViewModel(
      IKinematicNode endNode,
      List<PropertyViewModel> axes,
      PropertyViewModel flange,
      PropertyViewModel measurementPin,
      TransformationParameterProvider owner)
      : base(owner.Machine, owner.MachineModel.ServiceProvider, owner.ResolveResource, owner.CanParameterEditCondition)
    {
      // InitializeItems yields Axes, Flange and MeasurementPin, so these are assigned before Items
      // is read at the end of the constructor.
      this.EndNode = endNode;
      this.Axes = axes;
      this.Flange = flange;
      this.MeasurementPin = measurementPin;
      this.Owner = owner;

      ResourceKey = "MachineTransformation";
      // With several transformations on one machine, the key is made unique per end node. If the
      // resource resolves to "Machine transformation" and the node identifier is "N2", GroupKey
      // becomes "Machine transformation (N2)". Identifier returns this key.
      GroupKey = Owner.IsMultiTrafoKinematic
        ? ResolveResource("MachineTransformation") + " (" + endNode.GetIdentifier() + ")"
        : "MachineTransformation";

      foreach (var item in this.Items)
      {
        item.PropertyChanged += this.OnPropertyChanged;
      }
    }

    /// <summary>
    /// Raised every time a translation or rotational value is changed.
    /// </summary>
    public event EventHandler Changed;

    #region properties

    /// <summary>
    /// A unique identifier for the transformation item.
    /// </summary>
    public string Identifier => GroupKey;

    /// <summary>
    /// Gets the end node of the transformation chain. The transformation consists of multiple frames of arbitrary type.
    /// </summary>
    /// <remarks>
    /// Usually, the end node is the robot flance, but it could be any other node.
    /// </remarks>
    public IKinematicNode EndNode { get; }


    public List<PropertyViewModel> Axes { get; }

    /// <inheritdoc />
    public PropertyViewModel Flange { get; }

    /// <inheritdoc />
    public PropertyViewModel MeasurementPin { get; }


    public TransformationParameterProvider Owner { get; }

    #endregion

    #region methods

    /// <inheritdoc cref="IExternalTransformationProxy.GetFrame"/>
    public Frame? GetFrame(ExternalTransformationFrameType type)
    {
      switch (type)
      {
        case ExternalTransformationFrameType.RootAxis1:
          // Axis frames are positional: index 0 is root to axis 1, index 1 is axis 1 to axis 2,
          // and index 2 is axis 2 to axis 3. A chain with fewer axes yields null here instead of
          // throwing.
          return this.Axes.Count > 0 ? ((IFrameParameterViewModel)this.Axes[0]).Value : null;

        case ExternalTransformationFrameType.Axis1Axis2:
          return this.Axes.Count > 1 ? ((IFrameParameterViewModel)this.Axes[1]).Value : null;

        case ExternalTransformationFrameType.Axis2Axis3:
          return this.Axes.Count > 2 ? ((IFrameParameterViewModel)this.Axes[2]).Value : null;

        case ExternalTransformationFrameType.Flange:
          // Flange and MeasurementPin may be null, because InitializeItems skips them in that
          // case, and then the result is null.
          return ((IFrameParameterViewModel)this.Flange)?.Value;

        case ExternalTransformationFrameType.MeasurementPin:
          return ((IFrameParameterViewModel)this.MeasurementPin)?.Value;
      }

      // Reached only for a type not handled above, since every handled case returns.
      throw new ArgumentOutOfRangeException(nameof(type), type, null);
    }


    /// <inheritdoc cref="IExternalTransformationProxy.SetFrame"/>
    public void SetFrame(ExternalTransformationFrameType type, Frame? frame)
    {
      switch (type)
      {
        // A null frame is written as the default Frame. If the parameter then reports a "Value"
        // change, OnPropertyChanged raises Changed.
        case ExternalTransformationFrameType.RootAxis1:
          ((IFrameParameterViewModel)this.Axes[0]).Value = frame.GetValueOrDefault();
          break;

        case ExternalTransformationFrameType.Axis1Axis2:
          ((IFrameParameterViewModel)this.Axes[1]).Value = frame.GetValueOrDefault();
          break;

        case ExternalTransformationFrameType.Axis2Axis3:
          ((IFrameParameterViewModel)this.Axes[2]).Value = frame.GetValueOrDefault();
          break;

        case ExternalTransformationFrameType.Flange:
          ((IFrameParameterViewModel)this.Flange).Value = frame.GetValueOrDefault();
          break;

        case ExternalTransformationFrameType.MeasurementPin:
          ((IFrameParameterViewModel)this.MeasurementPin).Value = frame.GetValueOrDefault();
          break;

        default:
          throw new ArgumentOutOfRangeException(nameof(type), type, null);
      }
    }


    public int AxesCount => this.Axes.Count;

    /// <summary>
    /// Frames are shown whenever this group is not filtered out. Images are never offered, so
    /// ImageParameters is null and ImagesVisible is false.
    /// </summary>
    public bool FramesVisible => !IsFiltered;

    public ImageParametersViewModel ImageParameters => null;

    public bool ImagesVisible => false;

    public override void UpdateCultureDependentValues()
    {
      base.UpdateCultureDependentValues();
      // After the base refreshes this group's own texts, the owner is asked to refresh its
      // culture-dependent state too.
      Owner.UpdateCulture();
    }

    protected override void Dispose(bool disposing)
    {
      // Detaches the handlers attached in the constructor, so a disposed group no longer raises
      // Changed.
      foreach (var item in this.Items)
      {
        item.PropertyChanged -= OnPropertyChanged;
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// The order is all axes in list order, then the flange, then the measurement pin; optional
    /// frames that are null are left out.
    /// </summary>
    protected override IEnumerable<PropertyViewModel> InitializeItems()
    {
      foreach (var axis in Axes)
      {
        yield return axis;
      }

      if (Flange != null)
      {
        yield return Flange;
      }

      if (MeasurementPin != null)
      {
        yield return MeasurementPin;
      }
    }

    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only changes of the frame value itself are forwarded as Changed; any other property name
      // is ignored.
      if (e.PropertyName == "Value")
      {
        this.Changed?.Invoke(this, EventArgs.Empty);
      }
    }

    #endregion methods
  }
}
