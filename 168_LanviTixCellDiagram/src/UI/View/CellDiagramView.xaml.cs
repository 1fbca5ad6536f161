/*
 * Code-behind for the diagram view. Its handler lets a left click open a button's context menu,
 * which is filled with the view model's additional filter tags.
 */
using System;

using LanviTix.CellDiagram.UI.ViewModel;

using BelneVel.CoreUtil.ExtensionMethods;

using Button = System.Windows.Controls.Button;
using UserControl = System.Windows.Controls.UserControl;
using RoutedEventArgs = System.Windows.RoutedEventArgs;

namespace LanviTix.CellDiagram.UI.View
{
    public partial class CellDiagramView : UserControl
    {
        public CellDiagramView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The menu items are rebuilt from AdditionalFilterTags on every click, so tag changes
        /// appear on the next click. Nothing happens when the button has no context menu or the
        /// DataContext is another type.
        /// </summary>
        private void OpenContextMenuForLeftClick( Object sender, RoutedEventArgs e )
        {
            if( sender is Button button &&
                button.ContextMenu != null )
            {
                if( this.DataContext is CellDiagramViewModel vm )
                {
                    button.ContextMenu.Items.Clear();
                    vm.AdditionalFilterTags.ForEach( x => button.ContextMenu.Items.Add( x ) );

                    // Using IsOpen instead of OnClickEvent: Necessary for using context menu for DataContext set
                    button.ContextMenu.IsOpen = true;
                }
            }
        }
    }
}
