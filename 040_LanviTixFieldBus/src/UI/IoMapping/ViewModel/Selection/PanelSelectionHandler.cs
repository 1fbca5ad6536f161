/*
 * Keeps the last selection of each of three panels per controller, keyed by the controller view
 * model's Key, so a panel's selection can be stored and read back later. SetSelectionForPanel
 * writes an array into the dictionary for the given panel and replaces any earlier one for that
 * key. GetSelectionForPanel reads it back and gives an empty array when nothing was stored.
 * SelectionWrapper pairs a selected object with its parent id and selection id.
 */
using System;
using System.Collections.Generic;
using LanviTix.FieldBus.UI.IoMapping.Interface;

namespace LanviTix.FieldBus.UI.IoMapping.ViewModel.Selection
{
  public class PanelSelectionHandler<T> where T : ISelectionIdentWrapper
  {
    /// <summary>
    /// There is one dictionary per panel position; a key is a controller view model's Key and the
    /// value is the array last stored for it.
    /// </summary>
    private readonly IDictionary<string, ISelectionWrapper<T>[]> selectionBottomPanel = new Dictionary<string, ISelectionWrapper<T>[]>();
    private readonly IDictionary<string, ISelectionWrapper<T>[]> selectionLeftPanel = new Dictionary<string, ISelectionWrapper<T>[]>();
    private readonly IDictionary<string, ISelectionWrapper<T>[]> selectionRightPanel = new Dictionary<string, ISelectionWrapper<T>[]>();

    public ISelectionWrapper<T>[] GetSelectionForPanel(IControllerViewModel controllerViewModel, PanelPositionType panelPositionType)
    {
      // This empty result is returned when the controller is null or its key has no stored entry
      // for the asked panel.
      var selection = new ISelectionWrapper<T>[0];

      if (controllerViewModel == null)
      {
        return selection;
      }

      switch (panelPositionType)
      {
        case PanelPositionType.LeftPanel:
          if (selectionLeftPanel.ContainsKey(controllerViewModel.Key))
          {
            return selectionLeftPanel[controllerViewModel.Key];
          }

          break;
        case PanelPositionType.RightPanel:
          if (selectionRightPanel.ContainsKey(controllerViewModel.Key))
          {
            return selectionRightPanel[controllerViewModel.Key];
          }

          break;
        case PanelPositionType.BottomPanel:
          if (selectionBottomPanel.ContainsKey(controllerViewModel.Key))
          {
            return selectionBottomPanel[controllerViewModel.Key];
          }

          break;
        default:
          // Any position other than the three handled ones throws before any lookup is made.
          throw new ArgumentOutOfRangeException(nameof(panelPositionType), panelPositionType, null);
      }

      return selection;
    }

    public void SetSelectionForPanel(IControllerViewModel controllerViewModel, PanelPositionType panelPositionType, ISelectionWrapper<T>[] selection)
    {
      // A null controller is ignored, so nothing is stored and a later get for it returns the
      // empty array.
      if (controllerViewModel == null)
      {
        return;
      }

      switch (panelPositionType)
      {
        case PanelPositionType.LeftPanel:
          // Indexer assignment adds or overwrites, so setting twice for the same controller key
          // keeps only the latest array, and a null array is stored as given.
          selectionLeftPanel[controllerViewModel.Key] = selection;
          break;
        case PanelPositionType.RightPanel:
          selectionRightPanel[controllerViewModel.Key] = selection;
          break;
        case PanelPositionType.BottomPanel:
          selectionBottomPanel[controllerViewModel.Key] = selection;
          break;
        default:
          throw new ArgumentOutOfRangeException(nameof(panelPositionType), panelPositionType, null);
      }
    }
  }

  /// <summary>
  /// Holds a selected object with the parent id and selection id given at construction, none of
  /// which can change afterwards; it implements ISelectionIdentWrapper itself, so it also meets the
  /// constraint on T.
  /// </summary>
  public class SelectionWrapper<T> : ISelectionWrapper<T>, ISelectionIdentWrapper where T : ISelectionIdentWrapper
  {
    public SelectionWrapper(
      string parentId,
      string selectionId,
      T selectionObject)
    {
      ParentId = parentId;
      SelectionIdentification = selectionId;
      SelectionObject = selectionObject;
    }

    public string ParentId { get; }

    public string SelectionIdentification { get; }

    public T SelectionObject { get; }
  }
}
