/*
 * Enumerations naming the mode (none, export or import) and the wizard page shown during file
 * import and export.
 */
namespace BelneVel.MadaConfiguration.WorkVisual.FileImportExport
{
    public enum PageMode
    {
        None,
        Export,
        Import
    }

    public enum PageType
    {
        WizardSelectionPage,
        ControllerSelectionPage,
        SuccessPage
    }
}
