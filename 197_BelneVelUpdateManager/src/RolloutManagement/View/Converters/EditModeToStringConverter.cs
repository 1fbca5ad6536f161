/*
 * Maps an EditMode, or any value whose text names an EditMode member, to one of three display
 * strings held in settable properties. One-way only: ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;

namespace BelneVel.UpdateManager.RolloutManagement.View.Converters
{
    public class EditModeToStringConverter : IValueConverter
    {
        public string Clone { get; set; }

        public string Create { get; set; }

        public string Edit { get; set; }

        /// <summary>
        /// The defaults are the enum member names, so a binding with no overrides shows those
        /// names. Property values set in XAML are applied after this constructor runs and replace
        /// the defaults.
        /// </summary>
        public EditModeToStringConverter()
        {
            Edit = EditMode.Edit.ToString();
            Clone = EditMode.Clone.ToString();
            Create = EditMode.Create.ToString();
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Parsing goes through ToString and ignores case, so both a boxed EditMode and the
            // text "edit" work. Enum.TryParse also accepts numeric text; a number with no named
            // member reaches the default branch and yields null, as do null and unparseable input.
            if (value != null && Enum.TryParse(value.ToString(), true, out EditMode editMode))
            {
                switch (editMode)
                {
                    case EditMode.Create:
                        return Create;
                    case EditMode.Edit:
                        return Edit;
                    case EditMode.Clone:
                        return Clone;
                    default:
                        return null;
                }
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
