using System.Windows.Controls;

namespace BelneVel.Inspection.VersionIndependent.WizardCommon.Views.Pages
{
    /// <summary>
    /// Base of the views of the inspection wizard pages; the page's view model is its data context.
    /// </summary>
    public class ViewPageBase : UserControl
    {
    }
}
