/*
 * Hosts the catalog window for a CatalogsViewModel. The second constructor links the view and the
 * view model both ways. A double-click on either list runs the view model's add or remove command.
 * The explicit IClosableView.Close lets code close the window through that interface. A
 * double-click counts only when it lands on a list item, which is found by hit testing and then
 * walking up the visual tree to the item's container.
 */
using System.Windows.Controls;
using System.Windows.Input;

using BelneVel.BrisaLio.Catalogs.ViewModels;
using System.Windows.Media;

namespace BelneVel.BrisaLio.Catalogs.Views
{
    public partial class CatalogsView : System.Windows.Window, Common.WorkVisual.IClosableView
    {
        public CatalogsView()
        {
            InitializeComponent();
        }

        public CatalogsView(CatalogsViewModel viewModel)
            : this()
        {
            viewModel.View = this;
            DataContext = viewModel;
        }

        #region Properties

        private CatalogsViewModel ViewModel
        {
            get { return (CatalogsViewModel)DataContext; }
        }

        #endregion

        #region Methodes

        /// <summary>
        /// Hit tests the point, then climbs from the hit element towards the list. The first
        /// ancestor that the generator maps to an item yields that item. Reaching the list itself,
        /// or hitting nothing, gives null.
        /// </summary>
        private static object GetElementFromPoint(ItemsControl box, System.Windows.Point point)
        {
            for (System.Windows.UIElement element = (System.Windows.UIElement)box.InputHitTest(point);
                element != null;
                element = (System.Windows.UIElement)VisualTreeHelper.GetParent(element))
            {
                if (element == box)
                {
                    return null;
                }
                object returnValue = box.ItemContainerGenerator.ItemFromContainer(element);
                if (!returnValue.Equals(System.Windows.DependencyProperty.UnsetValue))
                {
                    return returnValue;
                }
            }
            return null;
        }

        #endregion

        #region Events

        private void listAvailableCatalogs_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Clicks on blank list space return null here, so they run no command.
            if (GetElementFromPoint(listAvailableCatalogs, e.GetPosition(listAvailableCatalogs)) != null)
            {
                if (ViewModel.AddSelectedAvailableCatalogsCommand.CanExecute(null))
                    ViewModel.AddSelectedAvailableCatalogsCommand.Execute(null);
            }
        }

        private void listProjectCatalogs_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (GetElementFromPoint(listProjectCatalogs, e.GetPosition(listProjectCatalogs)) != null)
            {
                if (ViewModel.RemoveSelectedProjectCatalogsCommand.CanExecute(null))
                    ViewModel.RemoveSelectedProjectCatalogsCommand.Execute(null);
            }
        }

        #endregion

        #region IClosableView Members

        /// <summary>
        /// Forwards the interface call to Window.Close, so code holding only an IClosableView can
        /// close this window.
        /// </summary>
        void Common.WorkVisual.IClosableView.Close()
        {
            Close();
        }

        #endregion
    }
}
