using System.Windows;
using System.Windows.Controls;

namespace Syritia.Components
{
    /// <summary>
    /// Button that shows the progress of a running operation as its content (e.g. the registration state
    /// of a package) and a progress value below it.
    /// </summary>
    public class ProgressButton : Button
    {
        /// <summary>
        /// Progress of the operation from 0 to 100.
        /// </summary>
        public static readonly DependencyProperty ProgressProperty =
            DependencyProperty.Register(nameof(Progress), typeof(double), typeof(ProgressButton), new PropertyMetadata(0d));

        /// <summary>
        /// Progress of the operation from 0 to 100.
        /// </summary>
        public double Progress
        {
            get { return (double)GetValue(ProgressProperty); }
            set { SetValue(ProgressProperty, value); }
        }
    }
}
