/*
 * Adds no members to the edit grid cell; only its type sets text block cells apart.
 */
namespace BelneVel.SafetyConfig.WorkVisualView
{
    public class EditGridTextBlock : EditGridCellControl
    {
    }
}
