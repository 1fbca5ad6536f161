/*
 * Builds the editable color and selection settings for the colors page and writes every change
 * back to CurrentOptions. InitializeParameters wraps each stored value in an Option whose change
 * callback stores the new value and then calls Publish, so the view edits options while
 * CurrentOptions remains the store. The RestoreColors command resets CurrentOptions to its color
 * defaults and pushes the results back into the options, so InitializeParameters has to run before
 * the command does, because the option properties stay null until it assigns them.
 */
namespace BelneVel.EditorsAdapter.Common.OptionPages
{
    using System.Windows.Input;
    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.Editors.Properties;
    using BelneVel.Debugging;

    /// <summary>
    /// The view model of the colors options page.
    /// </summary>
    public class ColorOptionsPageViewModel : OptionsPageViewModel, INotifyable
    {
        /// <summary>
        /// Created on the first read of RestoreColors and reused afterwards, so every binding gets
        /// the same command instance.
        /// </summary>
        private ICommand restoreColors;


        public ColorOptionsPageViewModel()
        {
            this.OptionsTitle = Resources.ColorsPageHeader;
        }


        public Option<string> EditorBackground { get; set; }

        public Option<string> EditorForeground { get; set; }

        public Option ResetOption { get; set; }

        public ICommand RestoreColors
        {
            get
            {
                if (this.restoreColors == null)
                {
                    this.restoreColors = new RelayCommand(this.RestoreColorsExcecute);
                }
                return this.restoreColors;
            }
        }

        public Option<string> Selection { get; set; }

        public Option<string> SelectionBorder { get; set; }

        public Option<double> SelectionBorderThickness { get; set; }

        public Option<double> SelectionCornerRadius { get; set; }

        public Option<string> SelectionForeground { get; set; }


        public override void InitializeParameters()
        {
            // A null stored string falls back to a named color for the option's initial value
            // only; for example a null EditorBackgroundString starts the option at "White", while
            // CurrentOptions keeps null until the value changes and the callback writes it back.
            this.EditorBackground = new Option<string>(
                this.CurrentOptions.EditorBackgroundString ?? "White", 
                Resources.EditorbackgroundDescription, 
                Resources.Editorbackground, 
                this, 
                e =>
                    {
                        // The store is updated before Publish is called, so by the time Publish
                        // runs CurrentOptions already holds e.NewValue.
                        this.CurrentOptions.EditorBackgroundString = e.NewValue;
                        this.Publish();
                    });

            this.EditorForeground = new Option<string>(
                this.CurrentOptions.EditorForegroundString ?? "Black", 
                Resources.EditorforegroundDescription, 
                Resources.Editorforeground, 
                this, 
                e =>
                    {
                        this.CurrentOptions.EditorForegroundString = e.NewValue;
                        this.Publish();
                    });

            this.SelectionForeground = new Option<string>(
                this.CurrentOptions.SelectionForegroundString ?? "White", 
                Resources.SelectionForegroundDescription, 
                Resources.Selectionforeground, 
                this, 
                e =>
                    {
                        this.CurrentOptions.SelectionForegroundString = e.NewValue;
                        this.Publish();
                    });

            this.Selection = new Option<string>(
                this.CurrentOptions.SelectionBrushString ?? "LightBlue", 
                Resources.SelectionDescription, 
                Resources.Selection, 
                this, 
                e =>
                    {
                        this.CurrentOptions.SelectionBrushString = e.NewValue;
                        this.Publish();
                    });

            this.SelectionBorder = new Option<string>(
                this.CurrentOptions.SelectionBorderBrushString ?? "DarkBlue", 
                Resources.SelectionBorderDescription, 
                Resources.Selectionborder, 
                this, 
                e =>
                    {
                        this.CurrentOptions.SelectionBorderBrushString = e.NewValue;
                        this.Publish();
                    });

            // The double options take the stored numbers directly with no fallback, since a double
            // cannot be null.
            this.SelectionBorderThickness = new Option<double>(
                this.CurrentOptions.SelectionBorderThicknes, 
                Resources.SelectionBorderThicknesDescription, 
                Resources.Selectionborderthickness, 
                this, 
                e =>
                    {
                        this.CurrentOptions.SelectionBorderThicknes = e.NewValue;
                        this.Publish();
                    });

            this.SelectionCornerRadius = new Option<double>(
                this.CurrentOptions.SelectionCornerRadius, 
                Resources.SelectionCornerRadiusDescription, 
                Resources.SelectionCornerRadius, 
                this, 
                e =>
                    {
                        this.CurrentOptions.SelectionCornerRadius = e.NewValue;
                        this.Publish();
                    });

            // ResetOption is a plain Option holding only a name and description, with no value and
            // no change callback, so it has nothing to store into CurrentOptions; the restore
            // itself runs through RestoreColors.
            this.ResetOption = new Option
                                   {
                                       Description = Resources.ResetOptionDescription, 
                                       Name = Resources.RestoreDefaultColors, 
                                   };
        }


        /// <summary>
        /// Resetting CurrentOptions has to come first; the lines after it copy the restored values
        /// into each Option's Value so the page's options match the store, and swapping the order
        /// would copy the old settings back instead.
        /// </summary>
        private void RestoreColorsExcecute(object obj)
        {
            this.CurrentOptions.RestoreColorDefaults();
            this.EditorBackground.Value = this.CurrentOptions.EditorBackgroundString;
            this.EditorForeground.Value = this.CurrentOptions.EditorForegroundString;
            this.SelectionForeground.Value = this.CurrentOptions.SelectionForegroundString;
            this.Selection.Value = this.CurrentOptions.SelectionBrushString;
            this.SelectionBorder.Value = this.CurrentOptions.SelectionBorderBrushString;
            this.SelectionCornerRadius.Value = this.CurrentOptions.SelectionCornerRadius;
            this.SelectionBorderThickness.Value = this.CurrentOptions.SelectionBorderThicknes;
        }
    }
}
