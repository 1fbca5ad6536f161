using BelneVel.Merge.UI.Virtualization;
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace BelneVel.Merge.UI
{
  /// <summary>
  /// This tree view supports virtualization, i.e. only the tree view items that are visible are actually
  /// created in memory. This is important to render large data quickly.
  /// </summary>
  public class VirtualizingMergeTreeView : TreeView
  {
    /// <summary>
    /// Of these properties only Nodes has a change callback. The others take effect only through
    /// the control template and the item containers that read them.
    /// </summary>
    public static readonly DependencyProperty MergeSelectionTemplateProperty =
      DependencyProperty.Register("MergeSelectionTemplate", typeof(DataTemplate), typeof(VirtualizingMergeTreeView), new PropertyMetadata(null));
    public static readonly DependencyProperty MergeSelectionTemplateSelectorProperty =
      DependencyProperty.Register("MergeSelectionTemplateSelector", typeof(DataTemplateSelector), typeof(VirtualizingMergeTreeView), new PropertyMetadata(null));
    /// <summary>
    /// Assigning a new list rebuilds ItemsSource through UpdateItemsSource. Changes made inside the
    /// same list instance do not run that callback.
    /// </summary>
    public static readonly DependencyProperty NodesProperty =
      DependencyProperty.Register("Nodes", typeof(IList), typeof(VirtualizingMergeTreeView), new PropertyMetadata(null, OnNodesPropertyChanged));
    public static readonly DependencyProperty SelectedNodeProperty =
      DependencyProperty.Register("SelectedNode", typeof(IMergeNode), typeof(VirtualizingMergeTreeView), new PropertyMetadata(null));
    public static readonly DependencyProperty SourceHeaderProperty =
      DependencyProperty.Register("SourceHeader", typeof(object), typeof(VirtualizingMergeTreeView), new PropertyMetadata(Merge.Properties.Resources.SourceProject));
    public static readonly DependencyProperty SourceHeaderTemplateProperty =
      DependencyProperty.Register("SourceHeaderTemplate", typeof(DataTemplate), typeof(VirtualizingMergeTreeView), new PropertyMetadata(null));
    public static readonly DependencyProperty SourceHeaderTemplateSelectorProperty =
      DependencyProperty.Register("SourceHeaderTemplateSelector", typeof(DataTemplateSelector), typeof(VirtualizingMergeTreeView), new PropertyMetadata(null));
    public static readonly DependencyProperty SourceNodeTemplateProperty =
      DependencyProperty.Register("SourceNodeTemplate", typeof(DataTemplate), typeof(VirtualizingMergeTreeView), new PropertyMetadata(null));
    public static readonly DependencyProperty SourceNodeTemplateSelectorProperty =
      DependencyProperty.Register("SourceNodeTemplateSelector", typeof(DataTemplateSelector), typeof(VirtualizingMergeTreeView), new PropertyMetadata(null));
    public static readonly DependencyProperty TargetHeaderProperty =
      DependencyProperty.Register("TargetHeader", typeof(object), typeof(VirtualizingMergeTreeView), new PropertyMetadata(Merge.Properties.Resources.TargetProject));
    public static readonly DependencyProperty TargetHeaderTemplateProperty =
      DependencyProperty.Register("TargetHeaderTemplate", typeof(DataTemplate), typeof(VirtualizingMergeTreeView), new PropertyMetadata(null));
    public static readonly DependencyProperty TargetHeaderTemplateSelectorProperty =
      DependencyProperty.Register("TargetHeaderTemplateSelector", typeof(DataTemplateSelector), typeof(VirtualizingMergeTreeView), new PropertyMetadata(null));
    public static readonly DependencyProperty TargetNodeTemplateProperty =
      DependencyProperty.Register("TargetNodeTemplate", typeof(DataTemplate), typeof(VirtualizingMergeTreeView), new PropertyMetadata(null));
    public static readonly DependencyProperty TargetNodeTemplateSelectorProperty =
      DependencyProperty.Register("TargetNodeTemplateSelector", typeof(DataTemplateSelector), typeof(VirtualizingMergeTreeView), new PropertyMetadata(null));
    public static readonly DependencyProperty ChangeBarVisibleProperty =
      DependencyProperty.Register("ChangeBarVisible", typeof(bool), typeof(VirtualizingMergeTreeView), new PropertyMetadata(true));
    public static readonly DependencyProperty SelectionStyleProperty =
      DependencyProperty.Register("SelectionStyle", typeof(MergeTreeSelectionStyle), typeof(VirtualizingMergeTreeView), new PropertyMetadata(MergeTreeSelectionStyle.Default));

    /// <summary>
    /// Initializes the <see cref="VirtualizingMergeTreeView"/> class.
    /// </summary>
    static VirtualizingMergeTreeView()
    {
      // This makes the theme look up the default style keyed on this type. That style must supply
      // the scroll viewer named in OnApplyTemplate.
      DefaultStyleKeyProperty.OverrideMetadata(typeof(VirtualizingMergeTreeView), new FrameworkPropertyMetadata(typeof(VirtualizingMergeTreeView)));
    }

    /// <summary>
    /// Gets or sets the merge selection template.
    /// </summary>
    /// <value>
    /// The merge selection template.
    /// </value>
    public DataTemplate MergeSelectionTemplate
    {
      get { return (DataTemplate)GetValue(MergeSelectionTemplateProperty); }
      set { SetValue(MergeSelectionTemplateProperty, value); }
    }

    /// <summary>
    /// Gets or sets the merge selection template selector.
    /// </summary>
    /// <value>
    /// The merge selection template selector.
    /// </value>
    public DataTemplateSelector MergeSelectionTemplateSelector
    {
      get { return (DataTemplateSelector)GetValue(MergeSelectionTemplateSelectorProperty); }
      set { SetValue(MergeSelectionTemplateSelectorProperty, value); }
    }

    /// <summary>
    /// Gets or sets the nodes.
    /// </summary>
    /// <value>
    /// The nodes.
    /// </value>
    public IList Nodes
    {
      get { return (IList)GetValue(NodesProperty); }
      set { SetValue(NodesProperty, value); }
    }

    /// <summary>
    /// Gets or sets the selected node.
    /// </summary>
    /// <value>
    /// The selected node.
    /// </value>
    public IMergeNode SelectedNode
    {
      get { return (IMergeNode)GetValue(SelectedNodeProperty); }
      set { SetValue(SelectedNodeProperty, value); }
    }

    /// <summary>
    /// Gets or sets the source header.
    /// </summary>
    /// <value>
    /// The source header.
    /// </value>
    public object SourceHeader
    {
      get { return GetValue(SourceHeaderProperty); }
      set { SetValue(SourceHeaderProperty, value); }
    }

    /// <summary>
    /// Gets or sets the source header template.
    /// </summary>
    /// <value>
    /// The source header template.
    /// </value>
    public DataTemplate SourceHeaderTemplate
    {
      get { return (DataTemplate)GetValue(SourceHeaderTemplateProperty); }
      set { SetValue(SourceHeaderTemplateProperty, value); }
    }

    /// <summary>
    /// Gets or sets the source header template selector.
    /// </summary>
    /// <value>
    /// The source header template selector.
    /// </value>
    public DataTemplateSelector SourceHeaderTemplateSelector
    {
      get { return (DataTemplateSelector)GetValue(SourceHeaderTemplateSelectorProperty); }
      set { SetValue(SourceHeaderTemplateSelectorProperty, value); }
    }

    /// <summary>
    /// Gets or sets the source node template.
    /// </summary>
    /// <value>
    /// The source node template.
    /// </value>
    public DataTemplate SourceNodeTemplate
    {
      get { return (DataTemplate)GetValue(SourceNodeTemplateProperty); }
      set { SetValue(SourceNodeTemplateProperty, value); }
    }

    /// <summary>
    /// Gets or sets the source node template selector.
    /// </summary>
    /// <value>
    /// The source node template selector.
    /// </value>
    public DataTemplateSelector SourceNodeTemplateSelector
    {
      get { return (DataTemplateSelector)GetValue(SourceNodeTemplateSelectorProperty); }
      set { SetValue(SourceNodeTemplateSelectorProperty, value); }
    }

    /// <summary>
    /// Gets or sets the target header.
    /// </summary>
    /// <value>
    /// The target header.
    /// </value>
    public object TargetHeader
    {
      get { return GetValue(TargetHeaderProperty); }
      set { SetValue(TargetHeaderProperty, value); }
    }

    /// <summary>
    /// Gets or sets the target header template.
    /// </summary>
    /// <value>
    /// The target header template.
    /// </value>
    public DataTemplate TargetHeaderTemplate
    {
      get { return (DataTemplate)GetValue(TargetHeaderTemplateProperty); }
      set { SetValue(TargetHeaderTemplateProperty, value); }
    }

    /// <summary>
    /// Gets or sets the target header template selector.
    /// </summary>
    /// <value>
    /// The target header template selector.
    /// </value>
    public DataTemplateSelector TargetHeaderTemplateSelector
    {
      get { return (DataTemplateSelector)GetValue(TargetHeaderTemplateSelectorProperty); }
      set { SetValue(TargetHeaderTemplateSelectorProperty, value); }
    }

    /// <summary>
    /// Gets or sets the target node template.
    /// </summary>
    /// <value>
    /// The target node template.
    /// </value>
    public DataTemplate TargetNodeTemplate
    {
      get { return (DataTemplate)GetValue(TargetNodeTemplateProperty); }
      set { SetValue(TargetNodeTemplateProperty, value); }
    }

    /// <summary>
    /// Gets or sets the target node template selector.
    /// </summary>
    /// <value>
    /// The target node template selector.
    /// </value>
    public DataTemplateSelector TargetNodeTemplateSelector
    {
      get { return (DataTemplateSelector)GetValue(TargetNodeTemplateSelectorProperty); }
      set { SetValue(TargetNodeTemplateSelectorProperty, value); }
    }

    /// <summary>
    /// Gets or sets the change bar visible.
    /// </summary>
    /// <value>
    /// The change bar visible.
    /// </value>
    public bool ChangeBarVisible
    {
      get { return (bool)GetValue(ChangeBarVisibleProperty); }
      set { SetValue(ChangeBarVisibleProperty, value); }
    }

    /// <summary>
    /// Gets or sets the selection style.
    /// </summary>
    /// <value>
    /// The selection style.
    /// </value>
    public MergeTreeSelectionStyle SelectionStyle
    {
      get { return (MergeTreeSelectionStyle)GetValue(SelectionStyleProperty); }
      set { SetValue(SelectionStyleProperty, value); }
    }

    private ScrollViewer scrollViewer;
    private IList lastAssignedItemsSource;

    internal InnerBorderPanel InnerBorderPanel { get; private set; }
    internal VirtualizingStackPanel UsedItemsPanel { get; private set; }

    /// <inheritdoc />
    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();

      // The template must contain a ScrollViewer with this exact name. Without it, every template
      // application throws.
      scrollViewer = (ScrollViewer)GetTemplateChild("_tv_scrollviewer_");
      if (scrollViewer == null)
      {
        throw new Exception("Could not find scroll viewer in control template.");
      }

      // The items panel may not exist yet when the template is applied. If either panel is missing
      // now, the lookup is retried once when the scroll viewer has loaded.
      if (!AssignAdditionalControls())
      {
        scrollViewer.Loaded += OnScrollViewerLoaded;
      }
    }

    protected override DependencyObject GetContainerForItemOverride()
    {
      // Each generated container gets a reference back to this view, so it can reach the view's
      // templates and settings.
      return new VirtualizingMergeTreeViewItem(this);
    }

    protected override bool IsItemItsOwnContainerOverride(object item)
    {
      // An item that is already a VirtualizingMergeTreeViewItem is used as its own container, and
      // no new one is generated.
      return item is VirtualizingMergeTreeViewItem;
    }

    protected override void OnSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e)
    {
      base.OnSelectedItemChanged(e);
      // SelectedValue holds the wrapper built in UpdateItemsSource, and SelectedNode exposes the
      // node inside it. The result is null when nothing is selected or the selection is not a
      // WrappedMergeNode.
      SelectedNode = (SelectedValue as WrappedMergeNode)?.Node;
    }

    protected override void OnPreviewMouseRightButtonDown(MouseButtonEventArgs e)
    {
      base.OnPreviewMouseRightButtonDown(e);

      // select the item that received the mouse click
      var treeViewItem = VisualUpwardSearch(e.OriginalSource as DependencyObject);
      // The event is marked handled only when this click changed the selection. A right-click on
      // an item that is already selected passes on, for example to open a context menu.
      if (treeViewItem != null && !treeViewItem.IsSelected)
      {
        treeViewItem.IsSelected = true;
        e.Handled = true;
      }
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
      base.OnKeyUp(e);

      if (e.Key == Key.Space)
      {
        var node = SelectedNode;
        if (node != null)
        {
          // Space toggles the source choice. Both null and true become false, and false becomes
          // true, so an undecided node goes null -> false -> true -> false.
          if (!node.SourceSelected.HasValue || node.SourceSelected.Value)
          {
            node.SourceSelected = false;
          }
          else
          {
            node.SourceSelected = true;
          }
        }
      }
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
      // The whole render area is filled with Background. When Background is null, nothing is drawn
      // here.
      drawingContext.DrawRectangle(Background, null, new Rect(new Point(0, 0), RenderSize));
    }

    private static void OnNodesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      ((VirtualizingMergeTreeView)d).UpdateItemsSource();
    }

    private static TreeViewItem VisualUpwardSearch(DependencyObject source)
    {
      // Content elements such as text runs are not Visuals, and VisualTreeHelper.GetParent throws
      // for them. Those steps therefore use the logical parent.
      while (source != null && !(source is TreeViewItem))
      {
        if (source is Visual || source is Visual3D)
        {
          source = VisualTreeHelper.GetParent(source);
        }
        else
        {
          source = LogicalTreeHelper.GetParent(source);
        }
      }

      // The result is null when the click did not land inside any TreeViewItem.
      return source as TreeViewItem;
    }

    /// <summary>
    /// All direct children are checked first, and only then is each subtree searched depth-first.
    /// The first match wins, and the result is null when none is found.
    /// </summary>
    private static T FindChild<T>(DependencyObject source) where T : DependencyObject
    {
      var childCount = VisualTreeHelper.GetChildrenCount(source);
      for (int i = 0; i < childCount; i++)
      {
        var current = VisualTreeHelper.GetChild(source, i) as T;
        if (current != null)
        {
          return current;
        }
      }

      for (int i = 0; i < childCount; i++)
      {
        var current = FindChild<T>(VisualTreeHelper.GetChild(source, i));
        if (current != null)
        {
          return current;
        }
      }

      return default(T);
    }

    private bool AssignAdditionalControls()
    {
      // Both panels must be found. Only then is the inner border panel told which stacking panel
      // holds the rows.
      UsedItemsPanel = FindChild<VirtualizingStackPanel>(scrollViewer);
      if (UsedItemsPanel == null)
      {
        return false;
      }

      InnerBorderPanel = FindChild<InnerBorderPanel>(scrollViewer);
      if (InnerBorderPanel == null)
      {
        return false;
      }

      // This link is set only after both lookups succeed, so it never points at a null panel.
      InnerBorderPanel.UsedItemsPanel = UsedItemsPanel;

      return true;
    }

    private void OnScrollViewerLoaded(object sender, RoutedEventArgs e)
    {
      // The handler is removed first so it runs only once. If the panels are still missing after
      // loading, there is no further retry.
      scrollViewer.Loaded -= OnScrollViewerLoaded;
      AssignAdditionalControls();
    }

    private void UpdateItemsSource()
    {
      (lastAssignedItemsSource as IDisposable)?.Dispose();
      // The previous wrapper is disposed first when it implements IDisposable. A null Nodes clears
      // the items, and any other list is wrapped with a null parent as the top level.
      lastAssignedItemsSource = Nodes != null ? new WrappedMergeNodeCollection(null, Nodes) : null;
      ItemsSource = lastAssignedItemsSource;
    }
  }
}
