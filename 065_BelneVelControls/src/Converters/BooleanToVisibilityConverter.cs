namespace BelneVel.Controls.Converters {
    
    
    /// <summary>
    /// Konvertiert eine boolesche Variable in sichtbar oder einen alternativen Zustand. Der sichtbare
    /// Zustand wird ausgegeben wenn true erkannt wird, der alternative Zustand (standardmäßig unsichtbar) wenn false anliegt.
    /// </summary>
    /// <example>
    /// <code language="HTML">
    /// &lt;StackPanel&gt;
    /// &lt;Resources&gt;
    ///     &lt;util:BooleanToVisibilityConverter x:Key="BooleanConverter" /&gt;
    /// &lt;/Resources&gt;
    /// 
    /// &lt;!--Example--&gt;
    /// &lt;CheckBox Name="Settings_AnimationCheckBox" IsChecked="True" Content="Animation an" Margin="5" /&gt;
    /// &lt;Grid Visibility="{Binding ElementName=Settings_AnimationCheckBox, 
    ///         Path=IsChecked,
    ///         Converter={StaticResource BooleanConverter}}"&gt;
    ///     &lt;TextBlock Text="Animation läuft!" /&gt;
    /// &lt;/Grid&gt;
    /// &lt;/StackPanel&gt;
    /// </code>
    /// </example>
    public class BooleanToVisibilityConverter : System.Windows.Data.IValueConverter, System.Windows.Data.IMultiValueConverter {
        
        /// <overloads>
        /// Konvertiert einen bool-Wert in <see cref="System.Windows.Visibility"/>.
        /// </overloads>
        /// <summary>
        /// Konvertiert n boolsche Eingabewerte basierend auf den angegebenen Parametern in <see cref="System.Windows.Visibility"/>.
        /// </summary>
        /// <param name="values">Die zu verknüpfenden boolschen Quellwerte.</param>
        /// <param name="targetType"> Muss vom Typ <see cref="T:System.Windows.Visibility"/> sein.</param>
        /// <param name="parameter">
        /// Die als Zeichenfolge formatierte Formel: "AND" oder "OR" (Groß- und Kleinschreibung egal),
        /// optional mit vorangestelltem "N" zur Negation des Ergebnisses (z. B. "NAND" oder "NOR"),
        /// optional gefolgt von einem Leerzeichen und dem alternativen Visibility-Wert.
        /// Ohne Angabe wird "AND" und als alternative Visibility <see cref="F:System.Windows.Visibility.Hidden"/> verwendet.
        /// </param>
        /// <param name="culture">Wird nicht verwendet.</param>
        /// <returns>
        /// Gibt <see cref="F:System.Windows.Visibility.Visible"/> zurück, wenn die Formel true ergibt oder der Designmodus aktiv ist.
        /// Andernfalls, oder wenn ein Wert nicht gesetzt ist, wird der alternative Wert zurückgegeben.
        /// </returns>
        [BelneVel.CoreUtil.Attributes.ExcludeFromAutomaticTestAttribute()]
        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // In the designer every element bound through this converter is Visible, whatever the
            // inputs.
            if (BelneVel.CoreUtil.Windows.WpfHelper.InDesignMode) {
                return System.Windows.Visibility.Visible;
            }
            // A missing parameter behaves like "AND" with Hidden as the alternative.
            if ((parameter == null)) {
                parameter = "AND";
            }
            System.Windows.Visibility newValue = System.Windows.Visibility.Hidden;
            // The parameter must be a string. The first space-separated token is the formula and
            // the second is the alternative Visibility, matched case-insensitively. An unknown
            // name makes Enum.Parse throw.
            string[] splitParameter = ((string)(parameter)).Split(new char[] {
                        ' '});
            string booleanParameter = splitParameter[0];
            if ((splitParameter.Length > 1)) {
                newValue = ((System.Windows.Visibility)(System.Enum.Parse(typeof(System.Windows.Visibility), splitParameter[1], true)));
            }
            // A leading N negates the result: "NAND" evaluates "AND" and "NOR" evaluates "OR", and
            // each result is then inverted.
            bool determinedNot = booleanParameter.ToUpperInvariant().StartsWith("N");
            // Anything other than "OR" after the N is stripped counts as AND.
            bool isAnd = ((determinedNot ? booleanParameter.Substring(1) : booleanParameter).ToUpperInvariant() != "OR");
            // The seed is the identity of the operation: true for AND, false for OR. With no
            // values, AND gives Visible and OR gives the alternative, before any negation.
            bool boolValue = isAnd;
            for (int valuesIndex = 0; (valuesIndex < values.Length); valuesIndex = (valuesIndex + 1)) {

                // could be set after RelativeSource data binding
                if ((values[valuesIndex] == System.Windows.DependencyProperty.UnsetValue)) {
                    // An unset input returns the alternative at once, even under N, so negation
                    // cannot turn it into Visible.
                    return newValue;
                }

                // combine the values
                if (isAnd) {
                    // Each value must be a boxed bool; null or any other type throws.
                    boolValue &= (bool)values[valuesIndex];
                }
                else {
                    // Example: "OR Collapsed" with false, false gives Collapsed.
                    boolValue |= (bool)values[valuesIndex];
                }
            }

            // evaluate not parameter
            if (determinedNot) {
                // Example: "NAND" with true, true gives false, so Hidden is returned.
                boolValue = !boolValue;
            }
            return (boolValue ? System.Windows.Visibility.Visible : newValue);
        }
        
        /// <summary>
        /// Wird nicht unterstützt.
        /// </summary>
        /// <param name="value">Wird nicht unterstützt.</param>
        /// <param name="targetTypes">Wird nicht unterstützt.</param>
        /// <param name="parameter">Wird nicht unterstützt.</param>
        /// <param name="culture">Wird nicht unterstützt.</param>
        /// <returns>Wird nicht unterstützt.</returns>
        [BelneVel.CoreUtil.Attributes.ThrowsAttribute(typeof(System.NotSupportedException))]
        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
            throw new System.NotSupportedException();
        }
        
        /// <overloads>
        /// Konvertiert einen boolschen Wert in <see cref="T:System.Windows.Visibility"/> Wert.
        /// </overloads>
        /// <summary>
        /// Konvertiert einen boolschen Wert in einen <see cref="T:System.Windows.Visibility"/> Wert.
        /// </summary>
        /// <param name="value">
        /// Die von der Bindungsquelle bereitgestellten Daten. 
        /// Der boolsche Wert
        /// </param>
        /// <param name="targetType">Der zurückgegebene Typ. Muss <see cref="T:System.Windows.Visibility"/> sein.</param>
        /// <param name="parameter">
        /// Optional durch Leerzeichen getrennt: "NOT" zur Negation des Wertes und/oder der alternative Visibility-Wert.
        /// Ohne alternativen Wert wird <see cref="F:System.Windows.Visibility.Hidden"/> verwendet.
        /// </param>
        /// <param name="culture">Die Kultur der Konvertierung. Derzeit wird nicht verwendet.</param>
        /// <returns>Eine Instanz von der <see cref="T:System.Windows.Visibility"/> Enumeration.</returns>
        [BelneVel.CoreUtil.Attributes.ExcludeFromAutomaticTestAttribute()]
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            System.Windows.Visibility newValue = System.Windows.Visibility.Hidden;
            bool not = false;
            // Tokens may come in any order, as in "NOT Collapsed" or "Collapsed NOT". A non-string
            // parameter is treated as having no tokens.
            string[] splitParameter = ((parameter is string) ? ((string)(parameter)).Split(new char[] {
                        ' '}) : new string[0]);
            for (int i = 0; (i < splitParameter.Length); i = (i + 1)) {
                if (splitParameter[i].Equals("NOT", System.StringComparison.InvariantCultureIgnoreCase)) {
                    not = true;
                }
                else {
                    // Any token other than NOT must be a Visibility name. The last such token
                    // wins, and an unknown name throws.
                    newValue = ((System.Windows.Visibility)(System.Enum.Parse(typeof(System.Windows.Visibility), splitParameter[i], true)));
                }
            }

            // convert
            bool boolValue = ((bool)(value));

            // evaluate not parameter
            if (not) {
                boolValue = !boolValue;
            }
            return (boolValue ? System.Windows.Visibility.Visible : newValue);
        }
        
        /// <summary>
        /// Wird nicht unterstützt.
        /// </summary>
        /// <param name="value">Wird nicht unterstützt.</param>
        /// <param name="targetType">Wird nicht unterstützt.</param>
        /// <param name="parameter">Wird nicht unterstützt.</param>
        /// <param name="culture">Wird nicht unterstützt.</param>
        /// <returns>Wird nicht unterstützt.</returns>
        [BelneVel.CoreUtil.Attributes.ThrowsAttribute(typeof(System.NotSupportedException))]
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new System.NotSupportedException();
        }
    }
}
