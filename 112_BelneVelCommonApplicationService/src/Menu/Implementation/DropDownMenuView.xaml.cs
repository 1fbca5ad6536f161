/*
 * WPF view that shows one menu root as a drop-down. On connect it asks the MenuViewModel for a
 * root model, passing its view name and the connection argument as the menu name, and binds that
 * root model as its DataContext. On disconnect it releases the root model so the menu can be shown
 * again. Clicks on menu items are forwarded to the root model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

using BelneVel.Common.Attributes;
using BelneVel.Common.ViewModel;

namespace BelneVel.Common.ApplicationServices.Menu.Implementation
{
    [ViewModelType(typeof(MenuViewModel))]
    public partial class DropDownMenuView : WPFViewBase
    {

        private MenuRootViewModelBase? menuRootViewModel;


        public DropDownMenuView()
        {
            InitializeComponent();
        }


        protected override void OnConnected(string? viewSystemName, object? connectionArgument)
        {
            base.OnConnected(viewSystemName, connectionArgument);

            menuRootViewModel = ViewModel.OpenMenuRootViewModel(
                typeof(DropDownMenuRootViewModel),
                viewSystemName,
                connectionArgument as string);
        }


        protected override void OnDisconnecting()
        {
            // The root model is released before the base disconnect; leaving it registered would
            // make the next OpenMenuRootViewModel call for this menu throw.
            if (menuRootViewModel != null) {
                ViewModel.CloseMenuRootViewModel(menuRootViewModel);
                menuRootViewModel = null;
            }

            base.OnDisconnecting();
        }


        protected override void SetDataContext(IViewModel viewModel)
        {
            DataContext = menuRootViewModel;
        }


        private void OnMenuItemClick(object sender, RoutedEventArgs e)
        {
            if (menuRootViewModel != null)
            {
                IMenuElement? menuElement = ((MenuItem)sender).DataContext as IMenuElement;
                if (menuElement != null) {
                    menuRootViewModel.MenuElementAction(menuElement);
                }
            }
        }


        private MenuViewModel ViewModel
        {
            get { return (MenuViewModel)ConnectedViewModel!; }
        }

    }

}
