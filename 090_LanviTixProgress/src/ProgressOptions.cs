/*
 * Immutable settings for a ProgressDialog: the description, whether the bar is indeterminate,
 * whether status text is shown, and an optional cancel button text. Static factories build the
 * common combinations. Indeterminate variants set the flag to true and Progress variants set it to
 * false. Their shorter overloads pass a null description, no status information and no cancel
 * text.
 */
using LanviTix.Progress.Properties;

namespace LanviTix.Progress
{
    public class ProgressOptions
    {
        /// <summary>
        /// Leaves CancelDescription null, which ProgressDialog replaces with its resource cancel
        /// text.
        /// </summary>
        public ProgressOptions(string description, bool isIndeterminate, bool hasStatusInformation)
        {
            IsIndeterminate        = isIndeterminate;
            HasStatusInformation   = hasStatusInformation;
            Description            = description;
        }

        public ProgressOptions(string description, bool isIndeterminate, bool hasStatusInformation,
                               string cancelDescription)
        {
            IsIndeterminate        = isIndeterminate;
            HasStatusInformation   = hasStatusInformation;
            Description            = description;
            CancelDescription      = cancelDescription;
        }

        public string CancelDescription { get; }

        public string Description { get; }

        public bool HasStatusInformation { get; }

        public bool IsIndeterminate { get; }

        public static ProgressOptions Default()
        {
            // Default uses the resource description, a determinate bar and no status line.
            return new ProgressOptions(Resources.ProgressDialogDefaultDescription, false, false);
        }

        public static ProgressOptions Indeterminate()
        {
            // The parameterless factories pass a null description, unlike Default, which uses the
            // resource text.
            return Indeterminate(null);
        }

        public static ProgressOptions Indeterminate(string description)
        {
            return Indeterminate(description, false);
        }

        public static ProgressOptions Indeterminate(string description, bool showStatusInformation)
        {
            return new ProgressOptions(description, true, showStatusInformation);
        }

        public static ProgressOptions Indeterminate(string description, bool showStatusInformation, string cancelDescription)
        {
            return new ProgressOptions(description, true, showStatusInformation, cancelDescription);
        }

        public static ProgressOptions Progress()
        {
            return Progress(null);
        }

        public static ProgressOptions Progress(string description)
        {
            return Progress(description, false);
        }

        public static ProgressOptions Progress(string description, bool showStatusInformation)
        {
            return new ProgressOptions(description, false, showStatusInformation);
        }

        public static ProgressOptions Progress(string description, bool showStatusInformation, string cancelDescription)
        {
            return new ProgressOptions(description, false, showStatusInformation, cancelDescription);
        }
    }
}
