using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BelneVel.Controls.OkCancelDialogBase
{
    /// <summary>
    /// Dialog showing the header of its view model above its content and OK/Cancel buttons below it. OK runs the
    /// view model's OkCommand; the dialog closes when the view model requests it (accepted unless cancelled).
    /// </summary>
    public class OkCancelDialogBase : DialogBase.DialogBase
    {
        public OkCancelDialogBase(IOkCancelViewModel viewModel)
        {
            DataContext = viewModel;
            Title = viewModel.Header;
            viewModel.RequestClose += (s, e) => DialogResult = !e.Cancel;
            Template = CreateTemplate();
        }

        private static ControlTemplate CreateTemplate()
        {
            var buttons = new FrameworkElementFactory(typeof(StackPanel));
            buttons.SetValue(DockPanel.DockProperty, Dock.Bottom);
            buttons.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            buttons.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Right);
            var ok = new FrameworkElementFactory(typeof(System.Windows.Controls.Button));
            ok.SetValue(ContentControl.ContentProperty, "OK");
            ok.SetValue(System.Windows.Controls.Button.IsDefaultProperty, true);
            ok.SetValue(MarginProperty, new Thickness(4));
            ok.SetValue(MinWidthProperty, 75.0);
            ok.SetBinding(System.Windows.Controls.Button.CommandProperty, new Binding(nameof(IOkCancelViewModel.OkCommand)));
            var cancel = new FrameworkElementFactory(typeof(System.Windows.Controls.Button));
            cancel.SetValue(ContentControl.ContentProperty, "Cancel");
            cancel.SetValue(System.Windows.Controls.Button.IsCancelProperty, true);
            cancel.SetValue(MarginProperty, new Thickness(4));
            cancel.SetValue(MinWidthProperty, 75.0);
            buttons.AppendChild(ok);
            buttons.AppendChild(cancel);
            var header = new FrameworkElementFactory(typeof(System.Windows.Controls.TextBlock));
            header.SetValue(DockPanel.DockProperty, Dock.Top);
            header.SetValue(MarginProperty, new Thickness(4));
            header.SetBinding(System.Windows.Controls.TextBlock.TextProperty, new Binding(nameof(IOkCancelViewModel.Header)));
            var panel = new FrameworkElementFactory(typeof(DockPanel));
            panel.AppendChild(header);
            panel.AppendChild(buttons);
            panel.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, SystemColors.ControlBrush);
            border.AppendChild(panel);
            return new ControlTemplate(typeof(OkCancelDialogBase)) { VisualTree = border };
        }
    }
}
