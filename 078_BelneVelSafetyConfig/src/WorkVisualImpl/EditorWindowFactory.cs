/*
 * Picks which editor window class to build from the runtime type of the safety view model and sets
 * that model as the window's DataContext.
 */
using BelneVel.Common.ViewModel;
using BelneVel.SafetyConfig.ViewModel;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.WorkVisualView;

namespace BelneVel.SafetyConfig.WorkVisualImpl
{
    /// <summary>
    /// Factory class to create the editor windows
    /// </summary>
    public static class EditorWindowFactory
    {
        internal static WPFViewBase CreateEditorWindow(ISafetyConfigWorkVisualVM viewModel)
        {           
            // Cases are tested in order and the first matching type wins. A null view model
            // matches no type pattern and falls to the default case, which also yields a plain
            // EditorWindow.
            switch (viewModel)
            {
                case SafetyConfigBaseVM safetyConfigBaseVM:
                    return new EditorWindow() { DataContext = viewModel };                
                case SafetyConfigBaseVM82 safetyConfigBaseVM82:
                    return new EditorWindow82() { DataContext = viewModel };               
                case SafetyConfigBaseVM83 safetyConfigBaseVM83:
                    return new EditorWindow83() { DataContext = viewModel };         
                default:
                    return new EditorWindow() { DataContext = viewModel };
            }
        }
    }
}
