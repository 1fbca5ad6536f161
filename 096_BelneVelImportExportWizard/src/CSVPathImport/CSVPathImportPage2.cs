/*
 * Holds the second wizard page, where the user names the imported path and picks its base and
 * tool. The base and tool lists are rebuilt from the filter's loaded entries whenever it raises
 * BaseTcpListChanged, and each selection or name edit is written back to the filter.
 */
namespace BelneVel.ImportExportWizard.CSVPathImport
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Atoms.KinematicMachine;
    using Atoms.PhysicalObject;

    /// <summary>
    /// Contains GUI for selecting name, base and tool of the path imported from a CSV file.
    /// </summary>
    [global::System.ComponentModel.ToolboxItem(false)]
    public partial class CSVPathImportPage2 : UserControl
    {
        private CSVPathImportFilter filter;

        public CSVPathImportPage2()
        {
            this.InitializeComponent();
        }

        public CSVPathImportPage2(CSVPathImportFilter importfilter)
        {
            filter = importfilter;
            InitializeComponent();
            // The filter calls RefreshBaseAndTcpList only after creating this page, so the
            // subscription made here fills both lists during the filter's constructor.
            filter.BaseTcpListChanged += filter_BaseTcpListChanged;
            UpdateUI();
        }

        void filter_BaseTcpListChanged(object sender, EventArgs e)
        {
            // The current choices are read before the lists are cleared because selection changes
            // in the lists write BaseFrame and ToolFrame back to the filter. The old choice is
            // found again by reference, and a null reference matches the "No Base" and "No Tool"
            // entries.
            var currentBase = filter.BaseFrame;
            var currentTool = filter.ToolFrame;
            baseSelection.BeginUpdate();
            baseSelection.Items.Clear();
            foreach (FrameReferenceEntry entry in filter.LoadedBases)
            {
                baseSelection.Items.Add(entry);
                if (entry.FrameReference == currentBase) baseSelection.SelectedItem = entry;
            }
            baseSelection.EndUpdate();

            toolSelection.BeginUpdate();
            toolSelection.Items.Clear();
            foreach (TcpReferenceEntry entry in filter.LoadedTcps)
            {
                toolSelection.Items.Add(entry);
                if (entry.TcpReference == currentTool) toolSelection.SelectedItem = entry;
            }
            toolSelection.EndUpdate();
        }

        public void UpdateUI()
        {
           nametextbox.Text=filter.PathName;
        }

        private void baseSelection_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing the "No Base" entry stores its null reference, which is the same result as
            // having no selection at all.
            if (baseSelection.SelectedIndex != -1)
            {
                FrameReferenceEntry entry = baseSelection.SelectedItem as FrameReferenceEntry;
                filter.BaseFrame = entry.FrameReference;
            }
            else
                filter.BaseFrame = null;
        }

        private void toolSelection_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (toolSelection.SelectedIndex != -1)
            {
                TcpReferenceEntry entry = toolSelection.SelectedItem as TcpReferenceEntry;
                filter.ToolFrame = entry.TcpReference;
            }
            else
                filter.ToolFrame = null;
        }
        private void nametextbox_textChanged(object sender, EventArgs e)
        {
            filter.PathName = nametextbox.Text;
        }
    }
}
