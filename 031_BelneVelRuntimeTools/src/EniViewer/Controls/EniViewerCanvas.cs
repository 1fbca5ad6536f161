/*
 * A WPF canvas that shows the UI elements produced by its Content value, with a context menu to
 * copy the drawing to the clipboard or save it as a PNG file. Setting Content clears the canvas
 * and refills it. Both menu actions render the canvas through GetBitmap, which briefly removes the
 * layout transform and swaps the background. Menu captions and the dialog title come from the
 * lazily created resource accessor.
 */
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows;
using BelneVel.RuntimeTools.EniViewer.EniItems;
using BelneVel.Common.ResourceAccess;
using System.Windows.Media.Imaging;
using System.IO;
using System.Windows.Media;
using Microsoft.Win32;
using System;
 
namespace BelneVel.RuntimeTools.EniViewer.Controls
{
    public class EniViewerCanvas : Canvas
    {
        IIndexedResourceAccessor resources;
        public IIndexedResourceAccessor Resources
        {
            // Created on first read, so the constructor can use it for the menu captions before
            // any other setup has run.
            get {
                if (resources == null)
                    resources = new FrameworkResourceAccessor(nameof(RuntimeTools));
                return resources;
            }
        }
 
        public EniViewerCanvas()
        {
            // Listening through the descriptor makes ContentChanged run on every change of
            // Content, whether it is set directly or by a binding.
            DependencyPropertyDescriptor.FromProperty(ContentProperty, typeof(EniViewerCanvas)).AddValueChanged(this, ContentChanged);
 
            ContextMenu contextMenu = new ContextMenu();
            MenuItem copy = new MenuItem();
            copy.Click += Copy;
            copy.Header = Resources.Strings["Copy"];
            // Pack URI, so the icon must be built as a resource into the BelneVel.RuntimeTools
            // assembly at this path.
            copy.Icon = new Image() { Source = new BitmapImage(new Uri("pack://application:,,,/BelneVel.RuntimeTools;component/EniViewer/Images/copy.png", UriKind.Absolute)), Height = 16, Width = 16 };
            contextMenu.Items.Add(copy);
            MenuItem save = new MenuItem();
            save.Click += Save;
            save.Header = Resources.Strings["Save"];
            save.Icon = new Image() { Source = new BitmapImage(new Uri("pack://application:,,,/BelneVel.RuntimeTools;component/EniViewer/Images/save.png", UriKind.Absolute)), Height = 16, Width = 16 };
            contextMenu.Items.Add(save);
            ContextMenu = contextMenu;
        }
 
        void Save(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Title = Resources.Strings["Save"];
            dialog.FileName = "Unbenannt.png";
            dialog.Filter = "PNG (*.png)|*.png";
            dialog.DefaultExt = "*.png";
            // ShowDialog returns false on cancel, so no file is written then; File.Create replaces
            // any existing file with the chosen name.
            if (dialog.ShowDialog().Value)
            {
                using (FileStream stream = File.Create(dialog.FileName))
                    new PngBitmapEncoder() { Frames = { BitmapFrame.Create(GetBitmap(null)) } }.Save(stream);
            }
        }
 
        void Copy(object sender, RoutedEventArgs e)
        {
            Clipboard.SetImage(GetBitmap(Brushes.White));
        }
 
        private RenderTargetBitmap GetBitmap(Brush brush)
        {
            var layoutTransform = LayoutTransform;
            //undo layout transform
            LayoutTransform = null;
            var background = Background;
            Background = brush;
            // Measuring and arranging at the current actual size lays the canvas out again without
            // the transform before it is rendered.
            Size size = new Size(ActualWidth, ActualHeight);
            Measure(size);
            Arrange(new Rect(size));
            // At 96 DPI one pixel matches one device-independent unit; the cast truncates, so a
            // width of 200.7 gives a 200-pixel bitmap.
            var bmp = new RenderTargetBitmap((int)ActualWidth, (int)ActualHeight, 96, 96, PixelFormats.Pbgra32);
            bmp.Render(this);
            // Background and transform are put back afterwards so the on-screen view keeps its
            // zoom and look.
            Background = background;
            LayoutTransform = layoutTransform;
            return bmp;
        }
 
        void ContentChanged(object sender, EventArgs e)
        {
 
            // Null content leaves the canvas empty; otherwise every element returned by
            // GetUIElements becomes a child.
            Children.Clear();
            var content = Content;
            if (content != null)
            {
                foreach (var element in content.GetUIElements())
                    Children.Add(element);
            }
        }
 
        public CyclicProxy Content
        {
            get { return (CyclicProxy)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }
 
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register(nameof(Content), typeof(CyclicProxy), typeof(EniViewerCanvas));
    }
}
