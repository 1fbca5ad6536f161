/*
 * Header with a title and an animated subtitle. Giving SubTitle a value after null slides the
 * title up by a bottom margin and fades the subtitle in. Setting it back to null reverses both and
 * changes the text only once the collapse finishes. The text block is written from code rather
 * than bound, so the old text stays visible while it fades out.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace BelneVel.MergeComponent.View
{
    /// <summary>
    /// Interaction logic for HeaderControl.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class HeaderControl
    {
        public HeaderControl()
        {
            InitializeComponent();
        }

        public string SubTitle
        {
            get { return (string) GetValue(SubTitleProperty); }
            set { SetValue(SubTitleProperty, value); }
        }

        public string Title
        {
            get { return (string) GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Bottom margin the title gets while a subtitle is shown; the default leaves 18 units
        /// below it.
        /// </summary>
        public Thickness AnimatedMargin { get; set; } = new Thickness(0,0,0, 18);

        /// <summary>
        /// Duration shared by the margin and opacity animations, 300 ms by default.
        /// </summary>
        public TimeSpan AnimationTime { get; set; } = TimeSpan.FromMilliseconds(300);

        /// <summary>
        /// Only changes from or to null animate. For example, null to "Step 2" expands and "Step 2"
        /// to null collapses. Null to empty and empty to null do nothing here; text to other text
        /// only updates the shown subtitle.
        /// </summary>
        private static void OnSubtitleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as HeaderControl;

            if (control == null) return;
            var oldValue = e.OldValue as string;
            var newValue = e.NewValue as string;

            if (Equals(oldValue, newValue)) return;
            // A whitespace-only old value going to empty also stops here, e.g. "  " to "".
            if (String.IsNullOrWhiteSpace(oldValue) && String.IsNullOrEmpty(newValue)) return;

            // An empty string counts as non-null, so "" to "Step 2" only swaps the text without
            // expanding.
            if (oldValue == null) control.Expand();
            if (newValue == null) control.Collapse();
            if (oldValue != null && newValue != null) control.subTitleTextBlock.Text = newValue;
        }

        private void Collapse()
        {
            var thicknessAnimation = new ThicknessAnimation(
                fromValue: AnimatedMargin,
                toValue: new Thickness(),
                duration: AnimationTime);
            thicknessAnimation.Completed += OnCollapsed;
            // SnapshotAndReplace drops any running margin animation, so a collapse issued
            // mid-expand takes over at once, starting from its explicit from value.
            titleTextBlock.BeginAnimation(MarginProperty, thicknessAnimation, HandoffBehavior.SnapshotAndReplace);

            var doubleAnimation = new DoubleAnimation(
                fromValue: 1,
                toValue: 0,
                duration: AnimationTime);
            subTitleTextBlock.BeginAnimation(OpacityProperty, doubleAnimation, HandoffBehavior.SnapshotAndReplace);
        }

        private void Expand()
        {
            // Text is set before the fade-in, so the new subtitle appears as it becomes opaque.
            subTitleTextBlock.Text = SubTitle;

            var thicknessAnimation = new ThicknessAnimation(
                fromValue: new Thickness(),
                toValue: AnimatedMargin,
                duration: AnimationTime);

            titleTextBlock.BeginAnimation(MarginProperty, thicknessAnimation, HandoffBehavior.SnapshotAndReplace);

            var doubleAnimation = new DoubleAnimation(
                fromValue: 0,
                toValue: 1,
                duration: AnimationTime);
            subTitleTextBlock.BeginAnimation(OpacityProperty, doubleAnimation, HandoffBehavior.SnapshotAndReplace);
        }


        private void OnCollapsed(object sender, EventArgs e)
        {
            var thicknessAnimation = sender as ThicknessAnimation;
            if (thicknessAnimation != null)
            {
                thicknessAnimation.Completed -= OnCollapsed;
            }
            // Copies the current SubTitle into the text block once the collapse ends, so the old
            // text is cleared only after it has faded out.
            subTitleTextBlock.Text = SubTitle;
        }

        public static readonly DependencyProperty SubTitleProperty = DependencyProperty.Register(
            "SubTitle", typeof(string), typeof(HeaderControl), new PropertyMetadata((object) null, OnSubtitleChanged));

        /// <summary>
        /// Title has no change callback, unlike SubTitle.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            "Title", typeof(string), typeof(HeaderControl), new PropertyMetadata((PropertyChangedCallback) null));
    }
}
