namespace BelneVel.Controls.Converters {
    
    
    /// <summary>
    /// Convertiert einen Wert DayOfWeek in ein Zeichenfolgenobjekt.
    /// </summary>
    public class DayOfWeekToStringConverter : System.Windows.Data.IValueConverter {
        
        /// <summary>
        /// Konvertiert einen Wert DayOfWeek in ein Zeichenfolgenobjekt.
        /// </summary>
        /// <param name="value">Der zu konvertierende Wert.</param>
        /// <param name="targetType">Der Typ des Bindungszielwerts.</param>
        /// <param name="parameter">Der zu verwendende Konvertierungsparameter.</param>
        /// <param name="culture">Die zu verwendende Kultur im Konverter.</param>
        /// <returns>
        /// Der konvertierte Wert.
        /// </returns>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // Null passes through unchanged in both directions.
            if ((value == null)) {
                return null;
            }
            if ((value is System.DayOfWeek) == false) {
                throw new System.ArgumentException("value");
            }
            System.DayOfWeek dayOfWeekValue = ((System.DayOfWeek)(value));
            // Names come from the current UI culture; the culture argument is ignored.
            return System.Globalization.CultureInfo.CurrentUICulture.DateTimeFormat.GetDayName(dayOfWeekValue);
        }

        /// <summary>
        /// Konvertiert einen Wert string in einen <see cref="System.DayOfWeek"/>.
        /// </summary>
        /// <param name="value">Der zu konvertierende Wert.</param>
        /// <param name="targetType">Der Typ des Ziels.</param>
        /// <param name="parameter">Der zu verwendende Konvertierungsparameter.</param>
        /// <param name="culture">Die im Konverter zu verwendende Kultur.</param>
        /// <returns>
        /// Der konvertierte Wert.
        /// </returns>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            if ((value == null)) {
                return null;
            }
            if ((value is string) == false) {
                throw new System.ArgumentException("value");
            }
            string dayName = ((string)(value));
            // For each weekday in enum order, this walks forward from today to a date with that
            // weekday and compares its full day name. Each step advances at most six days.
            System.Collections.Generic.IEnumerable<System.DayOfWeek> daysOfWeek = System.Linq.Enumerable.Cast<System.DayOfWeek>(((System.Array)(System.Enum.GetValues(typeof(System.DayOfWeek)))));
            System.DateTime start = System.DateTime.Now;

            foreach (System.DayOfWeek d in daysOfWeek) {
                for (; (start.DayOfWeek != d); start = start.AddDays(1)) {
                }
                // The comparison is exact and case-sensitive against the current UI culture, so
                // "Montag" matches only under a German UI culture.
                if ((start.ToString("dddd", System.Globalization.CultureInfo.CurrentUICulture) == dayName)) {
                    return System.Globalization.CultureInfo.CurrentUICulture.Calendar.GetDayOfWeek(start);
                }
            }
            // A name that matches no day throws.
            throw new System.Exception();
        }
    }
}
