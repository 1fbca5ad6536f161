namespace Landalia.TechnologyCore.ParameterAttributes
{
    /// <summary>
    /// Display hints for a parameter's control; each setter raises PropertyChanged only when the
    /// value actually differs.
    /// </summary>
    public class DisplayOptions : ParameterAttribute, IDisplayOptions
    {
        private ControlType controlType;
        private bool showDisplayName;
        private int? maxHeight;
        private bool showBorder;

        /// <summary>
        ///     Gets or sets a value indicating whether to show the display name.
        /// </summary>
        public bool ShowDisplayName
        {
            get => showDisplayName;
            set
            {
                // Skipping equal values avoids redundant change notifications to bound views.
                if (value == showDisplayName)
                {
                    return;
                }

                showDisplayName = value;
                RaisePropertyChanged(nameof(ShowDisplayName));
            }
        }

        /// <summary>
        ///     Gets or sets the type of control to use.
        /// </summary>
        public ControlType ControlType
        {
            get => controlType;
            set
            {
                if (value == controlType)
                {
                    return;
                }

                controlType = value;
                RaisePropertyChanged(nameof(ControlType));
            }
        }

        /// <summary>
        ///     Gets or sets the maximum height in pixels to use. If not set, the height will be determined by its content.
        /// </summary>
        public int? MaxHeight
        {
            get => maxHeight;
            set
            {
                // Nullable comparison: assigning null when the height is already unset is a no-op,
                // while null versus a number counts as a change.
                if (value == maxHeight)
                {
                    return;
                }

                maxHeight = value;
                RaisePropertyChanged(nameof(MaxHeight));
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether to show a border.
        /// </summary>
        public bool ShowBorder
        {
            get => showBorder;
            set
            {
                if (value == showBorder)
                {
                    return;
                }

                showBorder = value;
                RaisePropertyChanged(nameof(ShowBorder));
            }
        }
    }
}
