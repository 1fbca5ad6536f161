namespace BelneVel.Update.Client.Annotations
{
    /// <summary>
    /// Indicates that the value of the marked element could never be <c>null</c>.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method | System.AttributeTargets.Parameter | System.AttributeTargets.Property |
                           System.AttributeTargets.Delegate | System.AttributeTargets.Field | System.AttributeTargets.Event)]
    public sealed class NotNullAttribute : System.Attribute
    {
    }
}
