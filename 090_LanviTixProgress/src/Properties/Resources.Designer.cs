namespace LanviTix.Progress.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to the texts of the progress dialog.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                {
                    resourceManager = new ResourceManager("LanviTix.Progress.Properties.Resources", typeof(Resources).Assembly);
                }

                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string CancelButton
        {
            get { return ResourceManager.GetString("CancelButton", Culture); }
        }

        internal static string ProgressDialogDefaultDescription
        {
            get { return ResourceManager.GetString("ProgressDialogDefaultDescription", Culture); }
        }
    }
}
