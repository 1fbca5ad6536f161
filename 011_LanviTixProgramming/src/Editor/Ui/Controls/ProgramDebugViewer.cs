/*
 * Exposes a ProgramViewer through a dependency property on a templated control, so the default
 * style, looked up by this type, can bind to it and display it.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanviTix.Programming.Editor.Ui.Controls
{
    public class ProgramDebugViewer : Control
    {
        /// <summary>
        /// Defaults to null and has no change callback, so assigning a viewer only updates bindings
        /// and does nothing else in this class.
        /// </summary>
        public static readonly DependencyProperty ProgramViewerProperty = DependencyProperty.Register(
            "ProgramViewer", typeof(ProgramViewer), typeof(ProgramDebugViewer), new PropertyMetadata(null));

        static ProgramDebugViewer()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ProgramDebugViewer),
                new FrameworkPropertyMetadata(typeof(ProgramDebugViewer)));
        }

        public ProgramViewer ProgramViewer
        {
            get => (ProgramViewer) GetValue(ProgramViewerProperty);
            set => SetValue(ProgramViewerProperty, value);
        }
    }
}
