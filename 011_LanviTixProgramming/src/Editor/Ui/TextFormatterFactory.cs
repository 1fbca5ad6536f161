/*
 * Builds WPF FormattedText objects for measuring or drawing text. The element overload fills a
 * missing typeface, size or brush from the element's TextBlock font properties, whether set on the
 * element or inherited. The static constructor looks up TextOptions.TextFormattingModeProperty by
 * reflection once. When it is found, the element's formatting mode goes to a FormattedText
 * constructor chosen through Activator; otherwise the six-argument constructor is used. Text is
 * always laid out left to right in the current UI culture.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LanviTix.Programming.Editor.Ui
{
    internal static class TextFormatterFactory
    {
        /// <summary>
        /// Stays null when the TextOptions type is not found in the framework assembly, which sends
        /// the element overload to the fallback constructor.
        /// </summary>
        private static readonly DependencyProperty TextFormattingModeProperty;

        static TextFormatterFactory()
        {
            var textOptions = typeof(FrameworkElement).Assembly.GetType("System.Windows.Media.TextOptions", false);
            if (textOptions != null)
                TextFormattingModeProperty = textOptions.GetField(nameof(TextFormattingModeProperty)).GetValue(null) as DependencyProperty;
        }

        public static FormattedText CreateFormattedText(FrameworkElement element, string text, Typeface typeface, double? emSize, Brush foreground)
        {
            if (element == null)
                throw new ArgumentNullException(nameof(element));
            if (text == null)
                throw new ArgumentNullException(nameof(text));

            var tf = typeface ?? element.CreateTypeface();
            var fontSize = emSize ?? TextBlock.GetFontSize(element);
            var brush = foreground ?? TextBlock.GetForeground(element);

            if (TextFormattingModeProperty != null)
            {
                var textFormattingMode = element.GetValue(TextFormattingModeProperty);
                // Activator picks the constructor from the runtime argument types; the null takes
                // the number-substitution slot before the formatting mode.
                return (FormattedText)Activator.CreateInstance(typeof(FormattedText), text, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, tf, fontSize, brush, null, textFormattingMode);
            }

            return new FormattedText(text, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, tf, fontSize, brush);
        }

        public static FormattedText CreateFormattedText(string text, Typeface typeface, double emSize, Brush foreground)
        {
            return new FormattedText(text, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, typeface, emSize, foreground);
        }
        public static Typeface CreateTypeface(this FrameworkElement fe)
        {
            return new Typeface(
                (FontFamily)fe.GetValue(TextBlock.FontFamilyProperty),
                (FontStyle)fe.GetValue(TextBlock.FontStyleProperty),
                (FontWeight)fe.GetValue(TextBlock.FontWeightProperty),
                (FontStretch)fe.GetValue(TextBlock.FontStretchProperty));
        }
    }
}
