/*
 * Binds the control's content, transition and slide direction to the data context's CurrentView,
 * Transition and Direction. Whenever the content is replaced by other content, it plays a 250 ms
 * animation. Fade raises the opacity from 0 to 1, and Slide moves the new content in from one side
 * through a fresh TranslateTransform. No animation plays when the content first appears or is
 * cleared.
 */
namespace BelneVel.Controls.TransitonPanel
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Shows the current view of a wizard (the data context's CurrentView) and animates the change
    /// from one view to the next as its <see cref="Transition"/> tells.
    /// </summary>
    public class TransitionPanel : ContentControl
    {
        /// <summary>
        /// The transition played when the content changes.
        /// </summary>
        public static readonly DependencyProperty TransitionProperty =
            DependencyProperty.Register("Transition", typeof(Transitions), typeof(TransitionPanel), new PropertyMetadata(Transitions.None));

        /// <summary>
        /// The direction a slide moves in (right to left moves back).
        /// </summary>
        public static readonly DependencyProperty DirectionProperty =
            DependencyProperty.Register("Direction", typeof(FlowDirection), typeof(TransitionPanel), new PropertyMetadata(FlowDirection.LeftToRight));

        private static readonly Duration TransitionDuration = new Duration(TimeSpan.FromMilliseconds(250));

        public TransitionPanel()
        {
            // Bindings without a source follow the DataContext, so a new data context rebinds all
            // three properties at once.
            this.SetBinding(ContentProperty, new Binding("CurrentView"));
            this.SetBinding(TransitionProperty, new Binding("Transition"));
            this.SetBinding(DirectionProperty, new Binding("Direction"));
        }

        public Transitions Transition
        {
            get { return (Transitions)this.GetValue(TransitionProperty); }
            set { this.SetValue(TransitionProperty, value); }
        }

        public FlowDirection Direction
        {
            get { return (FlowDirection)this.GetValue(DirectionProperty); }
            set { this.SetValue(DirectionProperty, value); }
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            // Either side being null means a first view or an emptied panel, and both switch
            // without animation; Transitions.None also passes through the switch untouched.
            if (oldContent == null || newContent == null)
            {
                return;
            }

            switch (this.Transition)
            {
                case Transitions.Fade:
                    this.BeginAnimation(OpacityProperty, new DoubleAnimation(0, 1, TransitionDuration));
                    break;
                case Transitions.Slide:
                    var translate = new TranslateTransform();
                    this.RenderTransform = translate;
                    // LeftToRight starts the content one width to the right, so an ActualWidth of
                    // 400 slides x from 400 to 0. RightToLeft starts at -400, so the view enters
                    // from the left.
                    double from = this.Direction == FlowDirection.LeftToRight ? this.ActualWidth : -this.ActualWidth;
                    translate.BeginAnimation(TranslateTransform.XProperty, new DoubleAnimation(from, 0, TransitionDuration));
                    break;
            }
        }
    }
}
