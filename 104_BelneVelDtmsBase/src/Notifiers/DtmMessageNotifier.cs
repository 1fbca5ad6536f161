/*
 * Turns resource keys into text through the owner and routes the result by severity. All keyed
 * overloads funnel into Notify after Localize. Exceptions take a separate path: they are not
 * localized, the logger gets the whole exception, and the container gets only its message. Every
 * path to the container goes through SendToContainer, so containers without DTM events just get
 * nothing.
 */
using System;
using System.Diagnostics;
using BelneVel.CoreUtil.Logging;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Invokation;
using Jigfdt.Fdt100;

namespace BelneVel.Dtms.Base.Notifiers
{
    /// <summary>
    /// Reports messages of a DTM: the resource text in the DTM's culture goes to the debug log
    /// and, for warnings and errors, to the container's error messages.
    /// </summary>
    public sealed class DtmMessageNotifier : IDtmMessageNotification, IExceptionLogger
    {
        private const string Category = "Dtm";

        private readonly IDtmBase owner;

        public DtmMessageNotifier(IDtmBase owner)
        {
            this.owner = owner;
        }

        public void NotifyInfo(string messageResource)
        {
            Notify(TraceEventType.Information, Localize(messageResource));
        }

        public void NotifyInfo(string messageResource, params object[] args)
        {
            Notify(TraceEventType.Information, Localize(messageResource, args));
        }

        public void NotifyWarning(string messageResource)
        {
            Notify(TraceEventType.Warning, Localize(messageResource));
        }

        public void NotifyWarning(string messageResource, params object[] args)
        {
            Notify(TraceEventType.Warning, Localize(messageResource, args));
        }

        public void NotifyError(string messageResource)
        {
            Notify(TraceEventType.Error, Localize(messageResource));
        }

        public void NotifyError(string messageResource, params object[] args)
        {
            Notify(TraceEventType.Error, Localize(messageResource, args));
        }

        public void NotifyError(Exception exception)
        {
            DebugLogger.WriteError(Category, exception);
            // Exceptions reach the container whatever their kind, because this path bypasses the
            // severity check in Notify.
            SendToContainer(exception.Message);
        }

        private string Localize(string messageResource)
        {
            // When the owner has no text for a key, the key itself is used, so the message is
            // never null for a non-null key.
            return owner.GetLocalizedString(messageResource) ?? messageResource;
        }

        private string Localize(string messageResource, object[] args)
        {
            string text = Localize(messageResource);
            // Without arguments the text is not formatted, so braces in it stay as written. With
            // arguments, "Slot {0}" and 3 give "Slot 3", formatted in the owner's current culture.
            return args == null || args.Length == 0 ? text : string.Format(owner.CurrentCulture, text, args);
        }

        private void Notify(TraceEventType severity, string message)
        {
            DebugLogger.Write(Category, message, 0, severity, owner.SystemTag);
            // Information messages stay in the debug log only.
            if (severity != TraceEventType.Information)
                SendToContainer(message);
        }

        private void SendToContainer(string message)
        {
            // A container without IDtmEvents gets no message, and the text then exists only in the
            // log.
            var events = owner.Container as IDtmEvents;
            if (events != null)
                events.OnErrorMessage(owner.SystemTag, message);
        }
    }
}
