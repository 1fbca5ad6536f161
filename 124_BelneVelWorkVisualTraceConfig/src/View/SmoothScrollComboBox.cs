/*
 * ComboBox whose drop-down scrolls by pixels instead of jumping item by item, and which adds a
 * group style given through a bindable property. After the template is applied, the popup part is
 * searched depth-first for its first ScrollViewer, and content scrolling is switched off there.
 * Setting HeaderGroupStyle appends the new value to the GroupStyle collection.
 */
namespace BelneVel.WorkVisual.Trace.Config.View
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;


    public class SmoothScrollComboBox
        : ComboBox
    {
        #region HeaderGroupStyle

        /// <summary>
        /// Each non-null value is appended to GroupStyle and earlier ones are never removed, so
        /// setting it twice leaves both styles in the collection.
        /// </summary>
        public static readonly DependencyProperty HeaderGroupStyleProperty =
            DependencyProperty.Register(
            "HeaderGroupStyle", typeof(GroupStyle), typeof(SmoothScrollComboBox), new PropertyMetadata(null,
            OnDefaultGroupStyleChanged));


        public GroupStyle HeaderGroupStyle
        {
            get
            {
                return (GroupStyle)GetValue(HeaderGroupStyleProperty);
            }
            set
            {
                SetValue(HeaderGroupStyleProperty, value);
            }
        }

        #endregion

        #region SelectionBoxItemTepmlateProperty

        /// <summary>
        /// A plain CLR property rather than a dependency property, so it can't be the target of a
        /// binding.
        /// </summary>
        public DataTemplate SelectionBoxItemTemplate
        {
            get;
            set;
        }

        #endregion

        #region static functions

        /// <summary>
        /// Depth-first search that returns the first descendant of type T, or null if there is
        /// none. Each child is tested before its own subtree is searched. Example: for a popup
        /// child Border holding a ScrollViewer, the Border fails the test, its subtree is searched,
        /// and the ScrollViewer is returned.
        /// </summary>
        public static T GetVisualChild<T>(DependencyObject referenceVisual)
            where T : DependencyObject
        {
            DependencyObject child = null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(referenceVisual); i++)
            {
                child = VisualTreeHelper.GetChild(referenceVisual, i);
                if (child is T)
                {
                    break;
                }
                else
                {
                    child = GetVisualChild<T>(child);
                    if (child != null)
                    {
                        break;
                    }
                }
            }
            // Without a match, child is null here: either there were no children, or the last
            // recursive search returned null.
            return child as T;
        }

        #endregion

        #region Overrides

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Popup popup = GetTemplateChild("PART_Popup") as Popup;
            if (popup == null)
            {
                return;
            }
            // The search starts from the popup's content, because the ScrollViewer sits inside it.
            ScrollViewer scrollViewer = GetVisualChild<ScrollViewer>(popup.Child);
            if (scrollViewer != null)
            {
                // With CanContentScroll false the ScrollViewer measures its offset in pixels
                // rather than in whole items.
                scrollViewer.CanContentScroll = false;
            }
        }

        #endregion




        static void OnDefaultGroupStyleChanged(DependencyObject sender,
            DependencyPropertyChangedEventArgs args)
        {
            // The direct cast holds because the property is registered only on this type.
            SmoothScrollComboBox sscb = (SmoothScrollComboBox)sender;
            // Clearing the property leaves any styles already added in place.
            if (args.NewValue == null)
            {
                return;
            }
            sscb.GroupStyle.Add((GroupStyle)args.NewValue);
        }
    }
}
