/*
 * Shows an IRecorder as a toolbar over a checkbox list of its commands. The Record, Stop, Play,
 * Save and Load buttons are enabled from the recorder's State and IsEmpty. The control stays in
 * step by handling the recorder's CommandExecuting and CommandExecuted events and, where the
 * recorder implements them, IBindingList.ListChanged and INotifyPropertyChanged.PropertyChanged.
 * Initialize takes the recorder and an optional progress service from GetService. Play runs
 * recorder.Play on a BackgroundWorker, so execution events arrive off the UI thread and are
 * marshalled back with Invoke. While a command executes its row is checked, and Stop during
 * playback requests cancellation, which the next CommandExecuting turns into e.Cancel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Syritia.ObjectStore;
using Syritia.Components;

namespace Syritia.ObjectStoreUI.Controls
{
    [Obsolete]
    public partial class RecorderControl : UserControl, UIFramework.IControlBarControl
    {
        private IRecorder recorder;
        /// <summary>
        /// May stay null when no progress service exists, so every use is guarded by a null check
        /// and progress reporting is then switched off.
        /// </summary>
        private IProgress progress;

        public RecorderControl()
        {
            InitializeComponent();
            // The completion handler ends the progress session that the Play button begins,
            // whether playback finished, was cancelled or threw.
            this.backgroundWorker.RunWorkerCompleted += this.backgroundWorker_RunWorkerCompleted;
        }

        [Browsable(false)]
        public IRecorder Recorder
        {
            get { return recorder; }
            set
            {
                // The old recorder's handlers are removed first so a replaced recorder no longer
                // drives this control. Assigning the same recorder again unsubscribes and
                // resubscribes, so handlers are never attached twice.
                if (recorder != null)
                {
                    this.toolStripButtonStop.Enabled = false;
                    this.toolStripButtonRecord.Enabled = true;
                    this.toolStripButtonPlay.Enabled = false;
                    this.toolStripButtonSave.Enabled = false;
                    this.toolStripButtonLoad.Enabled = true;
                    this.toolStripLabelStatus.Text = String.Empty;
                    recorder.CommandExecuted -= this.recorder_CommandExecuted;
                    recorder.CommandExecuting -= this.recorder_CommandExecuting;
                    IBindingList bindingList = recorder as IBindingList;
                    if (bindingList != null)
                    {
                        bindingList.ListChanged -= this.bindingList_ListChanged;
                    }
                    INotifyPropertyChanged notifyingRecorder = recorder as INotifyPropertyChanged;
                    if (notifyingRecorder != null)
                    {
                        notifyingRecorder.PropertyChanged -= this.recorder_PropertyChanged;
                    }
                }
                recorder = value;
                // The list is rebuilt before subscribing; for a null value it is only cleared and
                // all buttons keep the idle settings above.
                InitializeListView();
                if (recorder != null)
                {
                    // Example: a Ready recorder with no commands enables Record and Load but not
                    // Play, Save or Stop. Any state other than Ready enables only Stop.
                    this.toolStripButtonStop.Enabled = recorder.State != RecorderStates.Ready;
                    this.toolStripButtonRecord.Enabled = recorder.State == RecorderStates.Ready;
                    this.toolStripButtonPlay.Enabled = recorder.State == RecorderStates.Ready && !recorder.IsEmpty;
                    this.toolStripButtonSave.Enabled = recorder.State == RecorderStates.Ready && !recorder.IsEmpty;
                    this.toolStripButtonLoad.Enabled = recorder.State == RecorderStates.Ready;
                    this.toolStripLabelStatus.Text = recorder.State.ToString();
                    recorder.CommandExecuted += this.recorder_CommandExecuted;
                    recorder.CommandExecuting += this.recorder_CommandExecuting;
                    IBindingList bindingList = recorder as IBindingList;
                    if (bindingList != null)
                    {
                        bindingList.ListChanged += this.bindingList_ListChanged;
                    }
                    INotifyPropertyChanged notifyingRecorder = recorder as INotifyPropertyChanged;
                    if (notifyingRecorder != null)
                    {
                        notifyingRecorder.PropertyChanged += this.recorder_PropertyChanged;
                    }
                }
            }
        }

        #region IControlBarControl Members

        public void Initialize()
        {
            // Goes through the Recorder setter so buttons, list and event handlers are set up; a
            // missing service gives null and leaves the list empty.
            this.Recorder = GetService(typeof(IRecorder)) as IRecorder;
            this.progress = GetService(typeof(IProgress)) as IProgress;
        }

        #endregion

        /// <summary>
        /// Rows are added in the recorder's enumeration order, which the index lookups in the
        /// execution handlers depend on. The blank first column only carries the state image.
        /// </summary>
        private void InitializeListView()
        {
            this.listViewCommands.Items.Clear();
            if (this.recorder != null)
            {
                foreach (ICommand command in this.recorder)
                {
                    ListViewItem item = new ListViewItem(new string[] { String.Empty, command.CommandName, command.CommandDescription });
                    this.listViewCommands.Items.Add(item);
                }
            }
            // Auto-resizing is skipped when there are no rows.
            if (this.listViewCommands.Items.Count > 0)
            {
                this.listViewCommands.Columns[0].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                this.listViewCommands.Columns[1].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                this.listViewCommands.Columns[2].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
            }
        }

        private void bindingList_ListChanged(object sender, ListChangedEventArgs e)
        {
            IBindingList bindingList = sender as IBindingList;
            if (bindingList != null)
            {
                // Reset rebuilds everything, ItemAdded inserts at NewIndex so row positions keep
                // matching list positions, and ItemDeleted removes at NewIndex; other change types
                // are ignored.
                if (e.ListChangedType == ListChangedType.Reset)
                {
                    this.InitializeListView();
                }
                else
                {
                    if (e.ListChangedType == ListChangedType.ItemAdded)
                    {
                        ICommand command = bindingList[e.NewIndex] as ICommand;
                        ListViewItem item = new ListViewItem(new string[] { String.Empty, command.CommandName, command.CommandDescription });
                        this.listViewCommands.Items.Insert(e.NewIndex, item);
                        if (this.listViewCommands.Items.Count > 0)
                        {
                            this.listViewCommands.Columns[0].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                            this.listViewCommands.Columns[1].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                            this.listViewCommands.Columns[2].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                        }
                    }
                    else
                    {
                        if (e.ListChangedType == ListChangedType.ItemDeleted)
                        {
                            this.listViewCommands.Items.RemoveAt(e.NewIndex);
                        }
                    }
                }
            }
        }

        private void recorder_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // During playback these events are raised on the worker thread. Invoke reruns the
            // handler synchronously on the UI thread, so the recorder waits until the buttons are
            // updated.
            if (this.InvokeRequired)
            {
                this.Invoke(new PropertyChangedEventHandler(this.recorder_PropertyChanged), new object[] { sender, e });
            }
            else
            {
                this.toolStripButtonStop.Enabled = this.recorder.State != RecorderStates.Ready;
                this.toolStripButtonRecord.Enabled = this.recorder.State == RecorderStates.Ready;
                this.toolStripButtonPlay.Enabled = this.recorder.State == RecorderStates.Ready && !this.recorder.IsEmpty;
                this.toolStripButtonSave.Enabled = this.recorder.State == RecorderStates.Ready && !this.recorder.IsEmpty;
                this.toolStripButtonLoad.Enabled = this.recorder.State == RecorderStates.Ready;
                this.toolStripLabelStatus.Text = this.recorder.State.ToString();
            }
        }

        private void recorder_CommandExecuting(object sender, CommandCancelEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler<CommandCancelEventArgs>(this.recorder_CommandExecuting), new object[] { sender, e });
            }
            else
            {
                // A command can only be mapped to its row when the recorder is an IList whose
                // order matches the rows.
                IList commands = this.recorder as IList;
                if (commands != null)
                {
                    int index = commands.IndexOf(e.Command);
                    if (index >= 0)
                    {
                        this.listViewCommands.Items[index].Checked = true;
                    }
                }
                // CancelAsync only sets this flag; cancellation takes effect here by cancelling
                // the next command. Because Invoke is synchronous, the recorder sees e.Cancel when
                // the event returns.
                if (this.backgroundWorker.CancellationPending)
                {
                    e.Cancel = true;
                }
            }
        }

        private void recorder_CommandExecuted(object sender, CommandEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler<CommandEventArgs>(this.recorder_CommandExecuted), new object[] { sender, e });
            }
            else
            {
                IList commands = this.recorder as IList;
                if (commands != null)
                {
                    int index = commands.IndexOf(e.Command);
                    if (index >= 0)
                    {
                        this.listViewCommands.Items[index].Checked = false;
                        if (this.backgroundWorker.WorkerReportsProgress)
                        {
                            // Percent done is the finished command's index over the row count.
                            // With 4 rows, finishing index 3 reports 75, so no report reaches 100.
                            // ReportProgress throws when WorkerReportsProgress is false, hence the
                            // check.
                            this.backgroundWorker.ReportProgress((100 * index) / this.listViewCommands.Items.Count);
                        }
                    }
                }
            }
        }

        private void toolStripButtonRecord_Click(object sender, EventArgs e)
        {
            this.recorder.Start();
        }

        private void toolStripButtonStop_Click(object sender, EventArgs e)
        {
            // In Recording, Stop ends recording directly. In Playing, it only requests
            // cancellation and disables itself so the request isn't repeated; the later state
            // change re-enables buttons through PropertyChanged.
            if (this.recorder.State == RecorderStates.Recording)
            {
                this.recorder.Stop();
            }
            else if (this.recorder.State == RecorderStates.Playing)
            {
                this.backgroundWorker.CancelAsync();
                this.toolStripButtonStop.Enabled = false;
            }
        }

        private void toolStripButtonSave_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if (this.saveFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // GetTempFileName reserves a unique name by creating an empty file, which is
                    // deleted before saving to that name.
                    string tempFileName = Path.GetTempFileName();
                    File.Delete(tempFileName);
                    this.recorder.Save(tempFileName);
                    if (File.Exists(this.saveFileDialog.FileName))
                    {
                        // Any existing file is removed only after the recording has been written,
                        // and Save always writes to a path with no file on it.
                        File.Delete(this.saveFileDialog.FileName);
                    }
                    // File.Move fails when the destination exists, which is why the delete has to
                    // come first.
                    File.Move(tempFileName, this.saveFileDialog.FileName);
                }
            }
            catch
            {
                // Exceptions are swallowed; the only record of the failure is the trace entry.
                Tracing.TraceError("Saving the recording {0} failed.", this.saveFileDialog.FileName);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void toolStripButtonPlay_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if (this.progress != null)
                {
                    // A range of 100 matches the percentages reported from CommandExecuted.
                    this.progress.Begin("Play", 100);
                }
                // Progress reporting is switched on only when Initialize found a progress service;
                // cancellation is always supported.
                this.backgroundWorker.WorkerSupportsCancellation = true;
                this.backgroundWorker.WorkerReportsProgress = this.progress != null;
                // RunWorkerAsync returns at once, so the cursor is reset before playback ends. It
                // throws if the worker is still busy, and the catch then ends the progress
                // session.
                this.backgroundWorker.RunWorkerAsync();
            }
            catch
            {
                Tracing.TraceError("Playing failed.");
                if (this.progress != null)
                {
                    this.progress.End();
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void toolStripButtonLoad_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if (this.openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // This handler does not rebuild the list; the list view changes only through
                    // the recorder's ListChanged events.
                    this.recorder.Load(this.openFileDialog.FileName);
                }
            }
            catch
            {
                Tracing.TraceError("Loading the recording {0} failed.", this.openFileDialog.FileName);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a thread-pool thread. An exception from Play ends the worker and is handed
            // to RunWorkerCompleted, which still ends progress.
            this.recorder.Play();
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (this.progress != null)
            {
                this.progress.End();
            }
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (this.progress != null)
            {
                // Runs on the UI thread when RunWorkerAsync was called from it, so the progress
                // service is updated there.
                this.progress.Progress(e.ProgressPercentage);
            }
        }
    }
}
