/*
 * Holds a double in a dependency property, defaulting to 0, so validator limits can be bound and
 * can change after the validator is created.
 */
using System.Windows;

namespace UX.LanviTix.ProcessLayer.Shared.ValidationRule
{
    public class ValidatorDependencyWrapper : DependencyObject, IValidatorDependencyWrapper
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double),
            typeof(ValidatorDependencyWrapper), new FrameworkPropertyMetadata(0D));

        #region properties

        public double Value
        {
            get => (double)this.GetValue(ValueProperty);
            set => this.SetValue(ValueProperty, value);
        }

        #endregion
    }
}
