/*
 * Hosts a catalog control that fills the whole area and exposes it through the structure-view
 * interface. Setting StructureProvider is the main place with real work. It looks up the UI
 * framework service from the provider's site, publishes the hosted control as the value of a named
 * context, and gives the hosted control that same site. Clearing the provider, or disposing, sets
 * the context value back to null. Other interface members forward to the UserControl's own events
 * and properties, store a value in a field, or return fixed results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.ObjectStoreUI;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.UIFramework;

namespace Syritia.Fdt.OSUI.Controls
{
  public partial class DtmCatalogControlContainer : UserControl, IStructureViewControl
  {
    /// <summary>
    /// Name of the framework context that carries the hosted catalog control, so other code can
    /// fetch the control through the context under this key.
    /// </summary>
    public const string CurrentDtmCatalogCtrlName = "Syritia.Fdt.OSUI.Controls.DtmCatalogControlContainer.DtmCatalogCtrl";
    private IStructureProvider structureProvider;
    private string contextMenuName;
    private object rootObject;
    private StructureViewSelectionMode selectionMode;
    /// <summary>
    /// Context fetched when a provider is set, kept so that Dispose and a null provider can clear
    /// its value later.
    /// </summary>
    private IContext context;

    public DtmCatalogControlContainer()
    {
      InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (context != null)
        {
          // Clears the published value so the context no longer refers to the control being
          // disposed.
          context.Value = null;
        }
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region IStructureViewControl Members

    /// <summary>
    /// Add and remove discard the handler, so subscribers to this and the next two events are never
    /// called.
    /// </summary>
    public event EventHandler<StructureViewEventArgs> ObjectChecked
    {
      add { }
      remove { }
    }

    public event EventHandler<StructureViewEventArgs> SelectedObjectChanged
    {
      add { }
      remove { }
    }

    public event EventHandler<StructureViewEventArgs> DropTargetSelected
    {
      add { }
      remove { }
    }

    /// <summary>
    /// These explicit implementations map the interface events onto the UserControl's own Load,
    /// VisibleChanged and Enter events.
    /// </summary>
    event EventHandler IStructureViewControl.Load
    {
      add { this.Load += value; }
      remove { this.Load -= value; }
    }

    event EventHandler IStructureViewControl.VisibleChanged
    {
      add { this.VisibleChanged += value; }
      remove { this.VisibleChanged -= value; }
    }

    event EventHandler IStructureViewControl.Enter
    {
      add { this.Enter += value; }
      remove { this.Enter -= value; }
    }

    bool IStructureViewControl.Visible
    {
      get { return this.Visible; }
      set { this.Visible = value; }
    }

    BorderStyle IStructureViewControl.BorderStyle
    {
      get { return BorderStyle; }
      set { BorderStyle = value; }
    }

    public bool ShowRoot { get; set; }

    public void EnsureVisible(object parent, object child)
    {
    }

    public void UpdateView()
    {
    }

    public object GetObjectAtMousePosition()
    {
      return null;
    }

    public bool IsObjectVisible(object obj)
    {
      return false;
    }

    public void BeginLabelEdit()
    {
    }

    public void Expand(object obj)
    {
    }

    public void ExpandAll(object obj)
    {
    }

    public void BeginUpdate()
    {
    }

    public void EndUpdate()
    {
    }

    public bool SupportEnabling
    {
      get { return false; }
    }

    public bool SupportTriState
    {
      get { return false; }
    }


    public IStructureProvider StructureProvider
    {
      get { return structureProvider; }
      set
      {
        structureProvider = value;
        if (structureProvider != null)
        {
          // The provider must be sited, because Site is read here without a null check.
          IUIFramework2 uiFramework = structureProvider.Site.GetService(typeof(IUIFramework2)) as IUIFramework2;
          if (uiFramework == null)
          {
            // Thrown after the field already holds the new provider, so the getter returns it even
            // though no context was published.
            throw new ServiceNotFoundException("IUIFramework2");
          }
          
          // Each non-null assignment fetches the context by the same name and overwrites its value
          // with the hosted control.
          context = uiFramework.GetContext(CurrentDtmCatalogCtrlName);
          context.Value = dtmCatalogCtrl;

          // Gives the hosted control the provider's site, so both resolve services from the same
          // container.
          dtmCatalogCtrl.Site = structureProvider.Site;
        }
        else
        {
          // Context is null if no provider was ever set, so there is nothing to clear.
          if (context != null)
          {
            context.Value = null;
          }
        }
      }
    }

    public object RootObject
    {
      get { return rootObject; }
      set { rootObject = value; }
    }


    /// <summary>
    /// The getter always returns null and the setter ignores its value. SelectedObjects likewise
    /// yields no items.
    /// </summary>
    public object SelectedObject
    {
      get { return null; }
      set { }
    }

    public IEnumerable SelectedObjects
    {
      get { yield break; }
    }

    public bool ShowCheckBoxes
    {
      get { return false; }
      set { }
    }

    /// <summary>
    /// Only stored here; the value is never passed on to the hosted control.
    /// </summary>
    public StructureViewSelectionMode SelectionMode
    {
      get { return selectionMode; }
      set { selectionMode = value; }
    }

    public string ContextMenuName
    {
      get { return contextMenuName; }
      set { contextMenuName = value; }
    }

    #endregion
  }
}
