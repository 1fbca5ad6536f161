/*
 * Shows an online port list for a PROFINET communication DTM. Scanning the DTM's communication
 * channel returns device proxies. Each device that the configured topology catalog knows by its
 * name of station is read online and added to the PortListGrid, one row per reported port.
 * AttachToDtm builds the catalog and channel and runs the first refresh, and the Refresh button
 * runs RefreshData again. RefreshData advances the progress bar once per scanned device and ends
 * by computing cable delays across all rows. The export button writes the grid contents to a CSV
 * file.
 */
namespace BelneVel.Dtms.Profinet.UserInterface
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    using BelneVel.Dtms.Base.Attributes;
    using BelneVel.Dtms.Common;
    using BelneVel.Dtms.Base.Topology.Interfaces;
    using BelneVel.Dtms.Base.UserInterface;
    using BelneVel.Dtms.Base.UserInterface.SimpleControls;
    using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
    using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel;
    using BelneVel.Dtms.Profinet.Interfaces;
    using BelneVel.Dtms.Profinet.Network.DceRpc.PnioResponse;
    using BelneVel.Dtms.Profinet.Resources;
    using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Infrastructure;
    using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.ViewModel.Topology;

    using Jigfdt.Fdt100;

    using Base.Base;
    using Common;

    /// <summary>
    /// Describe default main DTM user interface.
    /// </summary>
    [ToolboxItem(false)]
    [ComVisible(true)]
    [Guid("79095C12-D443-49ac-8B92-4F2DC360F0DB")]
    [Function("CommDtm_PortListMenu", States = DtmStates.Online, CommandId = "Device.PortList")]
    public class PortList : DtmUserInterfaceBase
    {
        /// <summary>
        /// Service for scanning
        /// </summary>
        private ICommunicationChannelValidation communicationChannel;

        /// <summary>
        /// ViewModel for display
        /// </summary>
        private IDeviceViewModelsCatalog devicesCatalog;

        /// <summary>
        /// DTM class
        /// </summary>
        private IDtmBase dtmBase;

        /// <summary>
        /// List view for display
        /// </summary>
        private PortListGrid list;

        /// <summary>
        /// Button to refresh
        /// </summary>
        private DtmButton refreshButton;

        /// <summary>
        /// Attaches to DTM data and displays its values.
        /// </summary>
        /// <param name="dtm">The DTM.</param>
        protected override async void AttachToDtm(IDtmBase dtm)
        {
            // The button is enabled before the first refresh; RefreshData disables it while
            // scanning and enables it again in its finally block.
            this.refreshButton.Enabled = true;
            this.dtmBase = dtm;

            // Only a PROFINET communication DTM supplies the catalog and the channel; for any
            // other DTM both fields keep their previous values (null on first attach).
            if (dtm is IProfinetCommunicationDtm profinetMasterDtm)
            {
                this.devicesCatalog = new ProfinetDeviceViewModelsCatalog(
                    new ProfinetTopologyServices(),
                    profinetMasterDtm);

                this.communicationChannel = profinetMasterDtm.CommunicationChannel;
                // The initial range is the number of child system tags plus one; RefreshData
                // replaces it with the count of scanned proxies once the scan returns.
                this.MaxProgress = this.communicationChannel.ChildrenSystemTags.Count + 1;
            }
            else
            {
                this.MaxProgress = 100;
            }

            this.Progress = 0;
            // Exceptions from the scan or from device reads are caught inside RefreshData, so this
            // async void override does not receive them.
            await this.RefreshData(dtm).ConfigureAwait(false);
        }

        /// <summary>
        /// Detaches from DTM data.
        /// </summary>
        protected override void DetachFromDtm()
        {
            // Detaching empties the grid and resets progress; the DTM, catalog and channel fields
            // are kept until the next attach.
            this.list.ClearRows();
            this.Progress = 0;
        }

        /// <summary>
        /// Initializes the fields.
        /// </summary>
        protected override void InitializeFields()
        {
            DtmTabPage tab = this.CreateTab("CommDtm_PortList");

            this.list = tab.Create<PortListGrid>(null, DockStyle.None);
            // The grid is 29 pixels shorter than the tab, which leaves a strip at the bottom for
            // the bottom-anchored buttons; the four-side anchor keeps that strip when the tab is
            // resized.
            this.list.Height = tab.Height - 29;
            this.list.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom)
                            | AnchorStyles.Left)
                            | AnchorStyles.Right;

            this.refreshButton = tab.Create<DtmButton>("CommDtm_RefreshBtn");
            this.refreshButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            // The button stays disabled until AttachToDtm supplies a DTM to scan.
            this.refreshButton.Enabled = false;
            // Width is 1.5 times the default with integer division, e.g. a default width of 75
            // gives 112.
            this.refreshButton.Width = (DefaultButtonSize.Width * 3) / 2;
            this.refreshButton.Click += this.RefreshButtonClick;

            // Export does not depend on an attached DTM, so it is enabled from the start.
            Control exportButton = tab.Create<DtmButton>("ExportCSV");
            exportButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            exportButton.Enabled = true;
            exportButton.Width = (DefaultButtonSize.Width * 3) / 2;
            exportButton.Click += this.ExportCsvButtonClick;


            // Hide required DTM buttons.
            this.HideDefaultButtons = true;
            this.ShowStatusBar = true;
        }

        /// <summary>
        /// Adds a scanned device to the coordinator dtm if it is configured.
        /// </summary>
        /// <param name="dtm">The DTM.</param>
        /// <param name="onlineDeviceProxy">The device proxy.</param>
        private async Task AddConfiguredDeviceToList(IDtmBase dtm, IDeviceOnlineProxy onlineDeviceProxy, IDeviceDtmViewModel<IDevicePortViewModel> foundDevice)
        {
            // Because of ConfigureAwait(false), the code after this read may run on a thread-pool
            // thread; PortListGrid.AddRow detects that through InvokeRequired and marshals row
            // creation to the UI thread.
            IDeviceResponseData responseData = await onlineDeviceProxy.ReadDeviceOnlineDataAsync().ConfigureAwait(false);

            // The child DTM is looked up by the catalog entry's system tag in the first
            // communication channel; when none is found, the ?? fallback attaches the row to the
            // communication DTM itself.
            var selectedDevice = dtm.CommunicationChannels[0].GetDtmBySystemTag(foundDevice.SystemTag);

            // Each reported port gets one row; a device without ports still gets a single row with
            // a null port, so its port columns stay blank.
            if (responseData.Ports.Any())
            {
                foreach (ITopologyPort port in responseData.Ports)
                {
                    // Response data and port are passed through 'as' casts, so other
                    // implementations arrive in the grid as null.
                    this.list.AddRow(responseData as IPnioResponseData, selectedDevice ?? dtm, onlineDeviceProxy, port as Network.DceRpc.PnioResponse.Port);
                }
            }
            else
            {
                this.list.AddRow(responseData as IPnioResponseData, selectedDevice ?? dtm, onlineDeviceProxy, null);
            }
        }

        /// <summary>
        /// Adds the device to list.
        /// </summary>
        /// <param name="dtm">The DTM</param>
        /// <param name="onlineDeviceProxy">The device proxy.</param>
        private async Task AddDeviceToList(IDtmBase dtm, IDeviceOnlineProxy onlineDeviceProxy)
        {
            // Devices that answer the scan but are missing from the configured catalog are skipped
            // and produce no row.
            IDeviceDtmViewModel<IDevicePortViewModel> foundDevice = this.GetConfiguredDevice(onlineDeviceProxy);
            if (foundDevice == null)
            {
                return;
            }

            await this.AddConfiguredDeviceToList(dtm, onlineDeviceProxy, foundDevice).ConfigureAwait(false);
        }

        private void ExportCsvButtonClick(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog()
            {
                Title = ProfinetWrapperDtmResources.ExportCSV,
                Filter = ProfinetWrapperDtmResources.ExportCSV_Filter,
                DefaultExt = "*.csv"
            };

            // On cancel nothing happens; on OK the grid is turned into CSV using the current
            // culture's list separator, written as UTF-8 over any existing file, and the user is
            // asked whether to open it.
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // create contents of file
            string fileContent =
                new PortListCsvDataGenerator(this.list).GetCsvContent(
                    System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator,
                    true);

            // write content to the file
            System.IO.File.WriteAllText(saveFileDialog.FileName, fileContent, System.Text.Encoding.UTF8);

            // ask to open file
            if (MessageBox.Show(string.Format(ProfinetWrapperDtmResources.ExportCSV_Successful, saveFileDialog.FileName), ProfinetWrapperDtmResources.ExportCSV, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
            {
                // UseShellExecute opens the file with the application the shell associates with
                // its extension.
                new Process
                {
                    StartInfo = new ProcessStartInfo
                    {
                        UseShellExecute = true,
                        FileName = saveFileDialog.FileName
                    }
                }.Start();
            }
        }

        /// <summary>
        /// Searches the list of configured devices based on its name of station.
        /// </summary>
        /// <param name="onlineDeviceProxy">The online device proxy.</param>
        /// <returns>The DeviceViewModel</returns>
        private IDeviceDtmViewModel<IDevicePortViewModel> GetConfiguredDevice(IDeviceOnlineProxy onlineDeviceProxy)
        {
            // Matching uses only the name of station from the device's online information.
            ITopologyNameOfStation search = onlineDeviceProxy.OnlineDeviceInfo.NameOfStation;

            IDeviceDtmViewModel<IDevicePortViewModel> found = this.devicesCatalog
                         .GetDevice<IDeviceDtmViewModel<IDevicePortViewModel>>(search);
            // A null result means no configured device has that name, and AddDeviceToList then
            // skips the proxy.
            return found;
        }

        /// <summary>
        /// Refreshes the data.
        /// </summary>
        private async void RefreshButtonClick(object sender, EventArgs e)
        {
            this.ResetProgressBar();

            // Wait cursors on form and grid, plus the disabled button, keep a second refresh from
            // starting while one runs.
            this.Cursor = Cursors.WaitCursor;
            this.list.Cursor = Cursors.WaitCursor;
            this.refreshButton.Enabled = false;
            try
            {
                // This await has no ConfigureAwait, so the catch and finally resume on the UI
                // thread, where cursor and control changes are allowed.
                await this.RefreshData(this.dtmBase);
            }
            catch (Exception)
            {
                // This reports the same resource key RefreshData uses, then restores the ready
                // state: normal cursors, enabled button and a full progress bar.
                this.dtmBase.DtmMessageNotifier.NotifyError("PortList_ErrorReadData");

                this.Cursor = Cursors.Default;
                this.list.Cursor = Cursors.Default;
                this.refreshButton.Enabled = true;
                this.Progress = this.MaxProgress;
            }

            finally
            {
                this.Cursor = Cursors.Default;
                this.list.Cursor = Cursors.Default;
                // Invalidate forces a repaint so rows added during the refresh are drawn.
                this.list.Invalidate();
            }
        }

        /// <summary>
        /// Refreshes data.
        /// </summary>
        /// <param name="dtm">The DTM.</param>
        private async Task RefreshData(IDtmBase dtm)
        {
            try
            {
                // Old rows are removed first so that each refresh shows only the current scan.
                this.list.ClearRows();
                this.refreshButton.Enabled = false;

                // ToList runs the scan once, so its count can set the progress range before any
                // device is read.
                var onlineDeviceProxies = this.communicationChannel.Scan().ToList();

                // With 4 proxies the range is 0 to 4 and each finished device adds one; with no
                // proxies the loop is skipped and the range is 0.
                this.MaxProgress = onlineDeviceProxies.Count;
                this.Progress = 0;

                foreach (IDeviceOnlineProxy deviceProxy in onlineDeviceProxies)
                {
                    // Devices are read one after another, so rows appear in scan order with each
                    // device's ports kept together.
                    await this.AddDeviceToList(dtm, deviceProxy);
                    this.Progress++;
                }

                // This must run after every row exists, because a link's delay needs the port data
                // of both ends, which may sit on rows of different devices.
                this.list.UpdateCableDelays();
                this.refreshButton.Enabled = true;
            }

            catch (Exception)
            {
                // A failure in the scan or in any device read ends the loop; rows already added
                // stay in the grid.
                this.dtmBase.DtmMessageNotifier.NotifyError("PortList_ErrorReadData");
            }

            finally
            {
                // Whether the refresh succeeded or failed, the progress bar shows complete and the
                // button is enabled again.
                this.Progress = this.MaxProgress;
                this.refreshButton.Enabled = true;
            }
        }
    }
}
