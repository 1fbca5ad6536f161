/*
 * Plain settable properties describing an installer package; nothing here fills or checks them, so
 * every value starts as null.
 */
namespace BelneVel.Update.PackageUtils
{
    public class WindowsInstallerPackageInfo
    {
        public string Author { get; set; }

        public string Title { get; set; }

        public string ProductName { get; set; }

        public string ProductCode { get; set; }

        public string Version { get; set; }

        public string UpgradeCode { get; set; }
    }
}
