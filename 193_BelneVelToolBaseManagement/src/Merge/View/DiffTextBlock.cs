/*
 * Renders a word-level diff as text by rebuilding the TextBlock's inlines, one Run per piece, and
 * paints changed pieces with optional selection brushes. All three dependency properties share one
 * change callback, so setting any of them rebuilds the text. Brushes set before DiffInfo have no
 * effect until DiffInfo arrives.
 */
using BelneVel.CoreUtil.FileComparing.DifferenceBuilder;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace BelneVel.ToolBaseManagement.Merge.View
{
    public class DiffTextBlock : TextBlock
    {
        public static readonly DependencyProperty DiffInfoProperty = DependencyProperty.Register(
            "DiffInfo", typeof(ICollection<DifferencePiece>), typeof(DiffTextBlock), new FrameworkPropertyMetadata(null, OnDataChanged));

        public ICollection<DifferencePiece> DiffInfo
        {
            get => (ICollection<DifferencePiece>)GetValue(DiffInfoProperty);
            set => SetValue(DiffInfoProperty, value);
        }


        public static readonly DependencyProperty DiffSelectionBackgroundBrushProperty =
            DependencyProperty.Register("DiffSelectionBackgroundBrush", typeof(Brush), typeof(DiffTextBlock),
                new FrameworkPropertyMetadata(null, OnDataChanged)
                );


        public Brush DiffSelectionBackgroundBrush
        {
            get{return (Brush)GetValue(DiffSelectionBackgroundBrushProperty);}
            set{SetValue(DiffSelectionBackgroundBrushProperty,value);}
        }

        public static readonly DependencyProperty DiffSelectionForegroundBrushProperty =
            DependencyProperty.Register("DiffSelectionForegroundBrush", typeof(Brush), typeof(DiffTextBlock),
                new FrameworkPropertyMetadata(null, OnDataChanged)
                );


        public Brush DiffSelectionForegroundBrush
        {
            get => (Brush)GetValue(DiffSelectionForegroundBrushProperty);
            set => SetValue(DiffSelectionForegroundBrushProperty, value);
        }

        /// <summary>
        /// Runs for a change to any of the three properties, so a brush change alone also
        /// regenerates every Run.
        /// </summary>
        private static void OnDataChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var control = source as DiffTextBlock;
            if (control == null)
                return;

            // With no DiffInfo, the inlines already shown are left untouched rather than cleared.
            if (control.DiffInfo == null)
                return;

            // Clearing first keeps repeated rebuilds from appending the text again.
            control.Inlines.Clear();

            // For example, pieces "a" (None) and "b" (changed) give two runs, and only "b" gets
            // the brushes.
            foreach (var diffPiece in control.DiffInfo)
            {
                var run = new Run();
                run.Text = diffPiece.Word.Text;

                // Unchanged pieces keep the brushes inherited from the TextBlock.
                if (diffPiece.Type != DifferenceChangeType.None)
                {
                    // A null brush leaves that property of the run at its default, so either brush
                    // can be used alone.
                    if (control.DiffSelectionBackgroundBrush != null)
                        run.Background = control.DiffSelectionBackgroundBrush;
                    if (control.DiffSelectionForegroundBrush != null)
                        run.Foreground = control.DiffSelectionForegroundBrush;
                }
                control.Inlines.Add(run);
            }
        }
    }
}
