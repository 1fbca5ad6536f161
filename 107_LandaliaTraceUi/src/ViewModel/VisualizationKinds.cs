/*
 * Two visualization kinds are defined: Simple and Ranges.
 */
namespace Landalia.Trace.Ui.ViewModel
{
    public enum VisualizationKinds
    {
        Simple,
        Ranges,
    }
}
