/*
 * Three edit modes for a grid text box: standard, enum value, and double value with unit.
 */
namespace BelneVel.SafetyConfig.WorkVisualView
{
    public enum EditGridTextBoxMode
    {
        Standard,
        EnumValue,
        DoubleValueUnit
    }
}
