using System;
using System.Linq;
using System.Windows.Forms;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Fdt.UI.Controls
{
  /// <content>The catalog's DTMs as a list (grouped by vendor if asked), the selected entry and the entry activated.</content>
  public partial class DtmCatalogCtrl
  {
    private ListView listView;
    private ISyritiaFdtContainer container;
    private bool showGroupBars;

    /// <summary>Raised when another catalog entry is selected.</summary>
    public event EventHandler<SelectionChangedEventArgs> SelectedCatalogItemChanged;

    /// <summary>Raised when an entry is activated (double click or Enter): its DTM is to be added to the project.</summary>
    public event EventHandler<SelectionChangedEventArgs> ItemActivated;

    /// <summary>The DTM of the selected catalog entry, or null.</summary>
    public IDtmProxy SelectedDtm
    {
      get { return listView == null || listView.SelectedItems.Count == 0 ? null : listView.SelectedItems[0].Tag as IDtmProxy; }
    }

    /// <summary>
    /// Shows the DTM catalog of the container, grouped by vendor when <paramref name="showGroupBars"/> is set,
    /// and follows changes of the catalog.
    /// </summary>
    public void Initialize(ISyritiaFdtContainer syritiaFdtContainer, bool showGroupBars)
    {
      if (syritiaFdtContainer == null)
      {
        throw new ArgumentNullException("syritiaFdtContainer");
      }
      if (listView == null)
      {
        listView = new ListView();
        listView.Dock = DockStyle.Fill;
        listView.View = View.Details;
        listView.FullRowSelect = true;
        listView.MultiSelect = false;
        listView.HideSelection = false;
        listView.Columns.Add("Name", 200);
        listView.Columns.Add("Vendor", 120);
        listView.Columns.Add("Version", 80);
        listView.SelectedIndexChanged += (sender, e) => Raise(SelectedCatalogItemChanged);
        listView.ItemActivate += (sender, e) => Raise(ItemActivated);
        Controls.Add(listView);
      }
      if (container != null)
      {
        container.CatalogChanged -= ContainerCatalogChanged;
        container.CatalogUpdated -= ContainerCatalogChanged;
      }
      container = syritiaFdtContainer;
      this.showGroupBars = showGroupBars;
      container.CatalogChanged += ContainerCatalogChanged;
      container.CatalogUpdated += ContainerCatalogChanged;
      FillList();
    }

    private void ContainerCatalogChanged(object sender, EventArgs e)
    {
      FillList();
    }

    private void FillList()
    {
      listView.BeginUpdate();
      try
      {
        listView.Items.Clear();
        listView.Groups.Clear();
        listView.ShowGroups = showGroupBars;
        IDtmCatalog catalog = container.DtmCatalog;
        if (catalog == null || catalog.DtmHashKeyToDtmProxyTable == null)
        {
          return;
        }
        foreach (IDtmProxy dtm in catalog.DtmHashKeyToDtmProxyTable.Values.OrderBy(d => d.Vendor).ThenBy(d => d.Name))
        {
          ListViewItem item = new ListViewItem(new[] { dtm.Name, dtm.Vendor, dtm.Version });
          item.Tag = dtm;
          if (showGroupBars)
          {
            string vendor = string.IsNullOrEmpty(dtm.Vendor) ? "-" : dtm.Vendor;
            ListViewGroup group = listView.Groups[vendor] ?? listView.Groups.Add(vendor, vendor);
            item.Group = group;
          }
          listView.Items.Add(item);
        }
      }
      finally
      {
        listView.EndUpdate();
      }
    }

    private void Raise(EventHandler<SelectionChangedEventArgs> handler)
    {
      if (handler != null)
      {
        handler(this, new SelectionChangedEventArgs(SelectedDtm));
      }
    }
  }
}
