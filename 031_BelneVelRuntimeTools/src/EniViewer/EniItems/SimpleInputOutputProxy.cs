/*
 * Input/output box that carries nothing beyond its bit range and direction. It offers a 60-second
 * tooltip and a context menu item that opens a detail window bound to itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using BelneVel.Common;
using BelneVel.Common.ResourceAccess;
using BelneVel.Dtms.Common.Xml.Eni;

namespace BelneVel.RuntimeTools.EniViewer.EniItems
{
  public class SimpleInputOutputProxy : InputOutputProxy
  {
    public SimpleInputOutputProxy(EniViewerViewModel root, FrameCommandDataProxy owner, int bitOffset, int bitLength, bool isInput)
      : base(root, owner, bitOffset, bitLength, isInput)
    {
      this.ToolTip = new SimpleInputOutputToolTip() { DataContext = this };
      ToolTipService.SetShowDuration(this, 60000);

      ContextMenu cm = new ContextMenu();
      MenuItem details = new MenuItem();
      details.Click += ShowDetails;
      // The menu text is looked up through the lazily created MyResources accessor, which is built
      // on this first read.
      details.Header = MyResources.Strings["DetailView"];
      details.Icon = new Image() { Source = new BitmapImage(new Uri(@"pack://application:,,,/BelneVel.RuntimeTools;component/EniViewer/Images/details.png", UriKind.Absolute)), Height = 16, Width = 16 };
      cm.Items.Add(details);
      this.ContextMenu = cm;
    }

    private void ShowDetails(object sender, RoutedEventArgs e)
    {
      // The window is shown non-modally, so each click opens a new window bound to this box.
      var window = new SimpleInputOutputDetailWindow() { DataContext = this };
      window.Show();
    }

    private IIndexedResourceAccessor myRsources;
    public IIndexedResourceAccessor MyResources
    {
      get
      {
        if (this.myRsources == null)
        {
          this.myRsources = new FrameworkResourceAccessor("RuntimeTools");
        }
        return this.myRsources;
      }
    }
  }
}
