using System.Collections.Generic;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;

namespace BelneVel.Editors.Common
{
    /// <summary>
    ///     Hinterlegt das aktiv bearbeitete Segment und alle mitbearbeiteten Segmente farbig.
    /// </summary>
    public class MultiSegmentEditingRenderer : IBackgroundRenderer
    {
        /// <summary>
        /// The pens and brush are frozen statics shared by every renderer instance.
        /// </summary>
        private static readonly Pen ActiveBorderPen = CreateBorderPen();
        private static readonly Brush BackgroundBrush = CreateBackgroundBrush();
        private static readonly Pen EditingBorderPen = CreateEditingBorderPen();
        private readonly TextAnchor end;
        private readonly TextAnchor start;

        /// <summary>
        ///     Initialisiert eine neue Instanz der <see cref="MultiSegmentEditingRenderer" /> Klasse.
        /// </summary>
        /// <param name="start">Der Anker, an dem die aktiv zu bearbeitende Sektion beginnt.</param>
        /// <param name="end">Der Anker, an dem die aktiv zu bearbeitende Sektion endet.</param>
        /// <param name="segments">Alle passiv zu bearbeitenden Segmente.</param>
        public MultiSegmentEditingRenderer(TextAnchor start, TextAnchor end, IList<AnchorSegment> segments)
        {
            this.start = start;
            this.end = end;
            Segments = new List<ISegment>();
            // The list is copied, so segments added to the passed list afterwards are not drawn.
            foreach (AnchorSegment segment in segments)
            {
                Segments.Add(segment);
            }
        }

        /// <summary>
        ///     Alle passiv zu bearbeitenden Segmente.
        /// </summary>
        private IList<ISegment> Segments { get; }

        /// <summary>
        ///     Gibt die <see cref="KnownLayer" /> Ebene an, innerhalb derer der Text gezeichnet werden soll.
        /// </summary>
        public KnownLayer Layer => KnownLayer.Background;

        /// <summary>
        ///     Hinterlegt alle zu bearbeitenden Textstellen farbig.
        /// </summary>
        /// <param name="textView">Der Renderer, um Text in das Anzeigefenster zu schreiben.</param>
        /// <param name="drawingContext">Zum Zeichnen in den Renderer auf eine Visuals-Ebene.</param>
        public void Draw(TextView textView, DrawingContext drawingContext)
        {
            // The actively edited range gets a red dotted border; bound segments below get a black
            // dotted border over the same background.
            foreach (var rect in BackgroundGeometryBuilder.GetRectsForSegment(textView,
                new TextSegment {StartOffset = start.Offset, EndOffset = end.Offset}))
            {
                drawingContext.DrawRoundedRectangle(BackgroundBrush, EditingBorderPen, rect, 2, 2);
            }
            foreach (ISegment segment in Segments)
            {
                foreach (var rect in BackgroundGeometryBuilder.GetRectsForSegment(textView, segment))
                {
                    drawingContext.DrawRoundedRectangle(BackgroundBrush, ActiveBorderPen, rect, 2, 2);
                }
            }
        }

        /// <summary>
        ///     Erstellt den Stift für die aktiv zu bearbeitenden Elemente.
        /// </summary>
        /// <returns>Den Stift für die aktiv zu bearbeitenden Textstellen.</returns>
        private static Pen CreateEditingBorderPen()
        {
            // Freezing lets the shared static pen be used without copies during each render.
            Pen pen = new Pen(Brushes.Red, 1) {DashStyle = DashStyles.Dot};
            pen.Freeze();
            return pen;
        }

        /// <summary>
        ///     Erstellt den Renderpinsel hinter dem Anzeigetext.
        /// </summary>
        /// <returns>Den Renderpinsel für die mitbearbeitenden Elemente.</returns>
        private static Brush CreateBackgroundBrush()
        {
            SolidColorBrush brush = new SolidColorBrush(Colors.LightBlue) {Opacity = 0.4};
            brush.Freeze();
            return brush;
        }

        /// <summary>
        ///     Erstellt den Rahmen um die nicht aktiv zu bearbeitenden Elemente.
        /// </summary>
        /// <returns>Den Rahmenstift für die mitbearbeitenden Elemente.</returns>
        private static Pen CreateBorderPen()
        {
            Pen borderGeometry = new Pen(Brushes.Black, 1) {DashStyle = DashStyles.Dot};
            borderGeometry.Freeze();
            return borderGeometry;
        }
    }
}
