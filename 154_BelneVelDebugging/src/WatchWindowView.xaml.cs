using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using BelneVel.AFApplicationCore.Commands;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.Controls.ComboBox;
using BelneVel.Debugging.Properties;

namespace BelneVel.Debugging
{
    /// <summary>
    /// Interaction logic for WatchWindowView.xaml.
    /// </summary>
    public partial class WatchWindowView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WatchWindowView"/> class.
        /// </summary>
        /// <param name="viewModel">The <see cref="WatchWindowViewModel"/>.</param>
        /// <param name="contextMenuLoader">The <see cref="WatchWindowContextMenuLoader"/>.</param>
        public WatchWindowView(WatchWindowViewModel viewModel, WatchWindowContextMenuLoader contextMenuLoader)
        {
            // The loader is assigned before InitializeComponent. DataContext is set last, and
            // LoadCommands later reads it as the CommandParameter.
            this.ContextMenuLoader = contextMenuLoader;
            this.InitializeComponent();
            this.DataContext = viewModel;
        }

        /// <summary>
        /// Gets the configuration of this control.
        /// </summary>
        /// <value>The configuration.</value>
        public WatchWindowConfiguration Configuration { get; set; }

        /// <summary>
        /// Gets the context menu loader.
        /// </summary>
        /// <value>The context menu loader.</value>
        public WatchWindowContextMenuLoader ContextMenuLoader { get; private set; }

        /// <summary>
        /// Gets the columns of the variables grid.
        /// </summary>
        /// <value>The grid columns.</value>
        public GridViewColumnCollection GridColumns => this.variablesGrid.Columns;

        /// <summary>
        /// Replaces the commands in the toolbar with all currently registered ones.
        /// </summary>
        public void LoadCommands(IList<CommandProxy> commandProxies)
        {
            // This is a sorted snapshot of the current toolbar controls. It is kept in step with
            // the toolbar below so that later indexes count the buttons already inserted.
            var controls = this.toolBar.Items
                .OfType<Control>().OrderBy(b => b.Tag).ToList();

            foreach (var commandProxy in commandProxies)
            {
                var image = CreateImage(commandProxy);
                // For example, with existing tags 0, 1 and 2 and a MergeOrder of 1, the result is
                // 2, so an item with an equal order lands after the existing ones.
                var index = ComputeIndex(controls, commandProxy.MergeOrder);
                ButtonBase button = null;
                // Item types other than Button and ToggleButton produce no control and are
                // skipped.
                if (commandProxy.Type == ToolbarItemType.Button)
                {
                    button = new Button
                    {
                        Command = commandProxy,
                        Content = image,
                        CommandParameter = this.DataContext,
                        Tag = commandProxy.MergeOrder,
                    };

                    // The bindings have no source of their own, so they resolve against the proxy
                    // set as DataContext. CommandParameter keeps the view model captured when the
                    // button is created.
                    button.DataContext = commandProxy;

                    var opBinding = new Binding("Opacity");
                    BindingOperations.SetBinding(button, UIElement.OpacityProperty, opBinding);

                    var ttBinding = new Binding("ToolTip");
                    BindingOperations.SetBinding(button, FrameworkElement.ToolTipProperty, ttBinding);
                }
                else if (commandProxy.Type == ToolbarItemType.ToggleButton)
                {
                    button = new ToggleButton
                    {
                        Command = commandProxy,
                        Content = image,
                        CommandParameter = this.DataContext,
                        Tag = commandProxy.MergeOrder,
                        DataContext = commandProxy,
                    };

                    var cbBinding = new Binding("IsChecked");
                    BindingOperations.SetBinding(button, ToggleButton.IsCheckedProperty, cbBinding);

                    var opBinding = new Binding("Opacity");
                    BindingOperations.SetBinding(button, UIElement.OpacityProperty, opBinding);

                    var ttBinding = new Binding("ToolTip");
                    BindingOperations.SetBinding(button, FrameworkElement.ToolTipProperty, ttBinding);
                }

                if (button != null)
                {
                    // The AutomationId comes from the command's original name, so UI automation
                    // can find the button.
                    button.SetValue(AutomationProperties.AutomationIdProperty, commandProxy.CommandInfo.OriginalName);
                    button.ToolTip = commandProxy.ToolTip;
                    this.toolBar.Items.Insert(index, button);
                    controls.Insert(index, button);
                }
            }
        }

        #region Overrides

        /// <summary>
        /// Calls showing the context menu.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            // The base handler is not called; the loader's menu is shown instead.
            this.ContextMenuLoader.ShowContextMenu();
        }

        #endregion Overrides

        /// <summary>
        /// Computes this button's index relative to the already placed items
        /// </summary>
        /// <param name="sortedItems">The sorted items.</param>
        /// <param name="mergeOrder">The relative tag.</param>
        /// <returns>Computed index.</returns>
        private static int ComputeIndex(IEnumerable<Control> sortedItems, int mergeOrder)
        {
            // Controls whose Tag is not an integer are neither counted nor compared. Counting
            // stops at the first tag greater than mergeOrder.
            var i = 0;
            foreach (var toolbarItem in sortedItems)
            {
                if (int.TryParse(Convert.ToString(toolbarItem.Tag), out int t))
                {
                    if (mergeOrder < t)
                    {
                        break;
                    }

                    i++;
                }
            }

            return i;
        }

        /// <summary>
        /// Creates the image.
        /// </summary>
        /// <param name="commandProxy">The command proxy.</param>
        /// <returns>The generated <see cref="Image"/>.</returns>
        private static Image CreateImage(CommandProxy commandProxy)
        {
            // Without an image, the button's content is null.
            if (commandProxy.Image == null)
            {
                return null;
            }

            // A fixed 16x16 size with nearest-neighbor, aliased rendering keeps small icons sharp
            // instead of blurred by scaling.
            var image = new Image { Width = 16, Height = 16, Source = commandProxy.Image };
            image.SetValue(RenderOptions.BitmapScalingModeProperty, BitmapScalingMode.NearestNeighbor);
            image.SetValue(RenderOptions.EdgeModeProperty, EdgeMode.Aliased);
            return image;
        }

        /// <summary>
        /// Gets the textual representation of the combo box.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>A textual representation of the combo box.</returns>
        private static string GetText(ICollection<CheckedComboBoxItem> source)
        {
            // No selection, which includes an empty source, gives FilterNoGroup. Selecting
            // everything gives FilterAllGroups. Otherwise the result joins the display names with
            // commas, such as "A, B".
            var items = source.Where(g => g.IsSelected).ToList();
            if (items.Count == 0)
            {
                return Properties.Resources.FilterNoGroup;
            }

            if (items.Count == source.Count)
            {
                return Properties.Resources.FilterAllGroups;
            }

            return string.Join(", ", items.Select(s => s.DisplayName).ToArray());
        }
    }
}
