/*
 * Property-grid editor that shows the actions of an IActionBarData value as an action bar. Load
 * wraps the first selected object's value in an ActionBarViewModel and sets it as DataContext. It
 * also copies the property item's name and display name. Close disposes that view model and clears
 * DataContext, undoing Load.
 */
using System.Windows;
using System.Windows.Controls;
using LanviTix.Properties.Editors.ActionBar.Data;
using LanviTix.Properties.Editors.ActionBar.ViewModels;

namespace LanviTix.Properties.Editors.ActionBar
{
  public partial class ActionBarItemEditor : UserControl,
                                             IPropertyItemEditor
  {
    private static readonly DependencyPropertyKey DisplayNamePropertyKey =
      DependencyProperty.RegisterReadOnly("DisplayName", typeof(string), typeof(ActionBarItemEditor),
                                          new PropertyMetadata(null));

    public static DependencyProperty DisplayNameProperty = DisplayNamePropertyKey.DependencyProperty;

    private static readonly DependencyPropertyKey IdPropertyKey = DependencyProperty.RegisterReadOnly("Id",
      typeof(string), typeof(ActionBarItemEditor), new PropertyMetadata(null));

    public static DependencyProperty IdProperty = IdPropertyKey.DependencyProperty;

    #region Boilerplate

    public ActionBarItemEditor()
    {
      InitializeComponent();
      // Placeholders until Load supplies the property item's name and display name.
      Id = GetType().Name;
      DisplayName = "";
    }

    #endregion


    #region IPropertyItemEditor

    public void Load(IPropertyItem propertyItem)
    {
      // A null item or selection list, or a first value that is not IActionBarData, returns early
      // and leaves the editor as it was.
      if (!(propertyItem?.SelectedObjects?[0]?.Value is IActionBarData actionBarData))
      {
        return;
      }

      DataContext = new ActionBarViewModel(actionBarData);
      Id = propertyItem.Name;
      DisplayName = propertyItem.DisplayName;
    }

    public void Close()
    {
      if (DataContext is ActionBarViewModel actionView)
      {
        actionView.Dispose();
        DataContext = null;
      }
    }

    /// <summary>
    /// Load reads only the first selected object, consistent with refusing multi-selection.
    /// </summary>
    public bool MultiSelectionSupport => false;

    public string DisplayName
    {
      get => (string)GetValue(DisplayNameProperty);
      private set => SetValue(DisplayNamePropertyKey, value);
    }

    public string Id
    {
      get => (string)GetValue(IdProperty);
      private set => SetValue(IdPropertyKey, value);
    }

    #endregion
  }
}
