/*
 * Backs the cleanup dialog by wrapping each supplied rule in a CleanUpRuleViewModel and taking the
 * title and button texts from resources. The confirm command raises CloseRequest with cancel set
 * to false; nothing in this class raises it with true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Editors.Properties;

namespace BelneVel.Editors.Krl.Refactoring.CleanUp
{
  using Resources = BelneVel.Editors.Properties.Resources;
  public class CleanUpViewmodel : NotifyPropertyChanged, ICloseRequest
  {
    private ICommand confirmCommand;

    public CleanUpViewmodel(IEnumerable<ICleanupRule> rules)
    {
      // The Select runs once here, so later changes to the source sequence do not reach this list.
      CleanupRules =
        new List<CleanUpRuleViewModel>(rules.Select(r => new CleanUpRuleViewModel(r)));
    }

    public event EventHandler<CancelEventArgs> CloseRequest;

    public IList<CleanUpRuleViewModel> CleanupRules { get; set; }

    public ICommand ConfirmCommand
    {
      get { 
        // Created on first read and cached, so every binding gets the same command instance.
        return confirmCommand ?? (confirmCommand = 
          new RelayCommand(o => RaiseCloseRequest(false))); }
    }

    public Visibility HeaderVisibility
    {
      get { return Visibility.Visible; }
    }

    public string Title
    {
      get { return Resources.CleanUpTitle; }
    }

    public string Cancel
    {
      get { return Resources.CancelButtonText; }
    }

    public string Ok
    {
      get { return Resources.OkButtonText; }
    }

    protected virtual void RaiseCloseRequest(bool cancel)
    {
      // Copying the event to a local keeps a handler removed after the null check from causing a
      // null call.
      var handler = CloseRequest;
      if (handler != null)
      {
        handler(this, new CancelEventArgs(cancel));
      }
    }
  }
}
