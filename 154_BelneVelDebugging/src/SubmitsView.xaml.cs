/*
 * Code-behind that fills and opens the select button's context menu with the submit files that are
 * not yet selected.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;


namespace BelneVel.Debugging
{
/// <summary>
/// Interaction logic for SubmitsView.xaml
/// </summary>
public partial class SubmitsView : UserControl
{
    public SubmitsView()
    {
        InitializeComponent();
    }
    
    
    private void OnSelectButtonClicked(object sender, RoutedEventArgs e)
    {
        var button = (Button)sender;
            var model = (SubmitModel)button.DataContext;
          ContextMenu contextMenu = button.ContextMenu;
        if (contextMenu == null)
            return;

        // The menu is rebuilt on each click, so it shows UnselectedSubmitFiles as they are at that
        // moment.
        contextMenu.Items.Clear();

        foreach (var file in model.Parent.UnselectedSubmitFiles)
        {
            // The item shows only the file name but passes the full path as CommandParameter to
            // this row's SelectCommand.
            var menuItem = new MenuItem
            {
                Header = Path.GetFileName(file),
                Icon = new Image {Width = 16, Height = 16, Source = Debugging.Resources.Icons.Submit},
                Command = model.SelectCommand,
                CommandParameter = file
            };

            contextMenu.Items.Add(menuItem);
        }

        contextMenu.PlacementTarget = button;
        contextMenu.IsOpen = true;
    }
}
}
