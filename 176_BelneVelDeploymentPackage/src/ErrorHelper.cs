/*
 * Builds installer error descriptions and exceptions from error codes, taking message text from a
 * resource table that lives in the assembly defining IDeviceInfoService. Each CreateException
 * overload ends in the five-argument one, which wraps the MessageInfo built by CreateErrorInfo in
 * an InstallerException together with an optional manifest. The formatted message and the stored
 * MessageKey both use the prefix "KrcInstaller_Error" followed by the ErrorCode name, so they
 * refer to the same resource entry. Option errors are first translated to an ErrorCode by
 * GetErrorCode before going down the same path.
 */
namespace BelneVel.DeploymentPackage
{
    using System;
    using System.Collections.Generic;
    using System.Resources;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.OptionHandling.Contracts;
    using BelneVel.Contracts.DeviceInfoService;
    using BelneVel.CoreUtil.ExceptionHandling;
    using BelneVel.DeploymentPackage.Installer;

    public class ErrorHelper
    {
        /// <summary>
        /// Created on the first read of CommonResourceManager and reused for every later lookup.
        /// </summary>
        private static ResourceManager resourceMan;

        public static ResourceManager CommonResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    // This base name is the same string written to MessageResource in
                    // CreateErrorInfo, so a receiver of the MessageInfo can look the key up in
                    // this table again.
                    resourceMan = new ResourceManager("BelneVel.Contracts.OnlineServices.Common", typeof(IDeviceInfoService).Assembly);
                }

                return resourceMan;
            }
        }

        public static MessageInfo CreateErrorInfo(ExceptionSource exceptionSource, ErrorCode code, params string[] args)
        {
            // An explicit null for args becomes an empty array, because CreateErrorInfo copies
            // args into a new List and formats with them.
            return CreateErrorInfo(exceptionSource, code, null, args ?? new string[] { });
        }

        public static MessageInfo CreateErrorInfo(ExceptionSource exceptionSource, ErrorCode code, Exception ex, params string[] args)
        {
            // The ErrorCode is stored as its integer value; the message is formatted here, while
            // the key and arguments are also kept so the text can be rebuilt elsewhere.
            var errorInfo = new MessageInfo(exceptionSource, (int)code)
            {
                Message = GetErrorMessage(code, args),
                MessageKey = "KrcInstaller_Error" + code.ToString(),
                MessageResource = "BelneVel.Contracts.OnlineServices.Common",
                MessageArguments = new List<string>(args),
                Sender = typeof(ErrorHelper).Assembly.FullName
            };

            if (ex != null)
            {
                // The full exception text, including its stack trace, is stored under the key
                // "Exception" rather than as an inner exception.
                errorInfo.ItemList.Add("Exception", ex.ToString());
            }

            return errorInfo;
        }

        /// <summary>
        /// Unlike the other overloads, parameters is not params, so callers must pass an array; no
        /// manifest and no inner exception are attached.
        /// </summary>
        public static InstallerException CreateException(ExceptionSource exceptionSource, ErrorCode code, string[] parameters)
        {
            return CreateException(exceptionSource, code, null, null, parameters);
        }

        public static InstallerException CreateException(ExceptionSource exceptionSource, ErrorCode code, ExternalFileManifest elementManifest, params string[] args)
        {
            return CreateException(exceptionSource, code, elementManifest, null, args);
        }

        public static InstallerException CreateException(ExceptionSource exceptionSource, ErrorCode code, ExternalFileManifest elementManifest, Exception innerException, params string[] args)
        {
            // Null args are replaced by an empty array before reaching CreateErrorInfo, which
            // copies them into a List.
            return new InstallerException(CreateErrorInfo(exceptionSource, code, innerException, args ?? new string[] { }), elementManifest);
        }

        public static InstallerException CreateException(OptionError errorOptionInstruction)
        {
            var code = GetErrorCode(errorOptionInstruction.OptionErrorType);
            // The formatter's arguments are reused unchanged as the message arguments, and no
            // manifest is attached.
            return CreateException(ExceptionSource.Option, code, null, errorOptionInstruction.MessageFormatter.Arguments);
        }

        private static ErrorCode GetErrorCode(OptionErrorType messageType)
        {
            switch (messageType)
            {
                case OptionErrorType.MissingCatalog:
                    {
                        return ErrorCode.MissingCatalogError;
                    }

                case OptionErrorType.IsIncompatible:
                    {
                        return ErrorCode.OptionIsIncompatibleError;
                    }

                case OptionErrorType.IsExplicitIncompatible:
                    {
                        return ErrorCode.OptionIsExplicitIncompatibleError;
                    }

                case OptionErrorType.KrcVersionIsIncompatible:
                    {
                        return ErrorCode.KrcVersionIncompatibleToOptionError;
                    }

                case OptionErrorType.IncompatibleWithCurrentControllerType:
                    {
                        return ErrorCode.ControllerTypeIsIncompatibleError;
                    }

                case OptionErrorType.DependentOptionDowngradesAreNotAllowed:
                    {
                        return ErrorCode.DependentOptionDowngradeIsNotAllowed;
                    }

                case OptionErrorType.OriginOptionDowngradesAreNotAllowed:
                    {
                        return ErrorCode.OriginOptionDowngradeIsNotAllowed;
                    }

                case OptionErrorType.DependentOptionIsIncompatible:
                    {
                        return ErrorCode.DependentOptionIsIncompatible;
                    }

                case OptionErrorType.DependentOptionIsStillInstalled:
                    {
                        return ErrorCode.DependentOptionIsStillInstalled;
                    }

                case OptionErrorType.UnableToInstallAsEitherDependentOptionMissing:
                    {
                        return ErrorCode.UnableToInstallOptionBecauseEitherDependentOptionMissing;
                    }

                case OptionErrorType.UnableToInstallAsXorDependentOptionIsInstalled:
                    {
                        return ErrorCode.UnableToInstallOptionBecauseXorOptionDependencyViolation;
                    }

                case OptionErrorType.UnableToInstallAsParentOptionXorDependentOptionIsInstalled:
                    {
                        return ErrorCode.UnableToInstallParentOptionBecauseXorOptionDependencyViolation;
                    }

                case OptionErrorType.CyclicDependenciesFound:
                    {
                        return ErrorCode.CyclicDependenciesFound;
                    }

                // Any OptionErrorType without a case above throws, so a new member of that enum
                // needs its own mapping here.
                default: throw new System.ComponentModel.InvalidEnumArgumentException("messageType", (int) messageType, typeof(OptionErrorType));
            }
        }

        private static string GetErrorMessage(ErrorCode code, params string[] parameter)
        {
            // Ten fallback values fill format slots {0} to {9}; supplied arguments overwrite them
            // from index 0, so args {"A","B"} become {"A","B","?P2",...,"?P9"} and an unfilled
            // slot shows as "?Pn". More than ten arguments make CopyTo throw.
            object[] parameters = { "?P0", "?P1", "?P2", "?P3", "?P4", "?P5", "?P6", "?P7", "?P8", "?P9" };

            if (parameter != null && parameter.Length > 0)
            {
                parameter.CopyTo(parameters, 0);
            }

            String errorMessage = CommonResourceManager.GetString("KrcInstaller_Error" + code.ToString());
            // If the resource has no entry for this code, the code's name is returned as is;
            // otherwise the text is formatted with the current UI culture.
            errorMessage = errorMessage != null ? String.Format(System.Globalization.CultureInfo.CurrentUICulture, errorMessage, parameters) : code.ToString();

            return errorMessage;
        }
    }
}
