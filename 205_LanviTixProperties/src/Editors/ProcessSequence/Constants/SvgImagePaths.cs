/*
 * Relative paths to the SVG images for processes, actions, conditions and steps, kept as static
 * read-only strings.
 */
namespace LanviTix.Properties.Editors.ProcessSequence.Constants
{
    public static class SvgImagePaths
    {
        public static readonly string Process          = "Properties/Editors/ProcessSequence/Process.svg";
        public static readonly string ProcessAction    = "Properties/Editors/ProcessSequence/ProcessAction.svg";
        public static readonly string ProcessCondition = "Properties/Editors/ProcessSequence/ProcessCondition.svg";
        public static readonly string ProcessStep      = "Properties/Editors/ProcessSequence/ProcessStep.svg";
    }
}
