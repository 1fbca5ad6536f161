/*
 * A parameter view model for an AccCar value that splits the value into seven AccCarItem rows and
 * derives its dirty state from them. Each item's IsDirtyChanged event is forwarded as the view
 * model's own. Save resets every item's snapshot after the base save has completed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Common.LockHandling;
using BelneVel.MadaConfiguration.KrcTypes;

namespace BelneVel.MadaConfiguration.ViewModel
{
  public class AccCarParameterViewModel : PropertyViewModelGeneric<AccCar>
  {
    public AccCarParameterViewModel(IPropertiesNode propertyOwner, [NotNull] IServiceProvider serviceProvider, Func<string, string> resolveResource, LockCondition canParameterEditCondition)
      : base(propertyOwner, serviceProvider, resolveResource, canParameterEditCondition)
    {
      ResourceKey = propertyOwner.SimpleName();
      // The items are built after the base constructor, and each item reads Value right away to
      // take its snapshot.
      InitItems();
    }

    private void InitItems()
    {
      ParameterType = "NumericFloat";
      AccCarItems = new List<AccCarItem>
      {
        new AccCarItem(this, "X"),
        new AccCarItem(this, "Y"),
        new AccCarItem(this, "Z"),
        new AccCarItem(this, "A"),
        new AccCarItem(this, "B"),
        new AccCarItem(this, "C"),
        new AccCarItem(this, "ABS"),
      };

      foreach (AccCarItem accCarItem in AccCarItems)
      {
        accCarItem.IsDirtyChanged += OnFrameIsDirtyChanged;
      }
    }

    private void OnFrameIsDirtyChanged(object sender, EventArgs eventArgs)
    {
      RaiseIsDirtyChanged();
    }

    public IList<AccCarItem> AccCarItems { get; private set; }

    public override void Save()
    {
      // Snapshots are reset only after base.Save returns, so an exception thrown there leaves the
      // items dirty.
      base.Save();
      foreach (AccCarItem accCarItem in AccCarItems)
      {
        accCarItem.ResetDirtyState();
      }
      RaiseIsDirtyChanged();
    }

    /// <summary>
    /// Replaces the base dirty check: the view model is dirty when any item differs from its
    /// snapshot beyond tolerance.
    /// </summary>
    public override bool IsDirty { get { return AccCarItems.Any(i => i.IsDirty); } }

    public string StringValue
    {
      get
      {
        // Interpolation formats each number using the current culture's defaults.
        return $"{{ X = {Value.X}, Y = {Value.Y}, Z = {Value.Z}, A = {Value.A}, B = {Value.B}, C = {Value.C}, ABS={Value.ABS} }}";
      }
    }
  }
}
