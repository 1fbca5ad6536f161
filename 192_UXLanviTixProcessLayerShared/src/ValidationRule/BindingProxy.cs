/*
 * Carries an arbitrary object in the Data dependency property; as a Freezable it can sit in
 * resources and still take part in bindings.
 */
using System.Windows;

namespace UX.LanviTix.ProcessLayer.Shared.ValidationRule
{
    public class BindingProxy : Freezable
    {
        #region Overrides

        /// <summary>
        /// Freezable cloning calls this to create an empty instance of the same type.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        #endregion

        #region Data

        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new PropertyMetadata(null));

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        #endregion
    }
}
