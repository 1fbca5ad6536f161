using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace BelneVel.Merge.UI
{
  /// <summary>
  /// This class represents a tree view from where the user can select files to
  /// use within a merge view.
  /// </summary>
  public class MergeTreeView : Control
  {
    /// <summary>
    /// This variant does not virtualize. It forwards to a TreeView named in its template, and these
    /// properties take effect only through that template.
    /// </summary>
    public static readonly DependencyProperty MergeSelectionTemplateProperty =
      DependencyProperty.Register("MergeSelectionTemplate", typeof(DataTemplate), typeof(MergeTreeView), new PropertyMetadata(null));
    public static readonly DependencyProperty MergeSelectionTemplateSelectorProperty =
      DependencyProperty.Register("MergeSelectionTemplateSelector", typeof(DataTemplateSelector), typeof(MergeTreeView), new PropertyMetadata(null));
    /// <summary>
    /// Nodes has no change callback here, because the template binds it directly to the inner tree
    /// view.
    /// </summary>
    public static readonly DependencyProperty NodesProperty =
      DependencyProperty.Register("Nodes", typeof(IEnumerable), typeof(MergeTreeView), new PropertyMetadata(null));
    public static readonly DependencyProperty SelectedNodeProperty =
      DependencyProperty.Register("SelectedNode", typeof(IMergeNode), typeof(MergeTreeView), new PropertyMetadata(null));
    public static readonly DependencyProperty SourceHeaderProperty =
      DependencyProperty.Register("SourceHeader", typeof(object), typeof(MergeTreeView), new PropertyMetadata(Merge.Properties.Resources.SourceProject));
    public static readonly DependencyProperty SourceHeaderTemplateProperty =
      DependencyProperty.Register("SourceHeaderTemplate", typeof(DataTemplate), typeof(MergeTreeView), new PropertyMetadata(null));
    public static readonly DependencyProperty SourceHeaderTemplateSelectorProperty =
      DependencyProperty.Register("SourceHeaderTemplateSelector", typeof(DataTemplateSelector), typeof(MergeTreeView), new PropertyMetadata(null));
    public static readonly DependencyProperty SourceNodeTemplateProperty =
      DependencyProperty.Register("SourceNodeTemplate", typeof(DataTemplate), typeof(MergeTreeView), new PropertyMetadata(null));
    public static readonly DependencyProperty SourceNodeTemplateSelectorProperty =
      DependencyProperty.Register("SourceNodeTemplateSelector", typeof(DataTemplateSelector), typeof(MergeTreeView), new PropertyMetadata(null));
    public static readonly DependencyProperty TargetHeaderProperty =
      DependencyProperty.Register("TargetHeader", typeof(object), typeof(MergeTreeView), new PropertyMetadata(Merge.Properties.Resources.TargetProject));
    public static readonly DependencyProperty TargetHeaderTemplateProperty =
      DependencyProperty.Register("TargetHeaderTemplate", typeof(DataTemplate), typeof(MergeTreeView), new PropertyMetadata(null));
    public static readonly DependencyProperty TargetHeaderTemplateSelectorProperty =
      DependencyProperty.Register("TargetHeaderTemplateSelector", typeof(DataTemplateSelector), typeof(MergeTreeView), new PropertyMetadata(null));
    public static readonly DependencyProperty TargetNodeTemplateProperty =
      DependencyProperty.Register("TargetNodeTemplate", typeof(DataTemplate), typeof(MergeTreeView), new PropertyMetadata(null));
    public static readonly DependencyProperty TargetNodeTemplateSelectorProperty =
      DependencyProperty.Register("TargetNodeTemplateSelector", typeof(DataTemplateSelector), typeof(MergeTreeView), new PropertyMetadata(null));
    public static readonly DependencyProperty ChangeBarVisibleProperty =
      DependencyProperty.Register("ChangeBarVisible", typeof(bool), typeof(MergeTreeView), new PropertyMetadata(true));
    public static readonly DependencyProperty SelectionStyleProperty =
      DependencyProperty.Register("SelectionStyle", typeof(MergeTreeSelectionStyle), typeof(MergeTreeView), new PropertyMetadata(MergeTreeSelectionStyle.Default));

    /// <summary>
    /// Initializes the <see cref="MergeTreeView"/> class.
    /// </summary>
    static MergeTreeView()
    {
      // The default style for this type must provide the inner TreeView part named in
      // OnApplyTemplate.
      DefaultStyleKeyProperty.OverrideMetadata(typeof(MergeTreeView), new FrameworkPropertyMetadata(typeof(MergeTreeView)));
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
    public IEnumerable Nodes
    {
      get { return (IEnumerable)GetValue(NodesProperty); }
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

    private TreeView innerTreeView;

    /// <inheritdoc />
    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();

      // This part is optional. When it is missing, selection tracking and right-click selection
      // are not wired up.
      innerTreeView = (TreeView)GetTemplateChild("InnerTreeView");
      if (innerTreeView != null)
      {
        // Handlers are attached on every template application, to whatever inner tree view the new
        // template provides.
        innerTreeView.SelectedItemChanged += OnInnerTreeViewSelectedItemChanged;

        // select the item under the mouse when opening the context menu
        innerTreeView.PreviewMouseRightButtonDown += OnInnerTreeViewPreviewMouseRightButtonDown;
      }
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
      base.OnKeyUp(e);

      if (e.Key == Key.Space && innerTreeView != null)
      {
        // Items are not wrapped here, so the selected value is the node itself. A value that is
        // not an IMergeNode is ignored.
        var node = innerTreeView.SelectedValue as IMergeNode;
        if (node != null)
        {
          // Space uses the same toggle as the virtualizing view: null or true becomes false, and
          // false becomes true.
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

    /// <summary>
    /// This handler is static because it needs only the event data. Selecting the item before the
    /// menu opens lets the context menu act on the clicked node.
    /// </summary>
    private static void OnInnerTreeViewPreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
    {
      // select the item that received the mouse click
      var treeViewItem = VisualUpwardSearch(e.OriginalSource as DependencyObject);
      // The event is handled only when the selection actually changed, so right-clicking the
      // current item still reaches later handlers.
      if (treeViewItem != null && !treeViewItem.IsSelected)
      {
        treeViewItem.IsSelected = true;
        e.Handled = true;
      }
    }

    private static TreeViewItem VisualUpwardSearch(DependencyObject source)
    {
      // Non-visual content elements are walked through their logical parent, because
      // VisualTreeHelper.GetParent throws for them.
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

      return source as TreeViewItem;
    }

    private void OnInnerTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
      // SelectedNode becomes null when the selection is cleared or is not an IMergeNode.
      SelectedNode = innerTreeView.SelectedValue as IMergeNode;
    }
  }
}
