using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using BelneVel.CoreUtil.Windows.Interactivity;

namespace BelneVel.Controls.TextBox
{
    /// <summary>
    /// Text box that raises <see cref="Search"/> for the typed text: at once (Instant) or once
    /// typing has paused for <see cref="SearchDelay"/> (Delayed), and always on Return. Escape
    /// clears the text. While empty and unfocused it shows <see cref="LabelText"/>.
    /// </summary>
    public class SearchTextBox : System.Windows.Controls.TextBox
    {
        public static readonly RoutedEvent SearchEvent =
            EventManager.RegisterRoutedEvent("Search", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SearchTextBox));

        public static readonly DependencyProperty SearchTextProperty =
            DependencyProperty.Register("SearchText", typeof(string), typeof(SearchTextBox), new FrameworkPropertyMetadata(string.Empty));

        public static readonly DependencyProperty SearchModeProperty =
            DependencyProperty.Register("SearchMode", typeof(SearchMode), typeof(SearchTextBox), new FrameworkPropertyMetadata(SearchMode.Delayed));

        public static readonly DependencyProperty SearchDelayProperty =
            DependencyProperty.Register("SearchDelay", typeof(TimeSpan), typeof(SearchTextBox), new FrameworkPropertyMetadata(TimeSpan.FromMilliseconds(500)));

        public static readonly DependencyProperty LabelTextProperty =
            DependencyProperty.Register("LabelText", typeof(string), typeof(SearchTextBox), new FrameworkPropertyMetadata(Properties.Resources.Search, OnLabelTextChanged));

        private readonly DispatcherTimer delayTimer;
        private readonly WatermarkBehavior watermark;

        static SearchTextBox()
        {
            // Uses the standard TextBox style and template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SearchTextBox), new FrameworkPropertyMetadata(typeof(System.Windows.Controls.TextBox)));
        }

        public SearchTextBox()
        {
            delayTimer = new DispatcherTimer();
            delayTimer.Tick += OnDelayTimerTick;
            watermark = new WatermarkBehavior { Watermark = LabelText };
            Interaction.GetBehaviorCollection(this).Add(watermark);
        }

        public event RoutedEventHandler Search
        {
            add { AddHandler(SearchEvent, value); }
            remove { RemoveHandler(SearchEvent, value); }
        }

        /// <summary>
        /// The text of the last search; set, it becomes the text of the box, which is searched for as typed text is.
        /// </summary>
        public string SearchText
        {
            get { return (string)GetValue(SearchTextProperty); }
            set
            {
                if (Text != value)
                {
                    Text = value;
                }

                SetValue(SearchTextProperty, value);
            }
        }

        public SearchMode SearchMode
        {
            get { return (SearchMode)GetValue(SearchModeProperty); }
            set { SetValue(SearchModeProperty, value); }
        }

        public TimeSpan SearchDelay
        {
            get { return (TimeSpan)GetValue(SearchDelayProperty); }
            set { SetValue(SearchDelayProperty, value); }
        }

        public string LabelText
        {
            get { return (string)GetValue(LabelTextProperty); }
            set { SetValue(LabelTextProperty, value); }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);

            if (SearchMode == SearchMode.Instant)
            {
                RaiseSearchEvent();
            }
            else
            {
                delayTimer.Stop();
                delayTimer.Interval = SearchDelay;
                delayTimer.Start();
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                RaiseSearchEvent();
                e.Handled = true;
            }
            else if (e.Key == Key.Escape && !string.IsNullOrEmpty(Text))
            {
                Text = string.Empty;
                e.Handled = true;
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        private static void OnLabelTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (SearchTextBox)d;
            if (box.watermark != null)
            {
                box.watermark.Watermark = (string)e.NewValue;
            }
        }

        private void OnDelayTimerTick(object sender, EventArgs e)
        {
            RaiseSearchEvent();
        }

        private void RaiseSearchEvent()
        {
            delayTimer.Stop();
            SearchText = Text;
            RaiseEvent(new RoutedEventArgs(SearchEvent));
        }
    }
}
