namespace BelneVel.PartialProjectHandler.IoOffset.Enums
{
    /// <summary>
    /// Represents the severity of errors associated with index management.
    /// </summary>
    /// <remarks>
    /// These values indicate different levels of error related to index handling.
    /// <see cref="NoError "> represents successful index operations.</see>
    /// <see cref="SourceWarning"> indicates potential issues with the source index (which is affected by the conflict).</see>
    /// <see cref="TargetWarning "> denotes potential problems with the target index (which is considered to change index by the conflict-fixing process.).</see>
    /// <see cref="Error "> signifies significant errors that needs to be addressed immediately</see>
    /// </remarks>
    public enum ErrorLevel
	{
        /// <summary>
        /// No error.
        /// </summary>
		[IconName("pack://application:,,,/BelneVel.Controls;component/Resources/Success.ico")]
		NoError,

        /// <summary>
        /// Warning with the affected index.
        /// </summary>
		[IconName("pack://application:,,,/BelneVel.Controls;component/Resources/Warning.ico")]
		SourceWarning,

        /// <summary>
        /// Warning with the index to be changed.
        /// </summary>
		[IconName("pack://application:,,,/BelneVel.Controls;component/Resources/Warning.ico")]
		TargetWarning,

        /// <summary>
        /// Error occurred and must be resolved immediately.
        /// </summary>
		[IconName("pack://application:,,,/BelneVel.Controls;component/Resources/Error.ico")]
		Error,
	}
}
