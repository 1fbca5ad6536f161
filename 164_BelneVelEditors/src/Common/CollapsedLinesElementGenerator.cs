using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;

namespace BelneVel.Editors.Common
{
    /// <summary>
    ///     Erzeugt Auslassungen im Programmcode, die mehrere Zeilen zusammenfassen.
    ///     Die Auslassung wird in der ersten Zeile des ausgelassenen Bereichs angezeigt.
    /// </summary>
    public sealed class CollapsedLinesElementGenerator : VisualLineElementGenerator, ITextViewConnect
    {
        /// <summary>
        ///     Die Anzahl an Zeichen, die die in dieser Instanz sichtbare Auslassung im Code umfasst.
        /// </summary>
        private readonly int collapsingLength;

        /// <summary>
        ///     Der Anker am Anfang der ausgelassenen Sektion.
        /// </summary>
        private readonly TextAnchor collapsingOffset;

        /// <summary>
        ///     Die ausgeblendeten Zeilen.
        /// </summary>
        private CollapsedLineSection collapsedSection;

        /// <summary>
        ///     Die dynamische Referenz auf den Editor.
        /// </summary>
        private TextEditor textEditor;

        /// <summary>
        ///     Die dynamische Referenz auf den Renderer.
        /// </summary>
        private TextView textView;

        /// <summary>
        ///     Initialisiert eine neue Instanz der <see cref="CollapsedLinesElementGenerator" /> Klasse.
        /// </summary>
        /// <param name="offset">
        ///     Der Anker am Anfang der auszulassenden Sektion; also dort, wo die Auslassung angezeigt wird.
        /// </param>
        /// <param name="length">Die Anzahl an auszulassenden Zeichen.</param>
        public CollapsedLinesElementGenerator(TextAnchor offset, int length)
        {
            // If the anchor text is deleted, the generator removes itself so that no lines stay
            // hidden behind a vanished marker.
            collapsingOffset = offset;
            collapsingOffset.Deleted += (s, args) => Remove();
            collapsingLength = length;
        }

        /// <summary>
        ///     Erstellt die Auslassung.
        /// </summary>
        /// <param name="offset">Die Position, an der ein Element erstellt werden soll.</param>
        /// <returns>Nichts, wenn die Auslassung nicht an dieser Position beginnt. Ansonsten die Auslassung.</returns>
        public override VisualLineElement ConstructElement(int offset)
        {
            // Until AddToTextView has run there is no view to collapse lines in, so no element is
            // produced.
            if (textView == null)
            {
                return null;
            }

            if (offset != collapsingOffset.Offset)
            {
                return null;
            }

            // The hidden line section is refreshed on every construction, because edits may have
            // moved the end line of the range.
            ValidateCollapsedLineSections();
            return CreateInlineObjectElement();
        }

        /// <summary>
        ///     Gibt die Position der Auslassung zurück, wenn sie nicht vor dem Start liegt.
        /// </summary>
        /// <param name="startOffset">Der Start der zu prüfenden Sektion.</param>
        /// <returns>Die Position der Auslassung oder -1.</returns>
        public override int GetFirstInterestedOffset(int startOffset)
        {
            // This runs before the null check on textView and dereferences textEditor, so it must
            // not be called while the generator is detached.
            ValidateCollapsedLineSections();

            if (textView == null)
            {
                return -1;
            }

            // Returning -1 tells the view that nothing from this generator lies at or after
            // startOffset.
            return startOffset <= collapsingOffset.Offset ? collapsingOffset.Offset : -1;
        }

        /// <summary>
        ///     Trennt die Auslassung von dem verknüpften Generator und entfernt die Ausgelassenen Zeilen aus dem Editor.
        /// </summary>
        public void Remove()
        {
            RemoveCollapsedLineSection();
            // The generator unregisters itself, so after Remove it no longer takes part in
            // rendering.
            textView?.ElementGenerators.Remove(this);
        }

        /// <summary>
        ///     Verbindet den Renderer und den Editor mit diesem Hilfsobjekt.
        /// </summary>
        /// <param name="textView">Objekt in welches geschrieben werden soll.</param>
        void ITextViewConnect.AddToTextView(TextView textView)
        {
            this.textView = textView;
            // The editor is fetched from the view's services; it is needed later to map offsets to
            // document lines.
            textEditor = (TextEditor)this.textView.Services.GetService(typeof(TextEditor));
        }

