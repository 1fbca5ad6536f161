namespace BelneVel.CoreUtil.Logging
{
    using BelneVel.CoreUtil.ExceptionHandling;

    /// <summary>
    /// Writes translated messages of one resource table to one category.
    /// </summary>
    public interface IMessageLogger
    {
        string MessageResource { get; }

        void AddError(string messageKey, params object[] args);

        void AddError(LocalizableException exception);

        void AddWarning(string messageKey, params object[] args);

        void AddInfo(string messageKey, params object[] args);
    }
}
