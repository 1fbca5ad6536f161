/*
 * Chooses the icon for one row of the option message list from three bound values, where the third
 * is a type name naming which adapter the row comes from. For an ErrorOptionAdapter the second
 * value is read as an OptionErrorType and mapped to a fixed error, info or downgrade image. For an
 * OperationOptionAdapter the first value is read as an InstructionOperationType and the second as
 * an InstructionOriginType. These two are combined into an image file name. Each call creates a
 * new BitmapImage.
 */
#region Using

using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.WorkVisualCommonUI.Dialogs.Options.ViewModels;

#endregion //Using

namespace BelneVel.WorkVisualCommonUI.Dialogs.Options.Converters
{
    public class OptionMessageTypeImageConverter : IMultiValueConverter
    {      
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any count other than three bound values yields no image.
            if (values.Count() == 3)
            {
                // values[2] must be a string that Type.GetType can resolve. An unresolvable name
                // returns null from GetType, so it matches neither adapter and the method returns
                // null.
                var messageDetailType = values[2] as string;

                if (messageDetailType == null)
                {
                    return null;
                }

                if (Type.GetType(messageDetailType) == typeof(ErrorOptionAdapter))
                {
                    // The meaning of values[1] depends on the adapter type. The unboxing cast
                    // throws if the bound value is not actually an OptionErrorType.
                    return GetErrorOptionMessageTypeImage((OptionErrorType)values[1]);
                }

                if (Type.GetType(messageDetailType) == typeof(OperationOptionAdapter))
                {
                    // The unboxing casts here require values[0] to be an InstructionOperationType
                    // and values[1] an InstructionOriginType.
                    return GetOptionMessageTypeImage((InstructionOperationType)values[0], (InstructionOriginType)values[1]);
                }
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[] { Binding.DoNothing, Binding.DoNothing, Binding.DoNothing, Binding.DoNothing};
        }

        private static BitmapImage GetErrorOptionMessageTypeImage(OptionErrorType optionErrorType)
        {
            switch (optionErrorType)
            {
                // Several error types share an image, so each group of case labels maps to one
                // file.
                case OptionErrorType.OptionInRuntimeCompatible:
                case OptionErrorType.OptionsNotInRuntimeCompatible:
                    return new BitmapImage(new Uri(@"../../../Resources/OptionPackageInfo.png", UriKind.Relative));
                case OptionErrorType.RuntimeVariableMissing:
                case OptionErrorType.RuntimeVariableLengthExceeded:
                    return new BitmapImage(new Uri(@"../../../Resources/KRC4Error.png", UriKind.Relative));
                case OptionErrorType.IgnoredDeleteDependencyInPreviousOption:
                case OptionErrorType.MissingUpdateDependencyInPreviousOption:
                case OptionErrorType.OptionDependencyCycleDetected:
                case OptionErrorType.AlreadyInstructionExists:
                case OptionErrorType.PreviousInstructionDoesNotExists:
                case OptionErrorType.OptionRelevantFileMissing:
                case OptionErrorType.OptionDependencyDuplicated:
                    return new BitmapImage(new Uri(@"../../../Resources/OptionPackageError.png", UriKind.Relative));
                case OptionErrorType.RuntimeVariableDowngraded:
                    return new BitmapImage(new Uri(@"../../../Resources/OptionPackageAutoDowngrade.png", UriKind.Relative));
                case OptionErrorType.KrlNameConflict:
                    return new BitmapImage(new Uri(@"../../../Resources/OptionPackageError.png", UriKind.Relative));
                default:
                    // Error types with no case above throw instead of falling back to a default
                    // image.
                    throw new ArgumentOutOfRangeException("errorOptionMessageType", optionErrorType, "Value unknown");
            }
        }

        private static BitmapImage GetOptionMessageTypeImage(InstructionOperationType instructionOperationType, InstructionOriginType instructionOriginType)
        {
            // Only the Auto origin inserts "Auto" into the file name. Every other origin leaves
            // that part empty.
            string auto = instructionOriginType == InstructionOriginType.Auto ? "Auto" : String.Empty;

            string operation;
            switch (instructionOperationType)
            {
                case InstructionOperationType.Add:
                // Install shares the Add image, so both operations display the same icon.
                case InstructionOperationType.Install:
                    operation = "Add";
                    break;
                case InstructionOperationType.Remove:
                    operation = "Remove";
                    break;
                case InstructionOperationType.Update:
                    operation = "Update";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("instructionOperationType", instructionOperationType, "Value unknown or not supported");
            }

            // For example, Remove with Auto origin gives "OptionPackageAutoRemove.png", and Update
            // with any other origin gives "OptionPackageUpdate.png".
            return new BitmapImage(new Uri(String.Format(@"../../../Resources/OptionPackage{0}{1}.png", auto, operation), UriKind.Relative));
        }
    }
}
