// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;

namespace ICSharpCode.AvalonEdit.Rendering
{
    public sealed partial class VisualLine
    {
        private ReadOnlyCollection<TextLine> textLines;

        /// <summary>The formatted lines of the visual line (one: lines are not wrapped here).</summary>
        public ReadOnlyCollection<TextLine> TextLines => this.textLines ?? (this.textLines = this.FormatTextLines());

        /// <summary>The y position of the text line within the document, at the part the mode names.</summary>
        public double GetTextLineVisualYPosition(TextLine textLine, VisualYPosition yPositionMode)
        {
            double top = this.VisualTop;
            double height = textLine?.Height ?? this.Height;
            switch (yPositionMode)
            {
                case VisualYPosition.LineBottom:
                case VisualYPosition.TextBottom:
                    return top + height;
                case VisualYPosition.LineMiddle:
                case VisualYPosition.TextMiddle:
                    return top + (height / 2);
                case VisualYPosition.Baseline:
                    return top + (textLine?.Baseline ?? height);
                default:
                    return top;
            }
        }

        private ReadOnlyCollection<TextLine> FormatTextLines()
        {
            string text = this.Document == null ? string.Empty : this.Document.GetText(this.FirstDocumentLine.Offset, this.FirstDocumentLine.Length);
            var runProperties = new LineRunProperties(
                new Typeface((FontFamily)this.textView.GetValue(TextBlock.FontFamilyProperty), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal),
                (double)this.textView.GetValue(TextBlock.FontSizeProperty));
            using (var formatter = TextFormatter.Create())
            {
                var line = formatter.FormatLine(new LineTextSource(text, runProperties), 0, double.MaxValue, new LineParagraphProperties(runProperties), null);
                return new ReadOnlyCollection<TextLine>(new List<TextLine> { line });
            }
        }

        private sealed class LineTextSource : TextSource
        {
            private readonly string text;
            private readonly TextRunProperties properties;

            public LineTextSource(string text, TextRunProperties properties)
            {
                this.text = text;
                this.properties = properties;
            }

            public override TextRun GetTextRun(int textSourceCharacterIndex)
            {
                return textSourceCharacterIndex < this.text.Length
                    ? new TextCharacters(this.text, textSourceCharacterIndex, this.text.Length - textSourceCharacterIndex, this.properties)
                    : (TextRun)new TextEndOfParagraph(1);
            }

            public override TextSpan<CultureSpecificCharacterBufferRange> GetPrecedingText(int textSourceCharacterIndexLimit)
            {
                return new TextSpan<CultureSpecificCharacterBufferRange>(0, new CultureSpecificCharacterBufferRange(CultureInfo.CurrentUICulture, new CharacterBufferRange(string.Empty, 0, 0)));
            }

            public override int GetTextEffectCharacterIndexFromTextSourceCharacterIndex(int textSourceCharacterIndex) => textSourceCharacterIndex;
        }

        private sealed class LineRunProperties : TextRunProperties
        {
            private readonly Typeface typeface;
            private readonly double emSize;

            public LineRunProperties(Typeface typeface, double emSize)
            {
                this.typeface = typeface;
                this.emSize = emSize;
            }

            public override Typeface Typeface => this.typeface;

            public override double FontRenderingEmSize => this.emSize;

            public override double FontHintingEmSize => this.emSize;

            public override TextDecorationCollection TextDecorations => null;

            public override Brush ForegroundBrush => Brushes.Black;

            public override Brush BackgroundBrush => null;

            public override CultureInfo CultureInfo => CultureInfo.CurrentUICulture;

            public override TextEffectCollection TextEffects => null;
        }

        private sealed class LineParagraphProperties : TextParagraphProperties
        {
            private readonly TextRunProperties runProperties;

            public LineParagraphProperties(TextRunProperties runProperties)
            {
                this.runProperties = runProperties;
            }

            public override FlowDirection FlowDirection => FlowDirection.LeftToRight;

            public override TextAlignment TextAlignment => TextAlignment.Left;

            public override double LineHeight => 0;

            public override bool FirstLineInParagraph => true;

            public override TextRunProperties DefaultTextRunProperties => this.runProperties;

            public override TextWrapping TextWrapping => TextWrapping.NoWrap;

            public override TextMarkerProperties TextMarkerProperties => null;

            public override double Indent => 0;
        }
    }
}
