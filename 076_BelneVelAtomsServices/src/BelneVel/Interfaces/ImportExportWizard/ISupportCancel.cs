/*
 * Optional capability that reports whether an operation can be cancelled now.
 */
namespace BelneVel.Interfaces.ImportExportWizard
{
    public interface ISupportCancel
    {
        bool CanCancel { get; }
    }
}
