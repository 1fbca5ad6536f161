/*
 * Builds a printable document listing, for one language, each resource list of a device controller
 * whose elements have descriptions in that language. The FlowDocument is built on first access and
 * then reused. Each such list becomes a two-column table on its own page: a title row with the
 * list name, a grey header row, then one row per described element. Lists without any described
 * element produce no table. Column headers and the title come from resource strings loaded on
 * first use.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

using Syritia.ObjectStore.DomainObjects;

using BelneVel.Common.ResourceAccess;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Interfaces.PrintManager;

namespace BelneVel.SymbolTable.PrintDocuments
{
  internal class SymbolTableLanguageDocument : IPrintableDocument
  {
    internal IIndexedResourceAccessor Resources
    {
      get
      {
        if (resources == null)
        {
          resources = new FrameworkResourceAccessor(viewModelName: "SymbolTableDocument");
        }
        return resources;
      }
    }
    private IIndexedResourceAccessor resources;

    private IDeviceController Controller;
    private CultureInfo Language;
    private FlowDocument document;
    private List<IPrintableDocument> documents = new List<IPrintableDocument>();

    internal SymbolTableLanguageDocument(IDeviceController controller, CultureInfo language)
    {
      this.Controller = controller;
      this.Language = language;
    }

    #region IPrintableDocument Members
    public string DisplayName
    {
      get { return Language.DisplayName; }
    }

    /// <summary>
    /// Built lazily, so later changes to the controller's descriptions are not reflected once read.
    /// </summary>
    public FlowDocument Document
    {
      get
      {
        if (document == null)
        {
          InitializeDocument();
        }
        return document;
      }
    }

    public System.Windows.Media.Imaging.BitmapSource Icon
    {
      get { return null; }
    }

    private void InitializeDocument()
    {
      document = new FlowDocument();

      foreach (IResourceListDescription description in Controller.Resources)
      {
        List<SymbolTableEntry> entries = new List<SymbolTableEntry>();

        foreach (IResourceListElement element in description.Items)
        {
          string value = DefaultDescriptionAttribute.GetValue(element, Language, false);
          // Elements with no description in this language are left out.
          if (!string.IsNullOrEmpty(value))
          {
            entries.Add(new SymbolTableEntry { ItemName = element.DisplayName, Value = value });
          }
        }

        if (entries.Count != 0)
        {
          // Font size converts points to device-independent units: 8 / 0.75 is about 10.67 units,
          // which is 8 pt.
          Table table = new Table
          {
            BreakPageBefore = true,
            BorderBrush = Brushes.Black,
            BorderThickness = new Thickness(0.5),
            CellSpacing = 0.0,
            FontSize = 8.0 / 0.75,
            FontFamily = new FontFamily("Arial")
          };

          // Star widths split the table 15 to 85 between name and description.
          table.Columns.Add(new TableColumn() { Width = new GridLength(15.0, GridUnitType.Star) });
          table.Columns.Add(new TableColumn() { Width = new GridLength(85.0, GridUnitType.Star) });

          TableRowGroup tableRowGroup = new TableRowGroup();

          TableRow titleRow = new TableRow();
          // The title cell spans both columns.
          titleRow.Cells.Add(new TableCell(new Paragraph(new Run(description.DisplayName))) { ColumnSpan = 2, BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
          tableRowGroup.Rows.Add(titleRow);

          TableRow headerRow = new TableRow();
          headerRow.Cells.Add(new TableCell(new Paragraph(new Run(Resources.Strings["Name"]))) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
          headerRow.Cells.Add(new TableCell(new Paragraph(new Run(Resources.Strings["SymbolTableEntry"]))) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
          headerRow.Background = Brushes.LightGray;
          tableRowGroup.Rows.Add(headerRow);

          foreach (SymbolTableEntry entry in entries)
          {
            TableRow row = new TableRow();
            row.Cells.Add(new TableCell(new Paragraph(new Run(entry.ItemName))) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
            row.Cells.Add(new TableCell(new Paragraph(new Run(entry.Value))) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
            tableRowGroup.Rows.Add(row);
          }

          table.RowGroups.Add(tableRowGroup);

          document.Blocks.Add(table);
        }
      }
    }

    public IEnumerable<IPrintableDocument> Documents
    {
      get { return documents; }
    }

    public string Title
    {
      // Example: the resource text for SymbolTableEntries, then " - ", then the language's display
      // name.
      get { return string.Format("{0} - {1}", Resources.Strings["SymbolTableEntries"], Language.DisplayName); }
    }

    public bool PrintHeaderAndFooter
    {
      get { return true; }
    }

    public bool IsAppendix
    {
      get { return false; }
    }
    #endregion
  }
}
