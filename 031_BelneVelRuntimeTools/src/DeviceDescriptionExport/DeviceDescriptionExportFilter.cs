/*
 * Drives a one-page export wizard through the IImportExportFilter members. NextPage shows the
 * target-file page; Finish walks the DTM tree of the FDT project, gathers device description files
 * by name and writes them to the zip file named on that page. The state lives in currentPage and
 * finished. Every change to either of them, or to the target file, raises StateChanged so the host
 * can query CanDoNext, CanDoFinish and the other flags again. The static collect and write steps
 * take all their inputs as arguments.
 */
namespace BelneVel.RuntimeTools.DeviceDescriptionExport
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    using Syritia.Fdt.Container;
    using BelneVel.CoreUtil.IO.Compression.Zip;
    using BelneVel.Dtms.Common.Interfaces.Common;
    using BelneVel.Interfaces.ImportExportWizard;

    /// <summary>
    /// Export wizard "Device descriptions": one page asks for the target zip file; Finish collects the
    /// device description files of every DTM of the FDT project (depth first, the first file of a name
    /// wins, names compared ignoring case) and writes them into that zip file.
    /// </summary>
    public class DeviceDescriptionExportFilter : IImportExportFilter
    {
        private readonly RuntimeToolsComponent component;
        /// <summary>
        /// Created once in the constructor and shown again after every Cancel and NextPage; Close
        /// disposes it.
        /// </summary>
        private readonly DeviceDescriptionExportPage page;
        /// <summary>
        /// Null before NextPage and after Cancel, otherwise the page; CanDoNext, CanDoFinish and
        /// IsLastPage are all derived from it.
        /// </summary>
        private Control currentPage;
        private bool finished;

        public DeviceDescriptionExportFilter(RuntimeToolsComponent component)
        {
            this.component = component ?? throw new ArgumentNullException(nameof(component));
            this.page = new DeviceDescriptionExportPage();
            this.page.TargetFileChanged += (sender, e) => this.OnStateChanged();
        }

        public event EventHandler StateChanged;

        /// <summary>
        /// Finish needs the page on screen, no finish yet, and a non-blank target file. Clearing
        /// the text box raises TargetFileChanged and then StateChanged, and this turns false.
        /// </summary>
        public bool CanDoFinish => this.currentPage != null && !this.finished && !string.IsNullOrWhiteSpace(this.page.TargetFile);

        /// <summary>
        /// Only the starting state allows Next; there is a single page, so after NextPage, Next is
        /// off and IsLastPage is on.
        /// </summary>
        public bool CanDoNext => this.currentPage == null && !this.finished;

        public bool CanDoPrevious => false;

        public Control CurrentPage => this.currentPage;

        public string FormatName => "Device descriptions (*.zip)";

        public bool IsFinished => this.finished;

        public bool IsLastPage => this.currentPage != null;

        public object[] Parameters { get; set; }

        public ImportExportPrecondition Precondition => ImportExportPrecondition.ProjectOpen;

        public void Cancel()
        {
            // Cancel only takes the page away; finished and the page's text are kept.
            this.currentPage = null;
            this.OnStateChanged();
        }

        public void Close()
        {
            this.page.Dispose();
        }

        public void Finish()
        {
            // With no container or no project, CollectDeviceDescriptions receives null and returns
            // an empty dictionary, so Write gets no files to add.
            var files = CollectDeviceDescriptions(this.component.FdtContainer?.Project);
            // An exception from Write propagates before finished is set, so Finish stays available
            // for another try.
            Write(files, this.page.TargetFile);
            this.finished = true;
            this.OnStateChanged();
        }

        public void NextPage()
        {
            if (this.currentPage == null)
            {
                this.currentPage = this.page;
                this.OnStateChanged();
            }
        }

        public void PreviousPage()
        {
        }

        /// <summary>
        /// The device description files of all DTMs below <paramref name="project"/>, by file name.
        /// </summary>
        internal static IDictionary<string, byte[]> CollectDeviceDescriptions(IProject project)
        {
            // Names are compared ignoring case under the current culture, so 'Dev.xml' and
            // 'DEV.XML' count as one file.
            var allFiles = new Dictionary<string, byte[]>(StringComparer.CurrentCultureIgnoreCase);
            if (project == null)
            {
                return allFiles;
            }

            // Pushing the top-level DTMs in reverse leaves the first one on top, and children are
            // pushed reversed as well, so pops run in pre-order. For a project [A, B] where A has
            // children [A1, A2], the order is A, A1, A2, B.
            var stack = new Stack<IDtmProxy>(project.Children.OfType<IDtmProxy>().Reverse());
            while (stack.Count != 0)
            {
                var current = stack.Pop();
                foreach (var child in current.DtmChildren.Reverse())
                {
                    stack.Push(child);
                }

                // Children were pushed before this check, so a DTM that does not implement
                // IExportsDeviceDescription adds no files but its subtree is still visited.
                if (current.EncapsulatedObject is IExportsDeviceDescription exports)
                {
                    for (int i = 0; i < exports.GetNumberOfFiles(); i++)
                    {
                        // A file is taken only when GetFile reports success and no DTM earlier in
                        // the visit order gave the same name, so the first one wins; null content
                        // is stored as an empty array.
                        if (exports.GetFile(i, out string fileName, out byte[] content) && !allFiles.ContainsKey(fileName))
                        {
                            allFiles.Add(fileName, content ?? new byte[0]);
                        }
                    }
                }
            }

            return allFiles;
        }

        /// <summary>
        /// Writes the files into a new zip file <paramref name="targetFile"/> (an existing one is replaced).
        /// </summary>
        internal static void Write(IDictionary<string, byte[]> files, string targetFile)
        {
            // The read-only attribute is cleared first because File.Delete throws on a read-only
            // file.
            if (File.Exists(targetFile))
            {
                File.SetAttributes(targetFile, FileAttributes.Normal);
                File.Delete(targetFile);
            }

            using (var zip = new ZipFile(targetFile))
            {
                foreach (var pair in files)
                {
                    // Backslashes become forward slashes, the separator zip entry names use, so
                    // subfolder names stay paths inside the archive.
                    zip.AddEntry(pair.Key.Replace('\\', '/'), pair.Value);
                }

                zip.Save();
            }
        }

        private void OnStateChanged()
        {
            this.StateChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
