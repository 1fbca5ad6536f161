/*
 * One import or export format run as paged wizard steps. It supplies the current page control and
 * whether Next, Previous and Finish are available, and StateChanged tells a host to read these
 * again.
 */
using System;
using System.Windows.Forms;

namespace BelneVel.Interfaces.ImportExportWizard
{
    public interface IImportExportFilter
    {
        event EventHandler StateChanged;

        bool CanDoFinish { get; }

        bool CanDoNext { get; }

        bool CanDoPrevious { get; }

        Control CurrentPage { get; }

        string FormatName { get; }

        bool IsFinished { get; }

        bool IsLastPage { get; }

        object[] Parameters { get; set; }

        ImportExportPrecondition Precondition { get; }

        void Cancel();

        void Close();

        void Finish();

        void NextPage();

        void PreviousPage();
    }
}
