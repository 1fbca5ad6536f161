using System.ComponentModel;
using System.Windows;

namespace BelneVel.Vrp.Controls
{
    /// <summary>
    /// Base of the VRP's windows in the flat ("metro") look: no system frame (the window is moved
    /// by <see cref="Window.DragMove"/> from its own content) and property change notification
    /// for the window's own bindable properties.
    /// </summary>
    public class MetroWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MetroWindow"/> class.
        /// </summary>
        public MetroWindow()
        {
            this.WindowStyle = WindowStyle.None;
            this.ResizeMode = ResizeMode.CanResizeWithGrip;
        }

        /// <summary>
        /// Raised when a property of the window changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> for <paramref name="propertyName"/>.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
