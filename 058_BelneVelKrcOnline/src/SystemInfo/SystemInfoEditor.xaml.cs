/*
 * Shows system-info lines in a sortable list view bound to a SystemInfoEditorViewModel, and passes
 * sorting and row selection on to that view model. Both a header click and the control's first
 * load go through SortColumn. SortColumn moves a SortAdorner arrow onto the chosen header and
 * sends the header's Tag and a direction to ViewModel.SetSortRule. The two private fields remember
 * the current header and arrow between clicks, which lets a repeated click on the same column flip
 * its direction.
 */
using BelneVel.KrcOnline.SystemInfo.ViewModel;
using BelneVel.KrcOnline.ViewModel;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;

namespace BelneVel.KrcOnline.SystemInfo
{
    /// <summary>
    /// Interaction logic for SystemInfoEditor.xaml
    /// </summary>
    public partial class SystemInfoEditor : UserControl, IView
    {
        /// <summary>
        /// Set together in SortColumn and null until the first sort; SortColumn reads
        /// _CurAdorner.Direction only when _CurSortCol matches the clicked header.
        /// </summary>
        private SortAdorner _CurAdorner;
        private GridViewColumnHeader _CurSortCol;

        public SystemInfoEditor()
        {
        }

        /// <summary>
        /// DataContext is assigned before InitializeComponent so XAML bindings resolve against the
        /// view model; because Model returns ViewModel, the next line sets ViewModel.View.
        /// </summary>
        public SystemInfoEditor(SystemInfoEditorViewModel viewModel)
        {
            DataContext = ViewModel = viewModel;
            Model.View = this;
            InitializeComponent();
            Loaded += OnLoaded;
        }

        public IViewModel Model
        {
            get { return ViewModel; }
            // The value is discarded, so Model always reflects ViewModel.
            set { }
        }

        public SystemInfoEditorViewModel ViewModel { get; private set; }

        /// <summary>
        /// Sorts ascending by the first column on load, but only if the list uses a GridView whose
        /// first column header is a GridViewColumnHeader; otherwise no initial sort happens.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var view = sysInfoListView.View as GridView;
            if(view == null)
                return;
            if (view.Columns.Count <= 0)
                return;
            var headerItem = view.Columns[0].Header as GridViewColumnHeader;
            if(headerItem == null)
                return;
         SortColumn(headerItem);
        }


        private void SortClick(object sender, RoutedEventArgs e)
        {
            var columnHeader = sender as GridViewColumnHeader;
            SortColumn(columnHeader);
        }

        private void SortColumn(GridViewColumnHeader columnHeader)
        {
            if (columnHeader == null)
                return;

            // The header's Tag names the sort field; a non-string Tag gives null, which is passed
            // on unchanged.
            string field = columnHeader.Tag as string;


            if (_CurSortCol != null)
            {
                // Removes the arrow from the previous header first, otherwise two headers would
                // show arrows.
                AdornerLayer.GetAdornerLayer(_CurSortCol).Remove(_CurAdorner);
            }

            var sortDirection = ListSortDirection.Ascending;

            // Example: first click on a column sorts ascending, a second click descending, a third
            // ascending again; switching to another column always starts ascending.
            if (_CurSortCol == columnHeader && _CurAdorner.Direction == ListSortDirection.Ascending)
            {
                sortDirection = ListSortDirection.Descending;
            }
            _CurSortCol = columnHeader;
            _CurAdorner = new SortAdorner(_CurSortCol, sortDirection);
            AdornerLayer.GetAdornerLayer(_CurSortCol).Add(_CurAdorner);
            ViewModel.SetSortRule(field, sortDirection);
        }
        
        /// <summary>
        /// Only a change that adds exactly one item is forwarded; an item that is not a
        /// ControllerSystemInfoLine reaches the view model as null.
        /// </summary>
        private void SysInfoListView_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count == 1)
            {
                ViewModel.UpdateSelectedLine(e.AddedItems[0] as ControllerSystemInfoLine);
            }
        }
    }

    public class SortAdorner : Adorner
    {
        /// <summary>
        /// Ascending draws a 10 by 5 triangle with its base on top and point below; descending
        /// draws the reverse.
        /// </summary>
        private static Geometry ascGeometry =
                Geometry.Parse("M 0,0 L 10,0 L 5,5 Z");

        private static Geometry descGeometry =
            Geometry.Parse("M 0,5 L 10,5 L 5,0 Z");


        public SortAdorner(UIElement element, ListSortDirection dir)
            : base(element)
        {
            Direction = dir;
        }

        public ListSortDirection Direction { get; private set; }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // Headers narrower than 20 pixels get no arrow, leaving room for the 10-pixel triangle
            // plus its margin.
            if (AdornedElement.RenderSize.Width < 20)
                return;
            // Example: a 100 by 25 header puts the triangle at x 85 to 95 and y 10 to 15,
            // vertically centred near the right edge.
            drawingContext.PushTransform(
                new TranslateTransform(
                    AdornedElement.RenderSize.Width - 15,
                    (AdornedElement.RenderSize.Height - 5) / 2));
            drawingContext.DrawGeometry(Brushes.Black, null,
                Direction == ListSortDirection.Ascending ? ascGeometry : descGeometry);
            drawingContext.Pop();
        }
    }
}
