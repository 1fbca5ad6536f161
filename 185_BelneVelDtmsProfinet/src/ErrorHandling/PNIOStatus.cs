/*
 * Turns the fields of a ResponseError into readable text for the error decode, the category and
 * error code 1. The constructor runs TranslateProfinetError once. That method splits the code-1
 * byte into a class nibble and a code nibble. Only for the read/write decode does it call
 * SetErrorClass, which picks a category and runs one of the per-class code lookups. Each lookup
 * returns its value as object, and the translation keeps that value's ToString text, so the text
 * properties are fixed once construction ends. An unmapped class raises NotSupportedException out
 * of the constructor, and callers must expect it.
 */
using System;

using BelneVel.Dtms.Common.Xml.FDTProfinetIOCommunicationSchema;

namespace BelneVel.Dtms.Profinet.ErrorHandling
{
    internal class PNIOStatus
    {
        /// <summary>
        /// Text used for any part that is not translated: ErrorCode2 always, and the category and
        /// code 1 whenever the decode is not 128.
        /// </summary>
        private const string NotSpecified = "Not specified. Read the PROFINET specification.";

        /// <summary>
        /// Kept so IsCommunicationValid can check the raw numeric fields, including errorCode2,
        /// which is never translated.
        /// </summary>
        private readonly ResponseError profinetError;

        internal PNIOStatus(ResponseError profinetResponseError)
        {
            this.profinetError = profinetResponseError;

            // Any NotSupportedException from the translation leaves the constructor; for example,
            // decode 128 with code1 0x35 has class 3, which SetErrorClass rejects.
            this.TranslateProfinetError(this.profinetError.errorDecode, this.profinetError.errorCode1);
            // Error code 2 is not decoded at all and keeps the fixed placeholder text.
            this.ErrorCode2 = NotSpecified;
        }

        /// <summary>
        /// Property exposing the error category of the Profinet PNIOStatus.
        /// </summary>
        internal string ErrorCategory { get; private set; }

        /// <summary>
        /// Property exposing the Profinet error code 1 part of the PNIOStatus.
        /// </summary>
        internal string ErrorCode1 { get; private set; }

        /// <summary>
        /// Property exposing the Profinet error code 2 part of the PNIOStatus.
        /// </summary>
        internal string ErrorCode2 { get; private set; }

        /// <summary>
        /// Property exposing the Profinet error decode part of the PNIOStatus.
        /// </summary>
        internal string ErrorDecode { get; private set; }

        /// <summary>
        /// Exposing if some profinet communication error occurred.
        /// </summary>
        internal bool IsCommunicationValid
        {
            get
            {
                // Valid only when all three raw bytes are zero, and the translated strings play no
                // part; so decode 0, shown as Reserved, still counts as valid when both codes are
                // zero.
                return this.profinetError.errorDecode == 0
                       && this.profinetError.errorCode1 == 0
                       && this.profinetError.errorCode2 == 0;
            }
        }

        /// <summary>
        /// Formatted string out of PROFINET PNIOStatus.
        /// </summary>
        public override string ToString()
        {
            // Error code 2 is left out of the text; only the decode, category and code 1 strings
            // from the translation appear.
            return string.Format("Error decode: '{0}', error category: '{1}', error code1: '{2}'.", this.ErrorDecode, this.ErrorCategory, this.ErrorCode1);
        }

        /// <summary>
        /// Sets the error code 1 part of the PNIOStatus.
        /// </summary>
        private static object SetAccessErrorCode(int errorCode)
        {
            // Lookup for the Access class; codes 11 to 15 all collapse to UserSpecific, and the
            // mask in TranslateProfinetError keeps the input within 0 to 15.
            switch (errorCode)
            {
                case 0:
                    return ErrorCode1Access.InvalidIndex;
                case 1:
                    return ErrorCode1Access.WriteLengthError;
                case 2:
                    return ErrorCode1Access.InvalidSlotOrSubSlot;
                case 3:
                    return ErrorCode1Access.TypeConflict;
                case 4:
                    return ErrorCode1Access.InvalidAreaOrAPI;
                case 5:
                    return ErrorCode1Access.StateConflict;
                case 6:
                    return ErrorCode1Access.AccessDenied;
                case 7:
                    return ErrorCode1Access.InvalidRange;
                case 8:
                    return ErrorCode1Access.InvalidParameter;
                case 9:
                    return ErrorCode1Access.InvalidType;
                case 10:
                    return ErrorCode1Access.Backup;
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                    return ErrorCode1Access.UserSpecific;
                default:
                    throw new NotSupportedException("Not supported error code 1 for Access");
            }
        }

