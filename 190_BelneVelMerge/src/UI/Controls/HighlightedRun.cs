/*
 * Draws a text run in a highlight color: when IsHighlighted is switched on, the run's foreground
 * takes the value of HighlightBrush. The brush defaults to blue and the flag defaults to false.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace BelneVel.Merge.UI.Controls
{
    public class HighlightedRun : Run
    {
        public static readonly DependencyProperty HighlightBrushProperty = DependencyProperty.Register(
            "HighlightBrush",
            typeof(Brush),
            typeof(HighlightedRun),
            new PropertyMetadata(Brushes.Blue));

        public static readonly DependencyProperty IsHighlightedProperty = DependencyProperty.Register(
            "IsHighlighted",
            typeof(bool),
            typeof(HighlightedRun),
            new PropertyMetadata(false, PropertyChangedCallback));

        public Brush HighlightBrush
        {
            get
            {
                return (Brush)GetValue(HighlightBrushProperty);
            }
            set
            {
                SetValue(HighlightBrushProperty, value);
            }
        }

        public bool IsHighlighted
        {
            get
            {
                return (bool)GetValue(IsHighlightedProperty);
            }
            set
            {
                SetValue(IsHighlightedProperty, value);
            }
        }

        /// <summary>
        /// Runs on every IsHighlighted change, and only a change to true writes Foreground.
        /// HighlightBrush is read at that moment, so changing HighlightBrush by itself later does
        /// not recolor the run.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var run = dependencyObject as HighlightedRun;
            if (run == null)
            {
                return;
            }

            if (!(dependencyPropertyChangedEventArgs.NewValue is bool))
            {
                return;
            }

            if ((bool)dependencyPropertyChangedEventArgs.NewValue)
            {
                run.Foreground = run.HighlightBrush;
            }
        }
    }
}
