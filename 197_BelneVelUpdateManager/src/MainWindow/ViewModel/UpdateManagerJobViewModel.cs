/*
 * Extends the shared update-job view model with display values for one job and a command that
 * opens a selected result file. The command reads the selected file from the job into a stream. It
 * then hands the stream to the injected writer, together with the injected folder strategy, and
 * opens the written file with its associated program. If the file has no associated program, the
 * Open With dialog is shown. The two constructors differ only in whether a dispatcher is passed to
 * the base class.
 */
using System.IO;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Update.Client;
using BelneVel.Update.Core;
using BelneVel.Update.Core.ResultFiles;
using BelneVel.Update.UiBase;
using BelneVel.Update.UiBase.ViewModels;
using RelayCommand = BelneVel.Update.UiBase.RelayCommand;
using BelneVel.UpdateManager.MainWindow.ViewModel.ResultFileWriter;

namespace BelneVel.UpdateManager.MainWindow.ViewModel
{
    public class UpdateManagerJobViewModel : UpdateJobViewModel
    {
        private readonly IResultFileWriter resultFileWriter;
        private readonly IResultWriterStrategy resultWriterStrategy;

        /// <summary>
        /// Both writer dependencies are required, and a null one throws before the command is
        /// created.
        /// </summary>
        public UpdateManagerJobViewModel(
            IUpdateJob job,
            IUpdateClient client,
            [NotNull] IResultFileWriter resultFileWriter,
            [NotNull] IResultWriterStrategy resultWriterStrategy)
            : base(job, client)
        {
            if (resultFileWriter == null)
            {
                throw new System.ArgumentNullException(nameof(resultFileWriter));
            }

            if (resultWriterStrategy == null)
            {
                throw new System.ArgumentNullException(nameof(resultWriterStrategy));
            }

            this.resultFileWriter = resultFileWriter;
            this.resultWriterStrategy = resultWriterStrategy;
            this.OpenFileCommand = new RelayCommand(this.OpenFile);
        }

        public UpdateManagerJobViewModel(
            IUpdateJob job,
            IUpdateClient client,
            IDispatcher dispatcher,
            [NotNull] IResultFileWriter resultFileWriter,
            [NotNull] IResultWriterStrategy resultWriterStrategy)
            : base(job, client, dispatcher)
        {
            if (resultFileWriter == null)
            {
                throw new System.ArgumentNullException(nameof(resultFileWriter));
            }

            if (resultWriterStrategy == null)
            {
                throw new System.ArgumentNullException(nameof(resultWriterStrategy));
            }

            this.resultFileWriter = resultFileWriter;
            this.resultWriterStrategy = resultWriterStrategy;
            this.OpenFileCommand = new RelayCommand(this.OpenFile);
        }

        /// <summary>
        /// The "g" format is the current culture's short date with short time, applied after
        /// converting CreationDate to local time.
        /// </summary>
        public string CreationDateString => string.Format("{0:g}", base.CreationDate.ToLocalTime());

        [UsedImplicitly]
        public ICommand OpenFileCommand { get; }

        public string RolloutName
        {
            get
            {
                string name;
                // A resource text is used when the instruction set has no attributes or no "Name"
                // entry.
                return this.InstructionSet.Attributes != null &&
                    this.InstructionSet.Attributes.TryGetValue("Name", out name)
                    ? name
                    : CommonResources.UpdateManager_UpdateJobViewModel_NoRolloutName;
            }
        }

        /// <summary>
        /// OpenFile reads this property, and while it is null the command does nothing.
        /// </summary>
        [UsedImplicitly]
        public ResultFileViewModel SelectedFile { get; set; }

        public UpdateJobType UpdateType => base.UpdateJob.UpdateType;

        public void Cancel()
        {
            // Cancellation is requested only while the job is active.
            if (base.UpdateJob.IsActive)
            {
                UpdateJob.RequestCancel();
            }
        }

        private static bool TryGetStream(out MemoryStream stream, IResultFile file)
        {
            // Success is reported whenever OpenRead does not throw. Service errors and any other
            // exception are logged and give false with a null stream.
            try
            {
                stream = file.OpenRead() as MemoryStream;
                return true;
            }
            catch (InternalServerErrorException exception)
            {
                DebugLogger.WriteError("OpenLogFile", "Error occurred in UpdateService", 123);
                DebugLogger.WriteError("OpenLogFile", exception);
            }
            catch (System.Exception e)
            {
                DebugLogger.WriteError("OpenLogFile", "An unknown error occured while opening the log file", 123);
                DebugLogger.WriteError(e);
            }

            stream = default(MemoryStream);
            return false;
        }

        private void OpenFile(object obj)
        {
            if (this.SelectedFile == null)
            {
                return;
            }

            MemoryStream stream;
            if (!TryGetStream(out stream, this.SelectedFile.ResultFile))
            {
                return;
            }

            // The strategy is assigned on every call, just before writing, so WriteToFile places
            // the file in this view model's chosen folder.
            this.resultFileWriter.ResultWriterStrategy = this.resultWriterStrategy;
            string fileName = this.resultFileWriter.WriteToFile(stream, this.SelectedFile.Name);
            // Passes the path returned by the writer to the string overload, which opens it.
            this.OpenFile(fileName);
        }

        private void OpenFile(string fileName)
        {
            // If the written file does not exist, only an info message is logged and nothing is
            // opened.
            if (System.IO.File.Exists(fileName))
            {
                try
                {
                    // Starting a file path goes through its shell file association. A
                    // Win32Exception is treated as meaning no associated program, and the rundll32
                    // call then shows the Windows Open With dialog for the file.
                    System.Diagnostics.Process.Start(fileName);
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    DebugLogger.WriteInfo("OpenLogFile", "Default application not found", 123);
                    System.Diagnostics.Process.Start("rundll32.exe", "shell32.dll, OpenAs_RunDLL " + fileName);
                }

                return;
            }

            DebugLogger.WriteInfo("OpenLogFile", "The log file is still being downloaded.", 1234);
        }
    }
}
