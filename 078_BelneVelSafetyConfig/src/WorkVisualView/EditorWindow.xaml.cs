namespace BelneVel.SafetyConfig.WorkVisualView
{
  using System;
  using System.Collections.Specialized;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Data;
  using BelneVel.CoreUtil.Attributes;
  using BelneVel.Common.ViewModel;
  using BelneVel.SafetyConfig.WorkVisualImpl;
  using BelneVel.SafetyConfig.ViewModel;

  /// <summary>
  /// Interaction logic for Safety configuration content
  /// </summary>
  [ExcludeFromAutomaticTest]
  public partial class EditorWindow : WPFViewBase
  {
    private ItemsControl toolsItemsControl;
    private ItemsControl spacesItemsControl;

    /// <summary> ctor() </summary>
    public EditorWindow()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Null when the connected view model is not an ISafetyConfigWorkVisualVM.
    /// </summary>
    protected ISafetyConfigWorkVisualVM ViewModel
    {
      get
      {
        return ConnectedViewModel as ISafetyConfigWorkVisualVM;
      }
    }

    #region Page changed events for RadioButtons

    /// <summary>
    /// Shows the page that belongs to the checked button. A button inside a StackPanel picks the
    /// page at its own index in that panel. Any other button hands its DataContext to the last page
    /// and shows that page.
    /// </summary>
    private static void SelectPage(UIElement sender, ExtendedHeaderTabItem tabItem)
    {
      RadioButton btn = (RadioButton)sender;

      if (btn.Parent is StackPanel)
      {
        int pId = ((StackPanel)btn.Parent).Children.IndexOf(sender);

        if (pId < 0)
        {
          return;
        }

        tabItem.SelectPage(pId);
      }
      else
      {
        // With no pages, pId is -1 and nothing is shown.
        int pId = tabItem.Pages.Count - 1;
        if (pId < 0)
        {
          return;
        }
        ((Control)tabItem.Pages[pId]).DataContext = btn.DataContext;
        tabItem.SelectPage(pId);
      }
    }

    /// <summary>
    /// Handle situation, that currently visible RadioButton range is disabled
    /// </summary>
    /// <param name="senderButton">RadioButton, that raised the status</param>
    private static void SelectNextEnabledPage(RadioButton senderButton)
    {
      // Checks the first enabled button in the same panel. Nothing happens when no button is
      // enabled or the parent is not a StackPanel.
      StackPanel parentPanel = senderButton.Parent as StackPanel;
      if (parentPanel != null)
      {
        // Every child of the panel must be a RadioButton; any other child throws
        // InvalidCastException here.
        foreach (RadioButton radioButton in parentPanel.Children)
        {
          if (radioButton.IsEnabled)
          {
            radioButton.IsChecked = true;
            break;
          }
        }
      }
    }

    private void OnAxisMonitoringTabHeaderRadioButtonChecked(object sender, RoutedEventArgs e)
    {
      SelectPage((UIElement)sender, this.AxisMonitoringTab);
    }

    private void OnAxisMonitoringTabRadioButtonVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      SelectNextEnabledPage((RadioButton)sender);
    }

    private void OnSpacesTabHeaderRadioButtonChecked(object sender, RoutedEventArgs e)
    {
      SelectPage((UIElement)sender, this.SpacesTab);
    }

    private void OnSpacesTabRadioButtonVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      SelectNextEnabledPage((RadioButton)sender);
    }

    private void OnCommonTabHeaderRadioButtonChecked(object sender, RoutedEventArgs e)
    {
      SelectPage((UIElement)sender, this.CommonTab);
    }

    private void OnReferencePositionTabHeaderRadioButtonChecked(object sender, RoutedEventArgs e)
    {
      SelectPage((UIElement)sender, this.ReferencePositionTab);
    }

    private void OnToolsTabHeaderRadioButtonChecked(object sender, RoutedEventArgs e)
    {
      SelectPage((UIElement)sender, this.ToolsTab);
    }

    /// <summary>
    /// Called, when item source for tool grid inits
    /// </summary>
    /// <param name="sender">Originator of event</param>
    /// <param name="e">event information</param>
    private void OnToolsTabItemsSourceUpdated(object sender, DataTransferEventArgs e)
    {
      // The control is kept so that later collection changes can reach its parent panel.
      this.toolsItemsControl = sender as ItemsControl;
      object value = e.TargetObject.GetValue(e.Property);

      if (value != null)
      {
        INotifyCollectionChanged notifyCollectionChanged = value as INotifyCollectionChanged;

        if (notifyCollectionChanged != null)
        {
          notifyCollectionChanged.CollectionChanged += this.OnToolsViewCollectionChanged;
        }
      }
    }

    /// <summary>
    /// Called, when new item was added or deleted from tool list
    /// </summary>
    /// <param name="sender">ItemsSource</param>
    /// <param name="e">needed for event handling</param>
    private void OnToolsViewCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (this.toolsItemsControl == null)
      {
        return;
      }
      // After any add or remove, the first button in the parent panel is checked, which selects
      // the first page again. This requires the items control to sit in a StackPanel whose first
      // child is a RadioButton.
      RadioButton firstRadioButton = (RadioButton)((StackPanel)this.toolsItemsControl.Parent).Children[0];
      firstRadioButton.IsChecked = true;
    }

    /// <summary>
    /// Called, when item source for space grid inits
    /// </summary>
    /// <param name="sender">Originator of event</param>
    /// <param name="e">event information</param>
    private void OnSpacesTabItemsSourceUpdated(object sender, DataTransferEventArgs e)
    {
      this.spacesItemsControl = sender as ItemsControl;
      object value = e.TargetObject.GetValue(e.Property);

      if (value != null)
      {
        INotifyCollectionChanged notifyCollectionChanged = value as INotifyCollectionChanged;

        if (notifyCollectionChanged != null)
        {
          notifyCollectionChanged.CollectionChanged += this.OnSpacesViewCollectionChanged;
        }
      }
    }

    /// <summary>
    /// Called, when new item was added or deleted from space list
    /// </summary>
    /// <param name="sender">ItemsSource</param>
    /// <param name="e">needed for event handling</param>
    private void OnSpacesViewCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (this.spacesItemsControl == null)
      {
        return;
      }

      // Same rule as for tools: the parent must be a StackPanel whose first child is a
      // RadioButton.
      RadioButton firstRadioButton = (RadioButton)((StackPanel)this.spacesItemsControl.Parent).Children[0];
      firstRadioButton.IsChecked = true;
    }

    /// <summary>
    /// event method for the braking in front of safety space
    /// </summary>
    /// <param name="sender">event sender</param>
    /// <param name="e">eventArgs</param>
    private void OnBrakingBeforeRestrictedAreasTabHeaderRadioButtonChecked(object sender, RoutedEventArgs e)
    {
      SelectPage((UIElement)sender, this.BrakingBeforeRestrictedAreasTab);
    }

    #endregion
  }
}
