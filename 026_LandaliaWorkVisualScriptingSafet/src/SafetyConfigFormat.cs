/*
 * Safety configuration file formats, XML and SCG.
 */
namespace Landalia.WorkVisual.Scripting.SafetyConfig
{
    public enum SafetyConfigFormat
    {
        Xml,
        Scg,
    }
}
