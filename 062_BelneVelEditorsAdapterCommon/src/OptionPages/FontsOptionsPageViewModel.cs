namespace BelneVel.EditorsAdapter.Common.OptionPages
{
    using BelneVel.Editors.Properties;
    using BelneVel.Debugging;

    /// <summary>
    /// The view model of the font options page
    /// </summary>
    public class FontsOptionsPageViewModel : OptionsPageViewModel, INotifyable
    {
        public FontsOptionsPageViewModel()
        {
            this.OptionsTitle = Resources.FontsPageTitle;
        }


        /// <summary>
        /// Gets or sets the font family option
        /// </summary>
        public Option<string> FontFamily { get; set; }

        /// <summary>
        /// Gets or sets the font size option
        /// </summary>
        public Option<double> FontSize { get; set; }

        /// <summary>
        /// Gets or sets the indentation size option
        /// </summary>
        public Option<int> IndentSize { get; set; }


        /// <summary>
        /// Initializes the parameters.
        /// </summary>
        public override void InitializeParameters()
        {
            // Unlike the colour page, there is no fallback here, so a null stored font family
            // passes through to the option unchanged.
            this.FontFamily = new Option<string>(
                this.CurrentOptions.FontFamilyString, 
                Resources.FontFamilyDescription, 
                Resources.SelectedFont, 
                this, 
                e =>
                    {
                        // Every change is written back to CurrentOptions and published
                        // immediately; there is no separate apply step.
                        this.CurrentOptions.FontFamilyString = e.NewValue;
                        this.Publish();
                    });

            this.FontSize = new Option<double>(
                this.CurrentOptions.FontSize, 
                Resources.FontSizeDescription, 
                Resources.Fontsize, 
                this, 
                e =>
                    {
                        this.CurrentOptions.FontSize = e.NewValue;
                        this.Publish();
                    });

            // The indentation option is typed as int, so the bound picker value has to convert to
            // a whole number.
            this.IndentSize = new Option<int>(
                this.CurrentOptions.IndentationSize, 
                Resources.IndentSizeDescription, 
                Resources.Indentsize, 
                this, 
                e =>
                    {
                        this.CurrentOptions.IndentationSize = e.NewValue;
                        this.Publish();
                    });
        }
    }
}
