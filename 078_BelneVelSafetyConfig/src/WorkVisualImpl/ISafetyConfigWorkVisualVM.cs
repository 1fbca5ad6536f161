using System.Windows.Controls;
using BelneVel.AtomsServices.Interfaces.Safety;
using BelneVel.CoreUtil.Logging;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.WorkVisualImpl
{
    public interface ISafetyConfigWorkVisualVM : BelneVel.SafetyConfig.ViewModel.Interfaces.ISafetyConfigBaseVM, BelneVel.Interfaces.Safety.IDynamicSafetyConfigDataAccess
    {
        /// <summary>
        /// Returns a WPF UserControl that hosts the safety editor for this view model.
        /// </summary>
        UserControl CreateEditorWindow();

        /// <summary>
        /// Writes the safety project as a zip archive to the given file path.
        /// </summary>
        void ExportSafetyProjectToZip(string filePath);

        BelneVel.Common.ResourceAccess.IIndexedResourceAccessor WorkVisualResources { get; }

        // We inject the safety config view model to WorkVisual as services because it has some special need for ObjectStore functionality which is only available in WorkVisual
        void ImportMachineDataFromObjectStore();
    }
}
