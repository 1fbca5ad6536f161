using System.Drawing;

namespace BelneVel.SignalConnection.ImportExportWizards.MpProjectExport
{
    /// <summary>
    ///     describes the report which is shown on the MpProjectExportErrorPage.
    /// </summary>
    public class WarningNotification
    {
        /// <summary>
        /// The showNext argument sets ShowFinish. A new notification shows its warning by default.
        /// </summary>
        public WarningNotification(string text, bool showNext)
        {
            Text = text;
            ShowFinish = showNext;
            ShowWarning = true;
        }

        public WarningNotification(Icon icon, string text, bool showNext)
            : this(text, showNext)
        {
            // A null icon leaves WarningImage null.
            if (icon != null)
            {
                WarningImage = icon.ToBitmap();
            }
        }

        /// <summary>
        ///     Specifies if a finish button should be shown.
        /// </summary>
        public bool ShowFinish { get; set; }

        /// <summary>
        ///     Specifies if a warning is to be shown at all.
        /// </summary>
        public bool ShowWarning { get; set; }

        /// <summary>
        ///     Specifies the text to display to the user.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        ///     Specifies the image which shall be shown to indicate the specific error severity.
        /// </summary>
        public Image WarningImage { get; set; }

        /// <summary>
        ///     Creates a notification which shows no warning.<br />
        ///     It is expected that a Finish button is shown.
        /// </summary>
        public static WarningNotification CreateNoWarning()
        {
            // Text is empty and the warning is hidden, while ShowFinish stays true.
            return new WarningNotification(string.Empty, true) { ShowWarning = false };
        }
    }
}
