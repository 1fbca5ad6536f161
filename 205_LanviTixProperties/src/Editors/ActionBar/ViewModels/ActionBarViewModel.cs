/*
 * Mirrors an IActionBarData's action list for the action bar view, re-reading it when the data
 * announces an Actions change. Disposal drops the list and unhooks the data's PropertyChanged
 * handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using LanviTix.Properties.Editors.ActionBar.Data;
using LanviTix.Utils.Disposables;
using TelveVo.UX.Shared;

namespace LanviTix.Properties.Editors.ActionBar.ViewModels
{
  internal class ActionBarViewModel : DisposableNotifyPropertyChanged
  {
    private readonly IActionBarData actionBarData;

    #region Constructors

    public ActionBarViewModel(IActionBarData actionBarData)
    {
      // Both the data and its list must be non-null. ActionBarData never returns a null list,
      // because its getter creates one on demand.
      if (actionBarData is null)
      {
        throw new ArgumentNullException(nameof(actionBarData));
      }

      if (actionBarData.Actions is null)
      {
        throw new ArgumentNullException("actionBarData.Actions");
      }

      this.actionBarData = actionBarData;

      Actions = actionBarData.Actions;

      actionBarData.PropertyChanged += OnActionBarDataPropertyChanged;
    }

    #endregion

    #region Public Properties

    public IList<IActionItem> Actions { get; set; }

    #endregion

    #region Private Members

    protected override void DisposeManagedResources()
    {
      Actions = null;
    }

    protected override void DisposeUnmanagedResources()
    {
      // Unsubscribing stops the data, which may outlive this view model, from calling back after
      // disposal. Base disposal then runs.
      if (!(actionBarData is null))
      {
        actionBarData.PropertyChanged -= OnActionBarDataPropertyChanged;
      }

      base.DisposeUnmanagedResources();
    }

    private void OnActionBarDataPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only a change of the Actions property triggers a re-read; other property names are
      // ignored.
      if (e.PropertyName == nameof(IActionBarData.Actions))
      {
        Actions = actionBarData.Actions;
      }
    }

    #endregion
  }
}
