/*
 * Choices for the customer interface type, with Automatic as the zero value, plus discrete and
 * PROFIsafe variants.
 */
namespace Landalia.WorkVisual.Scripting.SafetyConfig
{
    public enum CustomerInterfaceType
    {
        Automatic,
        DiscreteWithOperatingModeOutput,
        DiscreteC5MicroWithJr,
        DiscreteC5MicroWithJrAndOperatingModeOutput,
        ProfisafeWithMedical2ndBrake
    }
}
