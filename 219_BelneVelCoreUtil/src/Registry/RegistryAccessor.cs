namespace BelneVel.CoreUtil.Registry
{
    using Microsoft.Win32;

    /// <summary>
    /// Reads and writes the values of one product version in the user's registry, under
    /// HKEY_CURRENT_USER\Software\company\product\version. The installer sets "FirstRun" to 1.
    /// </summary>
    public class RegistryAccessor
    {
        private const string FirstRunValueName = "FirstRun";

        private readonly string keyPath;

        public RegistryAccessor(string company, string product, string version)
        {
            this.keyPath = @"Software\" + company + @"\" + product + @"\" + version;
        }

        /// <summary>
        /// Gets whether the "FirstRun" value is set to 1; false when the key or the value is missing.
        /// </summary>
        public bool GetFirstRunValue()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(this.keyPath))
            {
                return key?.GetValue(FirstRunValueName) is int value && value == 1;
            }
        }

        public void SetFirstRunValue(bool firstRun)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(this.keyPath))
            {
                key.SetValue(FirstRunValueName, firstRun ? 1 : 0, RegistryValueKind.DWord);
            }
        }
    }
}
