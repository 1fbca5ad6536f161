using System;
using System.Collections.ObjectModel;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Common.LockHandling;

namespace BelneVel.MadaConfiguration.ViewModel
{
  /// <summary>
  /// The controller parameter list: like the global parameters, but each entry also carries its PTP and CP
  /// values from its ParameterSets node.
  /// </summary>
  public class ControllerParametersViewModel : GlobalControllerParametersViewModel
  {
    public ControllerParametersViewModel([NotNull] IPropertiesNode node, [NotNull] IServiceProvider serviceProvider,
      Func<string, string> resolveResource, LockCondition canParameterEditCondition, PropertyViewModelCreator creator)
      : base(node, serviceProvider, resolveResource, canParameterEditCondition)
    {
      this.ResourceKey = "ControlParameters";
      this.GroupKey = "ControlParameters";
    }

    protected override ObservableCollection<GlobalParameterItem> InitializeItems()
    {
      var items = new ObservableCollection<GlobalParameterItem>();
      foreach (var node in this.Node.Nodes)
      {
        var item = new ControllerParameterItem(node);
        item.IsDirtyChanged += this.OnItemIsDirtyChanged;
        items.Add(item);
      }

      return items;
    }
  }
}
