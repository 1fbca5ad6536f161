/*
 * Builds MessageInfo objects for the service's errors and informational messages, looking up
 * localized text in the assembly's resources and converting Win32 network failures into
 * BackupManagerError codes. The resource key is formed from BackupManager_Error or
 * BackupManager_Info plus the enum name, and the text is filled through a ten-slot argument array;
 * when no resource exists the enum name itself becomes the message. Convert picks an error by
 * combining the native error code with the Context flags describing the action and path that
 * failed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Resources;

using BelneVel.BackupManagerService.Enums;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.BackupManagerService.ErrorHandling {
    public class MessageHelper {
        private const string MessageKeyPrefix = "BackupManager_";

        private const string ModuleName = "BackupManagerService";

        private const string ResourcesNamespace = "BelneVel.BackupManagerService.Properties.Resources";

        private static ResourceManager resourceMan;

        /// <summary>
        /// Creates the ResourceManager on first access and reuses it for every later lookup.
        /// </summary>
        public static ResourceManager CommonResourceManager {
            get {
                if (resourceMan == null) {
                    resourceMan = new ResourceManager(ResourcesNamespace, typeof(MessageHelper).Assembly);
                }
                return resourceMan;
            }
        }

        public static BackupManagerError Convert(Win32Exception exception, Context context) {
            // Any native code not listed below, or a listed code whose context matches no branch,
            // yields NetworkError.
            var back = BackupManagerError.NetworkError;

            switch (exception.NativeErrorCode) {
                case 86:
                case 1326:
                    // Branches are tried in order, so a context carrying both the restore and
                    // backup flags gets the restore credentials error.
                    if ((context & Context.ActionRestore) == Context.ActionRestore) {
                        back = BackupManagerError.RestoreCommonWrongCredentials;

                    } else if ((context & Context.ActionBackup) == Context.ActionBackup) {
                        back = BackupManagerError.BackupCommonWrongCredentials;

                    } else if ((context & Context.ActionRestoreRdc) == Context.ActionRestoreRdc) {
                        back = BackupManagerError.BackupCommonWrongCredentials;
                    }
                    break;

                case 3:
                case 53:
                case 87:
                    // These first three tests need exact equality, so any extra flag makes them
                    // fail; ActionRestore | PathProject plus another bit falls through to the
                    // backup test or stays NetworkError.
                    if (context == (Context.ActionRestore | Context.PathProject)) {
                        back = BackupManagerError.RestoreProjectPathUnknown;

                    } else if (context == (Context.ActionRestore | Context.PathKop)) {
                        back = BackupManagerError.RestoreKopFileDirectoryUnknown;

                    } else if (context == (Context.PathProject | Context.ActionRestoreRdc)) {
                        back = BackupManagerError.RestoreRdcPathUnknown;

                    } else if ((context & Context.ActionBackup) == Context.ActionBackup) {
                        back = BackupManagerError.BackupPathUnknown;

                    }
                    break;

                case 1203:
                    back = BackupManagerError.NetworkNoNetOrBadPath;
                    break;

                case 1219:
                    back = BackupManagerError.NetworkAccessDenied;
                    break;
            }

            return back;
        }

        public static MessageInfo CreateErrorInfo(ExceptionSource exceptionSource, BackupManagerError code, params string[] args) {
            return CreateErrorInfo(exceptionSource, code, null, args);
        }

        public static MessageInfo CreateErrorInfo(ExceptionSource exceptionSource, BackupException buEx) {
            return CreateErrorInfo(exceptionSource, buEx.BackupManagerError, buEx.InnerException, buEx.MessageArguments);
        }

        public static MessageInfo CreateErrorInfo(ExceptionSource exceptionSource, BackupManagerError code, Exception ex, params string[] args) {
            var messageKey = "BackupManager_Error" + code.ToString();

            // Math.Abs stores the number without its sign, so a code with value -12 is reported as
            // 12.
            var messageInfo = new MessageInfo(exceptionSource, Math.Abs((int)code)) {
                MessageKey = messageKey,
                Message = GetMessage(messageKey, code, args),
                MessageResource = MessageHelper.ModuleName,
                MessageArguments = new List<string>(args),
                Sender = typeof(MessageHelper).Assembly.FullName,
            };

            if (ex != null) {
                // The full exception text, including its stack trace, is kept as an item named
                // Exception next to the message.
                messageInfo.ItemList.Add("Exception", ex.ToString());
            }

            return messageInfo;
        }

        public static MessageInfo CreateMessageInfo(ExceptionSource exceptionSource, MessageCode code, params string[] args) {
            return CreateMessageInfo(code, args);
        }

        public static MessageInfo CreateMessageInfo(MessageCode code, params string[] args) {
            var messageKey = "BackupManager_Info" + code.ToString();
            return new MessageInfo(ExceptionSource.ComponentInternal, (int)code) {
                MessageKey = messageKey,
                Message = GetMessage(messageKey, code, args),
                MessageResource = MessageHelper.ModuleName,
                MessageArguments = new List<string>(args),
                Sender = typeof(MessageHelper).Assembly.FullName,
            };
        }


        private static string GetMessage(string key, Enum code, params string[] parameter) {
            // Unfilled slots keep their ?Pn marker, so the text {0} and {1} with the single
            // argument A becomes A and ?P1; more than ten arguments do not fit and CopyTo throws
            // ArgumentException.
            object[] parameterArray = new object[10] { "?P0", "?P1", "?P2", "?P3", "?P4", "?P5", "?P6", "?P7", "?P8", "?P9" };
            if ((parameter != null) && (parameter.Length > 0)) {
                parameter.CopyTo(parameterArray, 0);
            }

            // GetString looks the key up for the current UI culture and falls back to the neutral
            // resources.
            var message = CommonResourceManager.GetString(key);
            message = null != message ? string.Format(CultureInfo.InvariantCulture, message, parameterArray) : code.ToString();
            return message;
        }
    }
}
