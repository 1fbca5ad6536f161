/*
 * Holds an action bar's action list. It creates an empty list on the first read and raises a
 * change notification whenever a list is assigned.
 */
using System.Collections.Generic;
using LanviTix.Utils.Disposables;
using TelveVo.UX.Shared;

namespace LanviTix.Properties.Editors.ActionBar.Data
{
  public class ActionBarData : DisposableNotifyPropertyChanged,
                               IActionBarData
  {
    private IList<IActionItem> actions;

    #region IActionBarData

    public IList<IActionItem> Actions
    {
      get => actions ?? (actions = new List<IActionItem>());
      set
      {
        actions = value;
        FirePropertyChanged(() => Actions);
      }
    }
    #endregion
  }
}
