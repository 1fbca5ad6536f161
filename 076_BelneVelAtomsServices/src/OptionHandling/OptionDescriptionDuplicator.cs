namespace BelneVel.AtomsServices.OptionHandling
{
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;

    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.OptionHandling.Contracts;

    /// <summary>
    /// Copies option descriptions into the clipboard catalog ("clpcat").
    /// </summary>
    public class OptionDescriptionDuplicator : IOptionDescriptionDuplicator
    {
        private const string ClipboardCatalogName = "clpcat";

        public IOptionDescription CopyOptionDescriptionOverClipboardCatalog(IOptionDescription optionDescription, IObjectStore objectStore)
        {
            var clipboardCatalog = (IDomainRoot)objectStore.Solution.Catalogs[ClipboardCatalogName];
            return (IOptionDescription)objectStore.DomainObjectManager.Copy(optionDescription, clipboardCatalog);
        }

        /// <summary>
        /// The option itself when it holds no last offline version or the same as its own; otherwise a copy in the
        /// clipboard catalog carrying the last offline version.
        /// </summary>
        public IOptionDescription CopyOptionIfLastOfflineVersionIsDifferent(IObjectStore objectStore, IOptionDescription optionDescription)
        {
            var lastOfflineVersion = OptionCommandHelper.GetLastOfflineVersion(optionDescription);
            if (lastOfflineVersion == null || lastOfflineVersion == optionDescription.MinVersion)
            {
                return optionDescription;
            }

            var copy = this.CopyOptionDescriptionOverClipboardCatalog(optionDescription, objectStore);
            copy.MinVersion = lastOfflineVersion;
            return copy;
        }
    }
}
