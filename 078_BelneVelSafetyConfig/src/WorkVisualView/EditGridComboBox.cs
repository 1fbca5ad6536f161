/*
 * Adds no members to the edit grid cell; only its type sets combo box cells apart.
 */
namespace BelneVel.SafetyConfig.WorkVisualView
{
    public class EditGridComboBox : EditGridCellControl
    {
    }
}
