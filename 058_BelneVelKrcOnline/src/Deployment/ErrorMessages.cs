/*
 * Builds localized error and progress messages for deployment. CreateErrorInfo packs an error
 * code, its resource key and its arguments into a MessageInfo, and adds the device description,
 * the exception text and the device id. CreateException wraps that MessageInfo in a
 * DeploymentException. The GetTranslated methods resolve keys through CommonResourceService or the
 * contracts resource manager and fill placeholders through FormatMessage. CommonResourceService
 * must be set before errors are created or translated, and each translation first copies
 * CurrentUiCulture onto the current thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using Syritia.Components;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.OnlineServicesFacade;

namespace BelneVel.KrcOnline.Deployment
{
    internal class ErrorMessages
    {
        #region Fields

        public static ICommonResourceService2 CommonResourceService { get; set; }
        private static CultureInfo currentUiCulture;

        #endregion


        public static CultureInfo CurrentUiCulture
        {
            get
            {
                // Falls back to the thread's UI culture while no culture has been set; assigning
                // null restores that fallback.
                return currentUiCulture ?? Thread.CurrentThread.CurrentUICulture;
            }
            set
            {
                currentUiCulture = value;
            }
        }

        #region Methods

        public static MessageInfo CreateErrorInfo(ExceptionSource exceptionSource, ErrorCode code, DeviceInfo target, Exception ex, params string[] args)
        {
            // Message is translated at creation time under CurrentUiCulture, while MessageKey and
            // MessageResource let the text be looked up again later, possibly under another
            // culture.
            MessageInfo messageInfo = new MessageInfo(exceptionSource, (int)code)
            {
                Message = GetTranslatedErrorMessage(code, args),
                MessageKey = GetResourceKey(code),
                MessageResource = "BelneVel.KrcOnline.Common",
                MessageArguments = new List<string>(args),
                Sender = typeof(ErrorMessages).Assembly.FullName,
            };

            FullDeviceInfo fullDeviceInfo = target as FullDeviceInfo;
            if (fullDeviceInfo != null)
            {
                // The device description is appended after the caller's arguments, so it takes the
                // next placeholder index; with two args it fills {2}. It is added after Message
                // was formatted, so only a later re-translation sees it.
                messageInfo.MessageArguments.Add(fullDeviceInfo.HostName + " (" + fullDeviceInfo.BaseAddress + ")");
            }
            if (ex != null)
            {
                messageInfo.ItemList.Add("Exception", ex.ToString());
            }
            if (target != null)
            {
                messageInfo.ItemList.Add("TargetDeviceID", target.Id);
            }

            return messageInfo;
        }

        public static DeploymentException CreateException(ExceptionSource exceptionSource, ErrorCode code, FullDeviceInfo target, params string[] args)
        {
            return CreateException(exceptionSource, code, target, null, args);
        }

        public static DeploymentException CreateException(ExceptionSource exceptionSource, ErrorCode code, FullDeviceInfo target, Exception innerException, params string[] args)
        {
            return new DeploymentException(CreateErrorInfo(exceptionSource, code, target, innerException, args));
        }

        public static string GetResourceKey(ErrorCode code)
        {
            return "KrcOnline.Error" + code.ToString();
        }

        public static string GetResourceKey(InfoCode code)
        {
            return "KrcOnline.Info" + code.ToString();
        }

        internal static string GetTranslatedErrorMessage(MessageInfo messageInfo, FullDeviceInfo targetDevice)
        {
            Thread.CurrentThread.CurrentUICulture = CurrentUiCulture;
     
            if (messageInfo == null)
            {
                throw new ArgumentNullException("messageInfo");
            }

            string message;

            // Without a key the stored Message is returned as is, with no formatting.
            if (string.IsNullOrEmpty(messageInfo.MessageKey))
            {
                message = messageInfo.Message;
            }
            else
            {
                message = string.IsNullOrEmpty(messageInfo.MessageResource) ? CommonResourceService.GetString(messageInfo.MessageKey) : CommonResourceService.GetString(messageInfo.MessageKey + "@" + messageInfo.MessageResource);

                // Stored arguments take precedence; the device Name fills {0} only when there are
                // none.
                if (messageInfo.MessageArguments != null && messageInfo.MessageArguments.Count > 0)
                {
                    message = FormatMessage(message, messageInfo.MessageArguments.ToArray());
                }
                else if (targetDevice != null)
                {
                    message = FormatMessage(message, new string[] { targetDevice.Name });
                }
            }
            return message;
        }

        internal static string GetTranslatedErrorMessage(LocalizableException ex)
        {
            if (ex == null)
            {
                throw new ArgumentNullException("ex");
            }
            // Only an OnlineServiceFaultException supplies a target device; for other exceptions
            // the device name fallback is not used.
            return GetTranslatedErrorMessage(ex.Error, (ex as OnlineServiceFaultException)?.TargetDevice);
        }

        internal static string GetTranslatedProgressMessage(ProgressKey progressKey, string[] progressParameter)
        {
            Thread.CurrentThread.CurrentUICulture = CurrentUiCulture;

            // The enum name is the result when the resource string is missing or formatting fails;
            // a formatting failure is logged, not rethrown.
            string result = progressKey.ToString();
            string text = Contracts.Properties.Resources.ResourceManager.GetString(progressKey.ToString());
            try
            {
                if (text != null)
                {
                    result = FormatMessage(text, progressParameter);
                }
            }
            catch (Exception ex)
            {
                new DebugLogger("BelneVel.Online", 0, TraceEventType.Error, "KrcOnline", -1).WriteException(ex);
            }
            return result;
        }

        private static string FormatMessage(string format, string[] parameter)
        {
            // Unfilled placeholders show as "?P?n" instead of throwing; with parameter {"A"}, "{0}
            // {1}" becomes "A ?P?1". More than ten parameters make CopyTo throw, and a format
            // index above 9 makes string.Format throw.
            object[] args = new object[]
            {
                "?P?0",
                "?P?1",
                "?P?2",
                "?P?3",
                "?P?4",
                "?P?5",
                "?P?6",
                "?P?7",
                "?P?8",
                "?P?9"
            };
            if (parameter != null && parameter.Length != 0)
            {
                parameter.CopyTo(args, 0);
            }
            return string.Format(format, args);
        }

        private static string GetTranslatedErrorMessage(ErrorCode code, params string[] parameter)
        {
            // The device description is not part of this formatting, because CreateErrorInfo adds
            // it to the arguments only after this call returns.
            Thread.CurrentThread.CurrentUICulture = CurrentUiCulture;  
            // This uses the same key as the MessageKey that CreateErrorInfo stores.
            return FormatMessage(CommonResourceService.GetString(GetResourceKey(code) + "@BelneVel.KrcOnline.Common"), parameter);
        }

        #endregion 
    }
}
