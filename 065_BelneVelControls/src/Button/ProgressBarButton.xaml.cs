/*
 * Puts a progress bar behind a button's content by keeping that content out of the Content
 * property. Content may be set only once, starting from null. The displayed content comes from
 * ButtonContent, which on Loaded is inserted into the XAML grid contentGrid at child index 1, row
 * 1, column 0. The progress bar's DataContext is this control, so its bindings can read the
 * progress properties.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace BelneVel.Controls.Button
{
    /// <summary>
    /// Special Button where the Progressbar covers the whole Background.
    /// </summary>
    public partial class ProgressBarButton : System.Windows.Controls.Button
    {
        private static readonly Type ThisType = typeof(ProgressBarButton);

        // DependencyProperty for container content
        public static readonly DependencyProperty ButtonContentProperty =
            DependencyProperty.Register("ButtonContent", typeof(Object), ThisType,
                new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ProgressBarForegroundProperty =
            DependencyProperty.Register("ProgressBarForeground", typeof(Brush), ThisType,
                new FrameworkPropertyMetadata(Brushes.Green));

        // value in percent
        public static readonly DependencyProperty ProgressBarPercentageProperty =
            DependencyProperty.Register("ProgressBarPercentage", typeof(int), ThisType,
                new FrameworkPropertyMetadata(0));

        public ProgressBarButton()
        {
            this.InitializeComponent();

            this.progressBar.DataContext = this;
            // Placement waits for Loaded, so a ButtonContent set after the constructor runs is
            // still picked up.
            this.Loaded += ProgressBarButton_Loaded;
        }


        public Object ButtonContent
        {
            get => this.GetValue(ButtonContentProperty);

            set => this.SetValue(ButtonContentProperty, value);
        }

        //
        // Summary:
        //     Gets or sets the Foreground of the ProgressBar.
        //
        // Returns:
        //     The Foreground of the ProgressBar.

        public Brush ProgressBarForeground
        {
            get => (Brush)this.GetValue(ProgressBarForegroundProperty);

            set => this.SetValue(ProgressBarForegroundProperty, value);
        }

        public int ProgressBarPercentage
        {
            get => (int)this.GetValue(ProgressBarPercentageProperty);

            set => this.SetValue(ProgressBarPercentageProperty, value);
        }

        /// <summary>
        /// Raises the System.Windows.Controls.ContentControl.ContentChanged routed event.
        /// </summary>
        /// <param name="oldContent">The old content value.</param>
        /// <param name="newContent">The new content value.</param>
        protected override void OnContentChanged(Object oldContent, Object newContent)
        {
            // Only the first assignment, from null, passes, and any later change, including back
            // to null, throws. The base is always told the old content was null.
            if (oldContent != null)
            {
                throw new InvalidOperationException("The Content property of ProgressBarButton cannot be set.");
            }

            base.OnContentChanged(null, newContent);
        }

        private void ProgressBarButton_Loaded(Object sender, RoutedEventArgs e)
        {
            FrameworkElement newContent = this.ButtonContent as FrameworkElement;
            // A null ButtonContent, or one that is not a FrameworkElement, reaches the throw
            // below.
            if (newContent != null)
            {
                // Loaded can fire again when the control re-enters the visual tree. This check
                // stops a second insert, while row and column are still reapplied.
                if (!this.contentGrid.Children.Contains(newContent))
                {
                    // Index 1 needs at least one existing child in contentGrid, otherwise Insert
                    // throws.
                    this.contentGrid.Children.Insert(1, newContent);
                }
                Grid.SetColumn(newContent, 0);
                Grid.SetRow(newContent, 1);
            }
            else
            {
                throw new InvalidOperationException("Invalid content type in ProgressBarButton.");
            }
        }
    }
}
