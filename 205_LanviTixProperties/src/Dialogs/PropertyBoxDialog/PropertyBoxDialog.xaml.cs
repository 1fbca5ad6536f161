/*
 * Window that shows an IPropertyBox in a property grid, with a row of action buttons below it.
 * Construction sets the window chrome first, then binds the property box, then the actions. Each
 * action that implements IWindowAccess is handed this window so it can set DialogResult and close
 * it. While open, the dialog listens to the property box's PropertyCollectionChanged event to
 * refresh the grid layout and rebind the buttons. It unsubscribes when closing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using Caliburn.Micro;
using LanviTix.Properties.Dialogs.Actions;
using TelveVo.UX.Shared;

namespace LanviTix.Properties.Dialogs.PropertyBoxDialog
{
  public partial class PropertyBoxDialog : Window
  {
    /// <summary>
    /// Only this class can write Id, through the private setter using this key, while bindings read
    /// it through IdProperty.
    /// </summary>
    private static readonly DependencyPropertyKey IdPropertyKey = DependencyProperty.RegisterReadOnly("Id",
      typeof(string), typeof(PropertyBoxDialog), new PropertyMetadata(null));

    private IEnumerable<IActionItem> actions;

    private IPropertyBox propertyBox;

    public static DependencyProperty IdProperty = IdPropertyKey.DependencyProperty;

    #region Constructors
    public PropertyBoxDialog(IPropertyBox propertyBox) : this(string.Empty, propertyBox, actionItems: null) { }
    public PropertyBoxDialog(string title, IPropertyBox propertyBox) : this(title, propertyBox, actionItems: null) { }

    public PropertyBoxDialog(string title, IPropertyBox propertyBox, IList<IActionItem> actionItems)
    {
      // Must run first because the later steps write to the grid and button elements named in the
      // XAML.
      InitializeComponent();

      InitializeWindow(title);

      SetPropertyBox(propertyBox);

      SetActions(actionItems);
    }

    public PropertyBoxDialog(string title, string id, IPropertyBox propertyBox, IList<IActionItem> actionItems) : this(title, propertyBox, actionItems)
    {
      // Replaces the type-name id that InitializeWindow assigned.
      Id = id;
    }
    #endregion

    #region Public Members

    public string Id
    {
      get => (string)GetValue(IdProperty);
      private set => SetValue(IdPropertyKey, value);
    }

    #endregion

    #region Private Members

    private IEnumerable<IActionItem> Actions
    {
      get => actions;
      set
      {
        if (!(value is null))
        {
          // Each action gets this window before the buttons are bound, so a click can already
          // reach it.
          foreach (var action in value)
          {
            if (action is IWindowAccess windowAccess)
            {
              windowAccess.Window = this;
            }
          }
        }

        actions = value;

        buttons.ItemsSource = actions;
      }
    }

    public void SetActions(IList<IActionItem> actionItems)
    {
      // A null list yields a single CancelAction. An empty list is kept as is and shows no
      // buttons.
      if (actionItems is null)
      {
        Actions = new List<IActionItem>
        {
          new CancelAction()
        };
        return;
      }

      Actions = actionItems;
    }

    protected override void OnClosing(CancelEventArgs e)
    {
      // Detaching here stops a property box that outlives the dialog from calling into it after
      // close.
      if (propertyBox != null)
      {
        propertyBox.PropertyCollectionChanged -= OnPropertyCollectionChanged;
      }

      base.OnClosing(e);
    }

    private void InitializeWindow(string title)
    {
      Title = title;
      Id = GetType().Name;
      // Assumes Application.Current and its main window exist. The icon comes from the shell
      // resolved through Caliburn's IoC container.
      Owner = Application.Current.MainWindow;
      ShowInTaskbar = false;
      WindowStartupLocation = WindowStartupLocation.CenterOwner;
      Icon = (ImageSource)IoC.Get<IShell>(null).ApplicationTaskBarIcon;
    }

    private void OnPropertyCollectionChanged(object sender, System.EventArgs e)
    {
      propertyGrid.UpdateLayout();
      // Clearing ItemsSource before reassigning the same collection forces the buttons to be
      // regenerated. Assigning the same reference alone would not change the binding.
      buttons.ItemsSource = null;
      buttons.ItemsSource = Actions;
    }

    private void OnSizeChanged(object sender, SizeChangedEventArgs e)
    {
      // Height-only auto sizing is reapplied on every size change, so the height keeps following
      // the content.
      propertyBoxDialog.SizeToContent = SizeToContent.Height;
    }

    private void SetPropertyBox(IPropertyBox value)
    {
      // Moves the change subscription from the old box to the new one, so only the current box
      // calls into this dialog. A null box leaves the grid with no selected object.
      if (propertyBox != null)
      {
        propertyBox.PropertyCollectionChanged -= OnPropertyCollectionChanged;
      }

      propertyBox = value;

      if (propertyBox != null)
      {
        propertyBox.PropertyCollectionChanged += OnPropertyCollectionChanged;
      }

      propertyGrid.SelectedObject = propertyBox;
    }

    #endregion

  }
}
