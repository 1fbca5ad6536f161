using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace BelneVel.Vrp.Repository
{
    /// <summary>
    /// This class forms the base for concrete session control classes.
    /// 
    /// </summary>
    /// 
    public class SessionControlBase : Grid
    {
        #region Protected properties

        /// <summary>
        /// Value is taken from the session control size.
        /// This respects both the standard sizes of 800 (level 1 UI) and 900
        /// (level 2 UI).
        /// Note that it may differ from the size of the control shown on screen (see below).
        /// </summary>
        /// 
        protected int DesktopSize { get; private set; } = 800;

        /// <summary>
        /// This is equal to DesktopSize, unless the available space is smaller
        /// than the standard size of 800, in which case it is the available size.
        /// </summary>
        /// 
        protected int ControlSize { get; private set; } = 800;

        #endregion


        #region Constructor

        /// <summary>
        /// Registered here so the virtual OnSizeChanged runs for every derived control without any
        /// extra subscription.
        /// </summary>
        public SessionControlBase()
        {
            this.AddHandler(SizeChangedEvent,
                new SizeChangedEventHandler(OnSizeChanged));
        }

        #endregion


        #region Protected methods

        /// <summary>
        /// This static method apparently isn't using the WPF size units, but rather
        /// returns the physical device pixel size per one UIElement standard measurement unit (Diu).
        /// This is the value that can be fed into the RDP ClientControl property "DesktopScaleFactor".
        /// When the WPF system scaling factor is 100%, the value is 1.0. Otherwise it's larger.
        /// </summary>
        /// <returns></returns>
        /// 
        protected static double GetPixelsPerDiu()
        {
            // Returns 1 when there is no application, main window or presentation source yet, for
            // example before the main window is shown.
            var window = Application.Current?.MainWindow;
            var source = window != null
                ? PresentationSource.FromVisual(window)
                : null;
            var compositionTarget = source?.CompositionTarget;
            // M11 is the horizontal device scale; at 150% system scaling it is 1.5.
            return compositionTarget?.TransformToDevice.M11 ?? 1;
        }

        /// <summary>
        /// This can be overridden by derived session UI controls.
        /// Squares are assumed, so the smaller of width and height is used.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        protected virtual void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // In most cases, the control will be smAller than the physical screen.
            // E.g. when the screen is 1080p and the control is placed in one of its
            // corners, the control will be 900x900. Having been measured and arranged,
            // its ActualSize will have regsitered the smaller value.
            ControlSize = (int)(e.NewSize.Width < e.NewSize.Height ?
                e.NewSize.Width :
                e.NewSize.Height);
            // Only two desktop levels exist. A 1000x950 size gives 950, so DesktopSize is 900 and
            // ControlSize 900. An 850x1000 size gives 850, so DesktopSize is 800 and ControlSize
            // 800. A 600x700 size gives DesktopSize 800 and ControlSize 600.
            DesktopSize = ControlSize >= 900 ?
                900 :
                800;
            // Caps the control at the desktop level, so only sizes below 800 shrink it further.
            ControlSize = ControlSize < DesktopSize ? ControlSize : DesktopSize;
        }

        #endregion
    }
}
