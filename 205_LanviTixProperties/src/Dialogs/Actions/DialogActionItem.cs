/*
 * Base for buttons placed in a dialog. Subclasses supply the label, the icon name, the control
 * type, whether the action can execute, and the Execute behavior. The base keeps an id and the
 * window the action acts on. The hosting dialog assigns Window through IWindowAccess when the
 * actions are bound, so Execute implementations can set DialogResult and close it. Apart from Id,
 * Window, the abstract members and the PropertyChanged event, the remaining interface and
 * notification members throw NotSupportedException when touched.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using System.Runtime.CompilerServices;

namespace LanviTix.Properties.Dialogs.Actions
{
  public abstract class DialogActionItem : IActionItem, INotifyPropertyChangedEx, IWindowAccess
  {
    private string id;

    protected DialogActionItem()
    {
    }

    protected DialogActionItem(string id)
    {
      this.id = id;
    }

    public abstract void Execute();

    public abstract string ControlType { get; set; }

    public abstract bool CanExecute { get; }

    public event PropertyChangedEventHandler PropertyChanged;

    public void NotifyOfPropertyChange(string propertyName)
    {
      throw new NotSupportedException();
    }

    public void Refresh()
    {
      throw new NotSupportedException();
    }

    public bool IsNotifying
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    public void EvaluateCanExecute()
    {
      throw new NotSupportedException();
    }

    public void Execute(SetupPythonActionMessage message)
    {
      throw new NotSupportedException();
    }

    public void Execute(PropertyCollection args)
    {
      throw new NotSupportedException();
    }

    public bool IsAvailableInCurrentContextAndSite(string siteId)
    {
      throw new NotSupportedException();
    }

    public void NotifyAnotherActionItem(string actionName)
    {
      throw new NotSupportedException();
    }

    public string RibbonId
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    public abstract string Content { get; set; }

    public abstract string IconName { get; }

    /// <summary>
    /// Falls back to the runtime type name when no id was given. For example, a subclass built with
    /// the parameterless constructor reports its own class name, and assigning null restores that
    /// fallback.
    /// </summary>
    public string Id
    {
      get => id ?? GetType().Name;
      set => id = value;
    }

    public string ContextFilter
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    public double SiteOrder
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    public System.Windows.Visibility Visibility
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    public object Tag
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    /// <summary>
    /// OkAction and CancelAction return without effect while this is null.
    /// </summary>
    public Window Window { get; set; }

    /// <summary>
    /// Raises PropertyChanged with the calling member's name by default, and does nothing when no
    /// handler is attached. NotifyOfPropertyChange is unsupported, so this is the only path that
    /// raises the event.
    /// </summary>
    protected virtual void RaisePropertyChanged([CallerMemberName] string propName = "")
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
    }
  }
}
