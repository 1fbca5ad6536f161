namespace LanviTix.Programming.Ui
{
  using Caliburn.Micro;
  using System;
  using System.ComponentModel;
  using System.ComponentModel.Composition;
  using System.Linq;
  using LanviTix.Programming.Commands;
  using TelveVo.UX.Shared;

  /// <summary>
  /// View model to provide a generic ui for commands using a <see cref="GenericCommandPanelAction"/>.
  /// type
  /// </summary>
  [Export(typeof(ICommandViewModel))]
  public class GenericCommandPanelViewModel : Screen, ICommandViewModel
  {
    /// <summary>
    /// Backing field for the <see cref="ActionItem"/> property
    /// </summary>
    private ICommandPanelAction actionItem;

    /// <summary>
    /// Apply and Cancel need ActionItem to be set first, because both call it directly.
    /// </summary>
    public bool Apply()
    {
      return this.ActionItem.ApplyAction();
    }


    public void Cancel()
    {
      this.ActionItem.CancelAction();
    }

    /// <summary>
    /// Gets or sets the action item, the command and all selected items
    /// </summary>
    public ICommandPanelAction ActionItem
    {
      get
      {
        return this.actionItem;
      }

      set
      {
        this.actionItem = value;
        // A single selected object on a GenericCommandPanelAction takes precedence. Otherwise the
        // action properties are shown, or null when there are none.
        object selectedObject = (this.actionItem as GenericCommandPanelAction)?.SelectedObject;
        if (selectedObject != null)
        {
          this.SelectedObjects = new[] { selectedObject };
        }
        else
        {
          this.SelectedObjects = this.actionItem?.ActionProperties?.Cast<object>().ToArray();
        }

        // With no name given, this raises the change for ActionItem itself.
        this.NotifyOfPropertyChange();
        this.NotifyOfPropertyChange(nameof(this.SelectedObjects));
        this.NotifyOfPropertyChange(nameof(this.Name));
        this.NotifyOfPropertyChange(nameof(this.Title));
        this.NotifyOfPropertyChange(nameof(this.Description));
      }
    }

    /// <summary>
    /// Gets the title of the action (localized)
    /// </summary>
    public string Title
    {
      get
      {
        return this.ActionItem?.Title;
      }
    }

    /// <summary>
    /// Gets the description of the Action (localized)
    /// </summary>
    public string Description
    {
      get
      {
        return this.ActionItem?.Description;
      }
    }

    /// <summary>
    /// Gets a string value identifying the associated command
    /// </summary>
    public string AssociatedCommandId
    {
      get
      {
        // This panel is never tied to a command id.
        return null;
      }
    }

    /// <summary>
    /// Gets the name of the selected object
    /// </summary>
    public string Name => this.GetName();

    /// <summary>
    /// Gets all selected objects
    /// </summary>
    public object[] SelectedObjects { get; private set; }

    private string GetName()
    {
      // Null unless the selected object implements INamed.
      return ((this.ActionItem as GenericCommandPanelAction)?.SelectedObject as TelveVo.Create3D.INamed)?.Name;
    }
  }
}
