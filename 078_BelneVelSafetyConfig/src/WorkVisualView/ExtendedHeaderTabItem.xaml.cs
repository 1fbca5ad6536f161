/*
 * Tab item whose content is a stack of pages held in one grid. Pages added to the Pages collection
 * are placed into that grid, and only the first one added stays visible. SelectPage hides every
 * page and then shows the one at the given index, so at most one page is visible. An index at or
 * past the end leaves all pages hidden.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SafetyConfig.WorkVisualView
{
    public partial class ExtendedHeaderTabItem : TabItem
    {
        public ExtendedHeaderTabItem()
        {
            InitializeComponent();

            // The change handler is attached only to this collection; a collection assigned later
            // through the setter gets no handler, so its pages are not put into PagesGrid.
            Pages = new ObservableCollection<UIElement>();
            Pages.CollectionChanged += OnPagesCollectionChanged;
        }

        #region Properties

        public static readonly DependencyProperty HeaderBodyProperty
            = DependencyProperty.Register(
                "HeaderBody",
                typeof(object),
                typeof(ExtendedHeaderTabItem));

        public static readonly DependencyProperty PagesProperty
            = DependencyProperty.Register(
                "Pages",
                typeof(ObservableCollection<UIElement>),
                typeof(ExtendedHeaderTabItem));

        public object HeaderBody
        {
            get { return GetValue(HeaderBodyProperty); }
            [param: CanBeNull] set { SetValue(HeaderBodyProperty, value); }
        }

        public ObservableCollection<UIElement> Pages
        {
            get { return (ObservableCollection<UIElement>)GetValue(PagesProperty); }
            [param: CanBeNull] set { SetValue(PagesProperty, value); }
        }

        #endregion

        #region Methods

        [ExcludeFromAutomaticTest]
        public void SelectPage(int index)
        {
            foreach (UIElement page in Pages)
            {
                page.Visibility = Visibility.Hidden;
            }

            if (Pages.Count <= index)
                return;

            Pages[index].Visibility = Visibility.Visible;
        }

        private void OnPagesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only additions are handled; removals and resets leave PagesGrid unchanged.
            if (e.NewItems == null)
                return;

            foreach (UIElement page in e.NewItems)
            {
                PagesGrid.Children.Add(page);

                // Only the grid's first child stays visible; e.g. adding three pages to an empty
                // tab leaves page 0 shown and pages 1 and 2 hidden.
                if (PagesGrid.Children.Count == 1)
                    continue;

                page.Visibility = Visibility.Hidden;
            }
        }

        #endregion
    }
}
