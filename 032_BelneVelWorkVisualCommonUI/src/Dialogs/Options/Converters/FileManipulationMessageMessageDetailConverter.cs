/*
 * Turns a bound ObservableCollection of FileManipulationError into FileManipulationMessageDetail
 * rows for display, giving each row a localized message text. It copies the target file, control
 * file and severity from each error and then chooses the text from the error type. Errors of type
 * WrongMadaLevelInstalled are dropped. Any other input yields an empty collection, and the
 * conversion is one-way only.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;

using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.WorkVisualCommonUI.Dialogs.Options.ViewModels;

using UIResources = BelneVel.WorkVisualCommonUI.Properties.Resources;

namespace BelneVel.WorkVisualCommonUI.Dialogs.Options.Converters
{
    public class FileManipulationMessageMessageDetailConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A fresh collection is built on every conversion, so later changes to the source
            // collection are not reflected until the binding converts again.
            var details = new ObservableCollection<FileManipulationMessageDetail>();
            // The "as" cast means any other collection type, such as a List of errors, is treated
            // the same as null.
            var fileMessages = value as ObservableCollection<FileManipulationError>;

            if (fileMessages == null)
            {
                return details;
            }

            foreach (FileManipulationError fileMessage in fileMessages)
            {
                // These errors produce no row at all, so the result can hold fewer items than the
                // input.
                if (fileMessage.ErrorType == FileManipulationErrorType.WrongMadaLevelInstalled)
                {
                    continue;
                }

                var message = new FileManipulationMessageDetail
                {
                    WorkingFile = fileMessage.TargetFile,
                    ControlFile = fileMessage.ControlFile,
                    MessageSeverity = fileMessage.Severity
                };
                // The row is added before its Message is set; this works because the switch below
                // mutates the same object.
                details.Add(message);

                switch (fileMessage.ErrorType)
                {
                    case FileManipulationErrorType.XchgInfoObjectMissing:
                        message.Message = UIResources.FileManipulationXchgInfoObjectError;
                        break;
                    case FileManipulationErrorType.XchgXmlFileDoesNotExist:
                        message.Message = UIResources.FileManipulationXchgXmlFileDoesNotExistError;
                        break;
                    case FileManipulationErrorType.TargetFileCouldNotBeModified:
                        message.Message = UIResources.FileManipulationTargetFileModificationError;
                        break;
                    case FileManipulationErrorType.UnhandledException:
                        // UnhandledException joins the resource text and the error's own detail
                        // with one space, for example "<resource text> Access denied".
                        message.Message = String.Format("{0} {1}", UIResources.FileManipulationUnhandledException, fileMessage.AdditionalMessage);
                        break;
                    case FileManipulationErrorType.UnknownSourceType:
                        message.Message = UIResources.FileManipulationUnknownSourceType;
                        break;
                    case FileManipulationErrorType.TargetFileReadOnly:
                        message.Message = UIResources.FileManipulationTargetFileReadOnly;
                        break;
                    case FileManipulationErrorType.CompilerError:
                        message.Message = UIResources.FileManipulationLogFileContainsErrors;
                        break;
                    case FileManipulationErrorType.TargetFileOpenInKrlEditor:
                        message.Message = UIResources.FileManipulationTargetFileIsOpenNotSavedKrlEditor;
                        break;
                    case FileManipulationErrorType.TargetDriveIsNotAllowed:
                        message.Message = UIResources.FileManipulationTargetDriveNotAllowed;
                        break;
                    case FileManipulationErrorType.TargetFileDoesNotExist:
                        message.Message = UIResources.FileUpdateTargetFileDoesNotExistError;
                        break;
                    case FileManipulationErrorType.SourceFileDoesNotExist:
                        message.Message = UIResources.FileUpdateSourceFileDoesNotExistError;
                        break;
                    case FileManipulationErrorType.UnknownError:
                        // UnknownError has no resource text and shows only the error's
                        // AdditionalMessage.
                        message.Message = fileMessage.AdditionalMessage;
                        break;
                    default:
                        {
                            // An error type with no case here aborts the whole conversion rather
                            // than skipping that one error.
                            throw new InvalidEnumArgumentException("error.ErrorType", (int) fileMessage.ErrorType, typeof (FileManipulationErrorType));
                        }
                }
            }

            return details;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Calling ConvertBack always throws, so the converter can only be used in one-way
            // bindings.
            throw new NotSupportedException();
        }
    }
}
