namespace BelneVel.BrisaLio.Properties {
    
    /// <summary>
    ///   The strings of the catalog exchange dialog (in Resources.resx).
    /// </summary>
    public partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string similar to Access to the catalog repository was denied..
        /// </summary>
        public static string CatalogExchangeAccessDenied {
            get {
                return ResourceManager.GetString("CatalogExchangeAccessDenied", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select the catalog to import.
        /// </summary>
        public static string CatalogExchangeBrowseDialogTitle {
            get {
                return ResourceManager.GetString("CatalogExchangeBrowseDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The {0} catalog of version {1} was removed from the repository..
        /// </summary>
        public static string CatalogExchangeCatalogIsRemovedFromRepository {
            get {
                return ResourceManager.GetString("CatalogExchangeCatalogIsRemovedFromRepository", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The catalog could not be copied into the repository..
        /// </summary>
        public static string CatalogExchangeCopyFailed {
            get {
                return ResourceManager.GetString("CatalogExchangeCopyFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copying the {0} catalog of version {1} into the repository....
        /// </summary>
        public static string CatalogExchangeCopyStartedStarted {
            get {
                return ResourceManager.GetString("CatalogExchangeCopyStartedStarted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The {0} catalog of version {1} was copied into the repository..
        /// </summary>
        public static string CatalogExchangeCopySuccess {
            get {
                return ResourceManager.GetString("CatalogExchangeCopySuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The catalogs were not exchanged. These files do not exist:{0}{1}.
        /// </summary>
        public static string CatalogExchangeErrorWhileExchangingFiles {
            get {
                return ResourceManager.GetString("CatalogExchangeErrorWhileExchangingFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Catalog exchange.
        /// </summary>
        public static string CatalogExchangeImportErrorTitle {
            get {
                return ResourceManager.GetString("CatalogExchangeImportErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No catalog metadata was found in '{0}'..
        /// </summary>
        public static string CatalogExchangeNoMetaDataFoundError {
            get {
                return ResourceManager.GetString("CatalogExchangeNoMetaDataFoundError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reading the catalog....
        /// </summary>
        public static string CatalogExchangeReadingCatalog {
            get {
                return ResourceManager.GetString("CatalogExchangeReadingCatalog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The repository already holds the {0} catalog of version {1}..
        /// </summary>
        public static string CatalogExchangeSameVersionExistsInRepoErrorMessage {
            get {
                return ResourceManager.GetString("CatalogExchangeSameVersionExistsInRepoErrorMessage", resourceCulture);
            }
        }
    }
}
