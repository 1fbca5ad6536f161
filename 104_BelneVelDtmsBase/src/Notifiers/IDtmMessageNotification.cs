using System.Diagnostics.CodeAnalysis;

namespace BelneVel.Dtms.Base.Notifiers
{
    /// <summary>
    /// Each severity has two overloads; a call with only messageResource binds to the one-argument
    /// form, not to the params form with empty args.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1615:ElementReturnValueMustBeDocumented", Justification = "Bla.")]
    public interface IDtmMessageNotification
    {
        /// <summary>
        /// Will generate an Information messageType message container in DtmErrorLogger
        /// </summary>
        void NotifyInfo(string messageResource);

        /// <summary>
        /// Will generate an Information messageType message container in DtmErrorLogger
        /// </summary>
        void NotifyInfo(string messageResource, params object[] args);

        /// <summary>
        /// Will generate an Warning messageType message container in DtmErrorLogger
        /// </summary>
        void NotifyWarning(string messageResource);

        /// <summary>
        /// Will generate an Warning messageType message container in DtmErrorLogger
        /// </summary>
        void NotifyWarning(string messageResource, params object[] args);

        /// <summary>
        /// Will generate an Error messageType message container in DtmErrorLogger
        /// </summary>
        void NotifyError(string messageResource);

        /// <summary>
        /// Will generate an Error messageType message container in DtmErrorLogger
        /// </summary>
        void NotifyError(string messageResource, params object[] args);
    }
}
