/*
 * Builds the WPF element AvalonEdit shows for a collapsed fold. The active section gets its
 * element from the injected IInlineObjectFactory, which receives an InlineObjectHandler around
 * this factory. Every other section, or an active one the factory returns null for, gets a bold
 * dark red title TextBlock. A double left click or the context menu's Edit item makes that section
 * active. Both the old and the new section are then invalidated, so the editor asks this factory
 * again for both elements.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Rendering;
using ICSharpCode.AvalonEdit.Folding;

namespace BelneVel.Editors.Krl.SmartHmiView
{
    internal class FoldElementFactory
    {
        private readonly IInlineObjectFactory inlineObjectFactory;

        private readonly Regex basTarget = new Regex(@"\s*BAS\(\s*\#\w*\s*,\s*(?<Target>\d*)\)");

        private readonly Regex foldTarget = new Regex(@"\s*;FOLD\s*PTP\s*\w*\s*Vel=(?<Target>\d*)\s*%");

        private FoldingSection activeSection;

        public FoldElementFactory(IInlineObjectFactory inlineObjectFactory)
        {
            this.inlineObjectFactory = inlineObjectFactory;
        }

        public FoldingSection ActiveSection
        {
            get
            {
                return this.activeSection;
            }

            set
            {
                // Setting the same section again does nothing. Otherwise only the previous section
                // is invalidated here, and ActivateSection invalidates the new one.
                if (this.activeSection == value)
                {
                    return;
                }

                if (this.activeSection != null)
                {
                    this.activeSection.Invalidate();
                }

                this.activeSection = value;
            }
        }

        public UIElement Create(FoldingSection foldingSection)
        {
            // Compared with Equals, so only the currently active section can get the custom inline
            // element.
            if (this.ActiveSection != null && this.ActiveSection.Equals(foldingSection))
            {
                if (this.inlineObjectFactory == null)
                {
                    // Placeholder shown when no inline factory was injected, so an active fold
                    // still shows something.
                    return new TextBlock { Text = "Please provide the service " + typeof(IInlineObjectFactory).Name };
                }

                var result = this.inlineObjectFactory.Create(foldingSection, new InlineObjectHandler(this));
                if (result != null)
                {
                    return result;
                }
            }

            return this.CreateDefaultElement(foldingSection);
        }

        private UIElement CreateDefaultElement(FoldingSection foldingSection)
        {
            var text = new TextBlock
            {
                Text = foldingSection.Title,
                Tag = foldingSection,
                Foreground = Brushes.DarkRed,
                FontWeight = FontWeights.Bold,
                ToolTip = "Hello fold",
                ContextMenu = this.CreateContextMenu(foldingSection)
            };
            text.MouseDown += this.OnMouseDown;
            return text;
        }

        private ContextMenu CreateContextMenu(FoldingSection foldingSection)
        {
            var contextMenu = new ContextMenu();
            var editItem = new MenuItem { Header = "Edit", Tag = foldingSection };
            editItem.Click += this.OnEditClicked;
            contextMenu.Items.Add(editItem);
            return contextMenu;
        }

        private void OnEditClicked(object sender, RoutedEventArgs e)
        {
            var mnuItm = sender as MenuItem;
            if (mnuItm == null)
            {
                return;
            }

            // Each element gets its own menu, and the handler detaches itself, so one Edit item
            // activates its section once.
            mnuItm.Click -= this.OnEditClicked;

            var foldingSection = mnuItm.Tag as FoldingSection;
            if (foldingSection == null)
            {
                return;
            }

            this.ActivateSection(foldingSection);
        }

        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The direct cast assumes the sender is one of the TextBlocks that
            // CreateDefaultElement hooks up.
            var block = (FrameworkElement)sender;
            var foldingSection = block.Tag as FoldingSection;
            if (foldingSection == null)
            {
                return;
            }

            // ClickCount of 2 or more means a triple click activates too.
            if (e.ClickCount >= 2 && e.ChangedButton == MouseButton.Left)
            {
                this.ActivateSection(foldingSection);
            }

            // Opens the menu on a single right click and marks the event handled, so no other
            // handler acts on that click.
            if (e.ClickCount == 1 && e.ChangedButton == MouseButton.Right && block.ContextMenu != null)
            {
                block.ContextMenu.IsOpen = true;
                e.Handled = true;
            }
        }

        private void ActivateSection(FoldingSection foldingSection)
        {
            // The previous section is saved first, because the setter overwrites it and it still
            // has to be redrawn.
            var lastActiveSection = this.ActiveSection;
            this.ActiveSection = foldingSection;
            foldingSection.Invalidate();

            if (lastActiveSection != null)
            {
                lastActiveSection.Invalidate();
            }
        }
    }
}
