/*
 * Holds the bindable state of a progress bar: its minimum, maximum and current value, its caption
 * text, and a settable cancel request flag.
 */
namespace BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels
{
    public interface IProgressViewModel
    {
        bool IsCancelRequested { get; set; }

        string ProgressbarText { get; set; }

        int ProgressMaximum { get; set; }

        int ProgressMinimum { get; set; }

        int ProgressValue { get; set; }
    }
}
