/*
 * Holds a regex pattern as a dependency property, so a validation rule, which is not a
 * DependencyObject, can receive it from XAML.
 */
namespace BelneVel.Controls.Validation
{
    using System.Windows;

    public class ValidationProperties : DependencyObject
    {
        public static readonly DependencyProperty RegexPatternProperty;

        static ValidationProperties()
        {
            // Registered without metadata, so the default value is null.
            RegexPatternProperty = DependencyProperty.Register("RegexPattern", typeof(string), typeof(ValidationProperties));
        }

        public string RegexPattern
        {
            get { return (string)GetValue(RegexPatternProperty); }
            set { SetValue(RegexPatternProperty, value); }
        }
    }
}
