/*
 * Outcomes of validation: success, warning or error, numbered 0 to 2 in that order.
 */
namespace LanviTix.Properties
{
    public enum ValidationStatus
    {
        Success,
        Warning,
        Error
    }
}