        /// <summary>
        /// Sets the error code 1 part of the PNIOStatus.
        /// </summary>
        private static object SetApplicationErrorCode(int errorCode)
        {
            // Codes 10 to 15 are user specific for the Application class.
            switch (errorCode)
            {
                case 0:
                    return ErrorCode1Application.ReadError;
                case 1:
                    return ErrorCode1Application.WriteError;
                case 2:
                    return ErrorCode1Application.ModuleFailure;
                case 3:
                case 4:
                case 5:
                case 6:
                    // Codes 3 to 6 have no distinct meaning here and all map to NotSpecified.
                    return ErrorCode1Application.NotSpecified;
                case 7:
                    return ErrorCode1Application.Busy;
                case 8:
                    return ErrorCode1Application.VersionConflict;
                case 9:
                    return ErrorCode1Application.FeatureNotSupported;
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                    return ErrorCode1Application.UserSpecific;
                default:
                    throw new NotSupportedException("Not supported error code 1 for Application");
            }
        }

        /// <summary>
        /// Sets the error class part of the PNIOStatus.
        /// </summary>
        private static void SetErrorClass(ref object meaningCategory, int errorClass, ref object errorCode1, int errorCode)
        {
            // The class nibble decides which lookup runs: 10 is Application, 11 Access, 12
            // Resource, and 13 to 15 user specific, while 0 to 9 throw. The lookup runs before the
            // category is assigned, so a throwing lookup leaves both ref arguments unchanged.
            switch (errorClass)
            {
                case 10:
                    errorCode1 = SetApplicationErrorCode(errorCode);
                    meaningCategory = ErrorClass.Application;
                    break;
                case 11:
                    errorCode1 = SetAccessErrorCode(errorCode);
                    meaningCategory = ErrorClass.Access;
                    break;
                case 12:
                    errorCode1 = SetResourceErrorCode(errorCode);
                    meaningCategory = ErrorClass.Resource;
                    break;
                case 13:
                case 14:
                case 15:
                    errorCode1 = SetUserSpecificErrorCode(errorCode);
                    meaningCategory = ErrorClass.UserSpecific;
                    break;
                default:
                    throw new NotSupportedException("Not supported error class");
            }
        }

        /// <summary>
        /// Sets the error code 1 part of the PNIOStatus.
        /// </summary>
        private static object SetResourceErrorCode(int errorCode)
        {
            // For the Resource class, codes 4 to 7 map to NotSpecified and 8 to 15 map to
            // UserSpecific.
            switch (errorCode)
            {
                case 0:
                    return ErrorCode1Resource.ReadConstrainConflict;
                case 1:
                    return ErrorCode1Resource.WriteConstrainConflict;
                case 2:
                    return ErrorCode1Resource.ResourceBusy;
                case 3:
                    return ErrorCode1Resource.ResourceUnavailable;
                case 4:
                case 5:
                case 6:
                case 7:
                    return ErrorCode1Resource.NotSpecified;
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                    return ErrorCode1Resource.UserSpecific;
                default:
                    throw new NotSupportedException("Not supported error code 1 for Resource");
            }
        }

        /// <summary>
        /// Sets the error code 1 part of the PNIOStatus.
        /// </summary>
        private static object SetUserSpecificErrorCode(int errorCode)
        {
            // Every code 0 to 15 is user specific for the user-specific classes.
            return errorCode >= 0 && errorCode <= 15
                       ? (object)ErrorCode1UserSpecific.UserSpecific
                       : throw new NotSupportedException("Not supported error code 1 for User Specific");
        }

        /// <summary>
        /// Translate the profinet error in a readable error.
        /// </summary>
        /// <param name="decode"></param>
        /// <param name="code1"></param>
        private void TranslateProfinetError(byte decode, byte code1)
        {
            // Both start as the placeholder text and are typed object so that a looked-up value
            // can replace them; only decode 128 does so.
            var category = (object)NotSpecified;
            var errorCode1 = (object)NotSpecified;
            // Example: code1 0xB6 gives errorClass 0xB (11, Access) and errorCode 6, which the
            // Access lookup turns into AccessDenied.
            var errorClass = (code1 & 0xF0) >> 4;
            int errorCode = code1 & 0x0F;

            ErrorDecode errorDecodeResult;

            // Only 128 leads to the class and code translation; 129 and 130 just name the decode,
            // and any other value, including 0, is reported as Reserved.
            switch (decode)
            {
                case 128:
                    SetErrorClass(ref category, errorClass, ref errorCode1, errorCode);
                    // Fully qualified because inside this class the simple name ErrorDecode binds
                    // to the string property, not to the type.
                    errorDecodeResult = BelneVel.Dtms.Profinet.ErrorHandling.ErrorDecode.PNIORW;
                    break;
                case 129:
                    errorDecodeResult = BelneVel.Dtms.Profinet.ErrorHandling.ErrorDecode.PNIO;
                    break;
                case 130:
                    errorDecodeResult = BelneVel.Dtms.Profinet.ErrorHandling.ErrorDecode.ManufacturerSpecific;
                    break;
                default:
                    errorDecodeResult = BelneVel.Dtms.Profinet.ErrorHandling.ErrorDecode.Reserved;
                    break;
            }

            // Set only after the switch completes, so a NotSupportedException thrown above leaves
            // these properties unset.
            this.ErrorDecode = errorDecodeResult.ToString();
            this.ErrorCategory = category.ToString();
            this.ErrorCode1 = errorCode1.ToString();
        }
    }
}
