namespace BelneVel.Controls.Converters {
    
    
    /// <summary>
    /// <c>Color</c> zu farblicher Namenskonverter.
    /// </summary>
    /// <example>
    /// <code language="HTML">
    /// &lt;Windows.Resources&gt;
    ///     &lt;ukc:ColorToColorNameConverter x:Key=&quot;colorToColorNameConverter&quot;/&gt;
    /// &lt;/Windows.Resources&gt;
    /// &lt;!-- in the view with corresponding color field in the viewmodel--&gt;
    /// &lt;Label Content=&quot;{Binding Model.Color, Converter={StaticResource colorToColorNameConverter}}&quot;/&gt;
    /// </code>
    /// </example>
    public class ColorToColorNameConverter : System.Windows.Data.IValueConverter {
        
        /// <summary>
        /// Konvertiert eine Farbe in einen bestmöglichen bekannten Namen.
        /// </summary>
        /// <param name="value">Die Quelldaten, welche konvertiert werden sollen.</param>
        /// <param name="targetType">Der Typ der Daten (will be Zeichenfolge).</param>
        /// <param name="parameter">Der zu verwendende Konvertierungsparameter.</param>
        /// <param name="culture">Die Kultur.</param>
        /// <returns>
        /// Der Name der nächstgelegenen bekannten Farbe bzw. 
        /// "Unknown Value", wenn <paramref name="value"/> keine Farbe ist.
        /// </returns>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // Any other value, including null, yields the fixed text below instead of throwing.
            if ((value is System.Windows.Media.Color)) {
                return GetNearestKnownColorName(((System.Windows.Media.Color)(value)));
            }
            return "Unknown Value";
        }

        /// <summary>
        /// Wird nicht unterstützt.
        /// </summary>
        /// <param name="value">Wird nicht unterstützt.</param>
        /// <param name="targetType">Wird nicht unterstützt.</param>
        /// <param name="parameter">Wird nicht unterstützt.</param>
        /// <param name="culture">Wird nicht unterstützt.</param>
        /// <returns>Wird nicht unterstützt.</returns>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new System.NotSupportedException();
        }
        
        /// <summary>
        /// Ermittelt den Bestmöglichen Namen der von <paramref name="currentColor"/> zurückgelieferten Aufzählung.
        /// </summary>
        /// <param name="currentColor">Farbe abzugleichen.</param>
        /// <returns>Bester abzugleichende Namen - Andernfalls der "Unknown".</returns>
        private string GetNearestKnownColorName(System.Windows.Media.Color currentColor) {
            // The colour is converted via its text form into a System.Drawing colour so it can be
            // compared with KnownColor values.
            System.Drawing.Color systemDrawingColor = System.Drawing.ColorTranslator.FromHtml(currentColor.ToString());
            int matchAccuracy = int.MaxValue;
            System.Array colorEnumerator = System.Enum.GetValues(typeof(System.Drawing.KnownColor));
            System.Drawing.Color nearestColor = System.Drawing.Color.Transparent;
            foreach (System.Drawing.KnownColor knownColor in colorEnumerator) {
                // Known colours whose enum value is below 27 are never considered.
                if ((int)(knownColor) < 27) {
                    continue;
                }
                // excepting color aliases
                if ((knownColor == System.Drawing.KnownColor.GradientActiveCaption) || (knownColor == System.Drawing.KnownColor.GradientInactiveCaption)) {
                    continue;
                }
                System.Drawing.Color checkColor = System.Drawing.Color.FromKnownColor(knownColor);
                // match color
                if ((systemDrawingColor.ToArgb() == checkColor.ToArgb()) && (!checkColor.IsSystemColor)) {
                    return checkColor.Name;
                }
                // The distance is the sum of the absolute channel differences. Example: A255 R250
                // G0 B0 against Red (255,255,0,0) gives 5.
                int accuracy = ((System.Math.Abs((systemDrawingColor.R - checkColor.R)) + System.Math.Abs((systemDrawingColor.G - checkColor.G))) 
                            + (System.Math.Abs((systemDrawingColor.B - checkColor.B)) + System.Math.Abs((systemDrawingColor.A - checkColor.A))));
                // The strict less-than keeps the earliest candidate when distances tie.
                if ((accuracy < matchAccuracy)) {
                    matchAccuracy = accuracy;
                    nearestColor = checkColor;
                }
            }
            // return the nearest known color if one was compared
            if ((matchAccuracy != int.MaxValue)) {
                return nearestColor.Name;
            }
            return "Unknown Color";
        }
    }
}
