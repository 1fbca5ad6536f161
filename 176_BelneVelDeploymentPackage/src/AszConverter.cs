namespace BelneVel.DeploymentPackage
{
    using System;
    using System.IO;

    using Syritia.ObjectStore;

    /// <summary>Turns a deployed project (.asz) into an editable project file (.wvs) through the object store.</summary>
    internal class AszConverter
    {
        private readonly IObjectStore objectStore;

        internal AszConverter(IObjectStore objectStore)
        {
            this.objectStore = objectStore ?? throw new ArgumentNullException(nameof(objectStore));
        }

        /// <summary>
        /// Opens a copy of <paramref name="aszPath"/> in a temporary folder, so the deployed file stays untouched,
        /// and saves it as <paramref name="wvsPath"/>.
        /// </summary>
        internal void CreateWvsUsingTempDirectory(string aszPath, string wvsPath)
        {
            var tempDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(tempDirectory);
            try
            {
                var tempFile = Path.Combine(tempDirectory, Path.GetFileName(aszPath));
                File.Copy(aszPath, tempFile);
                this.objectStore.Solution.Open(tempFile);
                try
                {
                    this.objectStore.Solution.SaveAs(wvsPath);
                }
                finally
                {
                    this.objectStore.Solution.Close();
                }
            }
            finally
            {
                Directory.Delete(tempDirectory, true);
            }
        }
    }
}
