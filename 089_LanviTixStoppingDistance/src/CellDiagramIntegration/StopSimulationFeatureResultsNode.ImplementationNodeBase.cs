/*
 * Shows one stop simulation result feature as a cell diagram tree node, storing the feature in
 * VisualObject and exposing it only while that object is valid. Its context menu offers select,
 * visible and delete commands. Each command runs on the current thread's dispatcher, changes the
 * feature and then asks the render service to redraw.
 */
using LanviTix.CellDiagram.Implementation;
using LanviTix.CellDiagram.Interfaces;
using LanviTix.StoppingDistance.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using TelveVo.Create3D;

namespace LanviTix.StoppingDistance.CellDiagramIntegration
{
  public class StopSimulationFeatureResultsNode : NodeBase
  {
    public StopSimulationFeatureResultsNode(IFeature feature)
    {
      Feature = feature;
    }

    public override string ToString()
    {
      return Name;
    }

    public override IEnumerable<IContextMenuCommand> Actions
    {
      get
      {
        var listOfCommands = new List<IContextMenuCommand>();

        listOfCommands.Add(new ContextMenuCommand(SelectAction, "Stop Simulation Select", Resources.HardwareTree_Select, string.Empty, false));
        listOfCommands.Add(new ContextMenuCommand(VisibleAction, "Stop Simulation Visible", Resources.HardwareTree_Visible, string.Empty, false));
        listOfCommands.Add(new ContextMenuCommand(DeleteAction, "Stop Simulation Delete", Resources.HardwareTree_Delete, string.Empty, false));

        return listOfCommands;
      }
    }

    /// <summary>
    /// Reads the feature's "Category" entry; if the feature, the entry or its value is missing, it
    /// falls back to the unknown-category resource.
    /// </summary>
    public override string Category => GetPropertyByName("Category")?.Item2?.ToString() ?? LanviTix.CellDiagram.Properties.Resource.CategoryFilterUnknown;

    public IFeature Feature
    {
      get
      {
        // An invalid or cleared visual object makes Feature null, which hides the lock, remove and
        // visibility icons.
        if (VisualObject == null || !VisualObject.IsValid)
        {
          return null;
        }

        return VisualObject as IFeature;
      }
      protected set => VisualObject = value;
    }

    public override bool IsLockPadIconVisible => Feature != null;

    public override bool IsRemoveIconVisible => Feature != null;

    public override bool IsVisibilityIconVisible => Feature != null;

    /// <summary>
    /// With no feature, the format receives null and the name shows no feature name.
    /// </summary>
    public override string Name => string.Format(Resources.HardwareTree_Feature2, Feature?.Name);

    public override uint Order => 10000;

    private void DeleteAction()
    {
      // Dispatcher.CurrentDispatcher belongs to the calling thread, so Invoke runs the delegate
      // synchronously on that thread.
      System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(delegate
      {
        if (Feature != null)
        {
          Feature?.Delete();
        }
        // Clearing the stored object makes every later read of Feature return null.
        Feature = null;
        Caliburn.Micro.IoC.Get<IRenderService>().RequestRender();
      });
    }

    private Tuple<string, object> GetPropertyByName(string propertyName)
    {
      var feature = Feature;
      if (feature == null)
      {
        return null;
      }

      return feature.PropertyNamesAndValues.FirstOrDefault(x => x.Item1 == propertyName);
    }

    private void SelectAction()
    {
      System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(delegate
      {
        if (Feature != null)
        {
          // Select toggles highlighting, so a second use removes it.
          Feature.IsHighlighted = !Feature.IsHighlighted;
        }
        Caliburn.Micro.IoC.Get<IRenderService>().RequestRender();

      });
    }

    private void VisibleAction()
    {
      System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(delegate
      {
        if (Feature != null)
        {
          Feature.IsVisible = !Feature.IsVisible;
        }
        Caliburn.Micro.IoC.Get<IRenderService>().RequestRender();

      });
    }
  }
}
