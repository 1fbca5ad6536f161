/*
 * Presents a MaxTool parameter as six numeric items, one each for LoadCmR, LoadCmZ, LoadJ, LoadM,
 * ToolR and ToolZ. Each MaxToolItem reads and writes its field through this view model's Value, so
 * editing one item replaces the whole MaxTool value.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Common.LockHandling;
using BelneVel.MadaConfiguration.KrcTypes;

namespace BelneVel.MadaConfiguration.ViewModel
{
  public sealed class MaxToolParameterViewModel : PropertyViewModelGeneric<MaxTool>
  {
    #region constructors and destructor

    public MaxToolParameterViewModel(
      [NotNull] IPropertiesNode propertyOwner,
      [NotNull] IServiceProvider serviceProvider,
      Func<string, string> resolveResource,
      LockCondition canParameterEditCondition)
      : base(propertyOwner, serviceProvider, resolveResource, canParameterEditCondition)
    {
      ParameterType = "NumericFloat";
      
      // Each item reads its field to capture a baseline as soon as it is created, so Value must
      // already be readable at this point.
      MaxToolItems = new List<MaxToolItem>
      {
        new MaxToolItem(this, nameof(this.Value.LoadCmR)),
        new MaxToolItem(this, nameof(this.Value.LoadCmZ)),
        new MaxToolItem(this, nameof(this.Value.LoadJ)),
        new MaxToolItem(this, nameof(this.Value.LoadM)),
        new MaxToolItem(this, nameof(this.Value.ToolR)),
        new MaxToolItem(this, nameof(this.Value.ToolZ))
      };
    }

    #endregion constructors and destructor

    #region properties

    public IList<MaxToolItem> MaxToolItems { get; set; }

    #endregion properties
  }
}
