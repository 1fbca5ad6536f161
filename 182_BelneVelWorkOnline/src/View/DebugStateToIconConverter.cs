/*
 * Turns four bound values into the debug overlay icon of a tree entry, or null for no icon. Index
 * 0 says whether a debug configuration exists, 1 whether the entry is selected, 2 whether it is
 * forcable, and 3 holds its interpreter. Selected entries get an icon coloured by interpreter
 * state; unselected entries get a linked or not-selected overlay. The six icons are loaded once
 * into static fields from pack URIs and shared by every converter instance.
 */
namespace BelneVel.WorkOnline.View
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media.Imaging;

    using BelneVel.Debugging;

    public class DebugStateToIconConverter : IMultiValueConverter
    {
        private static readonly BitmapImage Linked =
            new BitmapImage(
                new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayLinked.ico"));

        private static readonly BitmapImage NotSelected =
            new BitmapImage(
                new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlayNotSelected.ico"));

        private static readonly BitmapImage SelectedGreen =
            new BitmapImage(
                new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlaySelectedGreen.ico"));

        private static readonly BitmapImage SelectedRed =
            new BitmapImage(
                new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlaySelectedRed.ico"));

        private static readonly BitmapImage SelectedYellow =
            new BitmapImage(
                new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlaySelectedYellow.ico"));

        private static readonly BitmapImage SelectedBlack =
            new BitmapImage(
                new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OverlaySelectedBlack.ico"));

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A binding with any other count of values yields no icon, so no index is read that
            // might be missing.
            if (values == null || values.Length != 4)
            {
                return null;
            }

            // Values 0 to 2 must be boxed bools, since these casts throw on anything else.
            var hasDebugConfiguration = (bool)values[0];
            if (!hasDebugConfiguration)
            {
                return null;
            }

            var isSelected = (bool)values[1];

            if (isSelected)
            {
                // The interpreter is read only for selected entries. A null interpreter gets the
                // same green icon as any state not listed in the switch.
                var interpreter = (IInterpreter)values[3];

                if (interpreter == null)
                {
                    return SelectedGreen;
                }

                switch (interpreter.State)
                {
                    case InterpreterState.ParsingFailed:
                        return SelectedRed;
                    case InterpreterState.ParsingSuccessful:
                        return SelectedYellow;
                    case InterpreterState.Running:
                        return SelectedBlack;
                    default:
                        return SelectedGreen;
                }
            }

            // Unselected entries ignore the interpreter: forcable ones show the linked overlay,
            // the rest the not-selected one.
            var isForcable = (bool)values[2];
            return isForcable ? Linked : NotSelected;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
