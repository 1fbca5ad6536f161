/*
 * Input/output box tied to a slave and an init command, carrying address, sync manager and FMMU
 * details for display. It adds a 60-second tooltip and a context menu whose single item opens a
 * detail window bound to this object. It also offers the init command as formatted XML.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using BelneVel.Common;
using BelneVel.Common.ResourceAccess;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.Eni;
using BelneVel.RuntimeTools.Common;

namespace BelneVel.RuntimeTools.EniViewer.EniItems
{
  public class LogicalInputOutputProxy : InputOutputProxy
  {
    private readonly Slave slave;
    private readonly InitCommand initCommand;
    private string xml;

    public String LogicalStartAddress { get; set; }

    public String LogicalEndAddress { get; set; }

    public String PhysicalStartAddress { get; set; }

    public String SyncManagers { get; set; }

    private readonly int fmmu;

    public Slave Slave
    {
      get
      {
        return this.slave;
      }
    }

    public string Xml
    {
      get
      {
        if (this.xml == null)
        {
          string xml = SerializerHelper.ToString(this.initCommand);
          // Same approach as FrameCommandProxy.Xml: the XML is serialized once, the text through
          // the first '>' is dropped, and the rest is formatted and cached.
          this.xml = RuntimeTools.Common.Helpers.FormatXMLString(xml.Substring(xml.IndexOf('>') + 1));
        }
        return this.xml;
      }
    }

    public int Fmmu { get { return this.fmmu; } }

    /// <summary>
    /// The address and sync manager values arrive already formatted as strings; this class only
    /// stores them for binding.
    /// </summary>
    public LogicalInputOutputProxy(EniViewerViewModel root, FrameCommandDataProxy owner, Slave slave, InitCommand initCommand, int fmmu, int bitOffset, int bitLength, bool isInput, String logicalStartAddress, String logicalEndAddress, String physicalStartAddress, String syncManagers)
      : base(root, owner, bitOffset, bitLength, isInput)
    {
      this.LogicalStartAddress = logicalStartAddress;
      this.LogicalEndAddress = logicalEndAddress;
      this.PhysicalStartAddress = physicalStartAddress;
      this.SyncManagers = syncManagers;
      this.initCommand = initCommand;
      this.slave = slave;
      this.fmmu = fmmu;

      this.ToolTip = new LogicalInputOutputToolTip() { DataContext = this };
      ToolTipService.SetShowDuration(this, 60000);

      ContextMenu cm = new ContextMenu();
      MenuItem details = new MenuItem();
      details.Click += ShowDetails;
      // MyResources is read here during construction, so its lazy getter creates the accessor on
      // this first use.
      details.Header = MyResources.Strings["DetailView"];
      details.Icon = new Image() { Source = new BitmapImage(new Uri(@"pack://application:,,,/BelneVel.RuntimeTools;component/EniViewer/Images/details.png", UriKind.Absolute)), Height = 16, Width = 16 };
      cm.Items.Add(details);
      this.ContextMenu = cm;
    }

    private void ShowDetails(object sender, RoutedEventArgs e)
    {
      // The window is shown non-modally with no owner, so each click opens another window.
      var window = new LogicalInputOutputDetailWindow() { DataContext = this };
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