        /// <summary>
        ///     Trennt den Renderer und den Editor von diesem Hilfsobjekt.
        /// </summary>
        /// <param name="textView">Objekt welches von diesem Objekt gelöst werden soll.</param>
        void ITextViewConnect.RemoveFromTextView(TextView textView)
        {
            this.textView = null;
            textEditor = null;
        }

        /// <summary>
        ///     Gibt die Ausgelassenen Zeilen an den Renderer weiter.
        /// </summary>
        internal void ValidateCollapsedLineSections()
        {
            // Start and end lines come from the current anchor offset, so the range follows edits
            // made above it.
            DocumentLine startLine = textEditor.Document.GetLineByOffset(collapsingOffset.Offset);
            DocumentLine endLine = textEditor.Document.GetLineByOffset(collapsingOffset.Offset + collapsingLength);

            // A range within a single line hides no whole lines, so any earlier collapse is undone
            // and the marker stays inline only.
            if (startLine == endLine)
            {
                RemoveCollapsedLineSection();
                return;
            }

            // The first line stays visible because it holds the marker; hiding begins on the line
            // after it.
            DocumentLine firstLineInCollapsedSection = startLine.NextLine;
            // An unchanged range keeps the existing section, which avoids collapsing the same
            // lines again on every render.
            if (collapsedSection != null && collapsedSection.Start == firstLineInCollapsedSection &&
                collapsedSection.End == endLine)
            {
                return;
            }
            if (collapsedSection != null)
            {
                collapsedSection.Uncollapse();
            }
            // The old section must be uncollapsed first, or its lines would stay hidden alongside
            // the new section.
            collapsedSection = textView.CollapseLines(firstLineInCollapsedSection, endLine);
        }

        /// <summary>
        ///     Initialisiert eine neue Instanz der <see cref="InlineObjectElement" /> Klasse.
        /// </summary>
        /// <returns>Die initialiiserte <see cref="InlineObjectElement" />-Instanz.</returns>
        private InlineObjectElement CreateInlineObjectElement()
        {
            // Brushes.DarkGray is frozen and shared, so it is cloned before the opacity is
            // changed, then frozen again.
            SolidColorBrush brush = Brushes.DarkGray.Clone();
            brush.Opacity = 0.6;
            brush.Freeze();

            TextBlock textBlock = new TextBlock {Text = "...", Foreground = brush};
            // The handler is attached to PreviewMouseLeftButtonDown even though its name says
            // "up".
            textBlock.PreviewMouseLeftButtonDown += OnMouseLeftButtonUp;

            Border border = new Border {BorderBrush = brush, CornerRadius = new CornerRadius(2), BorderThickness = new Thickness(1.2), Child = textBlock, ToolTip = "Double click to expand"};

            // The element spans collapsingLength characters, so the whole hidden text is replaced
            // by the "..." marker.
            return new InlineObjectElement(collapsingLength, border);
        }

        /// <summary>
        ///     Löst die Auslassung auf.
        /// </summary>
        /// <param name="sender">Das angeklickte Element.</param>
        /// <param name="eventArgs">Prüft, ob die Maustaste zwei mal betätigt wurde.</param>
        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs eventArgs)
        {
            // Only a double click expands the section; single clicks are ignored.
            if (eventArgs.ClickCount != 2)
            {
                return;
            }

            TextBlock textBlock = sender as TextBlock;
            if (textBlock == null)
            {
                return;
            }

            textBlock.MouseLeftButtonUp -= OnMouseLeftButtonUp;
            Remove();
        }

        /// <summary>
        ///     Löst die auslassung auf, wenn sie nicht schon aufgelöst ist.
        /// </summary>
        private void RemoveCollapsedLineSection()
        {
            // A section whose Start is null has already been dissolved, and it is not uncollapsed
            // a second time.
            if (collapsedSection != null && collapsedSection.Start != null)
            {
                collapsedSection.Uncollapse();
            }
        }
    }
}
