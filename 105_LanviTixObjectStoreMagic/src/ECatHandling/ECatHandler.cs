/*
 * Mirrors the device catalogs of installed option packages into the eCat item library as cached
 * .vcmx files. The constructor creates the cache folder, replaces the eCat source and collection
 * records, and starts EnsureCatalogsAreInSyncWithECat on a background task. That pass compares
 * each .afc file's MD5 with an empty marker file named "{md5}.{catalogName}" in the cache. It
 * rebuilds out-of-date catalogs in a temporary object store solution and writes eCat metadata into
 * a copied .vcmx for each physical object. It then removes cache entries for catalogs that are
 * gone and saves the data context. Preview image paths and leftover directories are handled later,
 * in SourcesIndexingFinished handlers, once the indexer has picked up the new files.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Syritia.Archive;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.CoreUtil.IO;
using BelneVel.DeploymentPackage.OptionPackage;
using Landalia.Logging;
using LanviTix.ObjectStoreMagic.Contracts;
using LanviTix.ObjectStoreMagic.Properties;
using TelveVo.Create3D;
using TelveVo.eCatalogue.DataModel;
using TelveVo.eCatalogue.DataModel.Data;
using TelveVo.eCatalogue.DataModel.Data.Entities;
using TelveVo.eCatalogue.DataModel.FileIO;
using TelveVo.eCatalogue.DataModel.Indexer;

namespace LanviTix.ObjectStoreMagic.ECatHandling
{
    /// <summary>
    /// Exported through MEF as the IECatHandler; its state (the lookup caches and the pending image
    /// list) lives for the lifetime of the single instance the container creates.
    /// </summary>
    [Export(typeof(IECatHandler))]
    internal class ECatHandler : IECatHandler
    {
        /// <summary>
        /// VCID of the eCat item used as the fallback shape whenever a physical object's own
        /// representation cannot be resolved.
        /// </summary>
        internal const string DefaultRepresentationItemId = "08AC44A9-D445-487A-89B2-CFF3A81FCC3B";

        /// <summary>
        /// Names of the custom properties written into each generated .vcmx, recording which
        /// catalog the object came from and its path inside that catalog.
        /// </summary>
        internal const string WoVCatalogNamePropertyName = "WoVCatalogName";
        internal const string WoVCatalogPathPropertyName = "WoVCatalogPath";

        /// <summary>
        /// Fixed IDs, so each start finds and replaces the same source and collection records
        /// instead of adding new ones.
        /// </summary>
        private static readonly Guid ECatSourceId = Guid.Parse("90C48F79-AEE0-4D04-A50E-8B540D27094C");
        /// <summary>
        /// Used to read the option's default name in a fixed culture when building a fallback
        /// description.
        /// </summary>
        private static readonly CultureInfo EnCultureInfo = new CultureInfo("en-US");
        private static readonly ILogger Logger = LoggerFactory.GetLogger<ECatHandler>();
        private readonly Guid eCatCollectionId = Guid.Parse("716C5874-05F3-4652-867B-22BABE3C634D");
        private readonly string eCatCacheRootPath;
        private readonly IECatDataContext eCatDataContext;
        private readonly ISyritiaComponentFramework componentFramework;
        /// <summary>
        /// Local .vcmx paths whose eCat items should show the generated .png preview once indexing
        /// has created the items.
        /// </summary>
        private readonly IList<string> imagesToRemap = new List<string>(10);
        /// <summary>
        /// Lookup caches. Only successful lookups are stored, so a miss queries the data context
        /// again on every call.
        /// </summary>
        private readonly IDictionary<string, string> knownItemIdPaths = new Dictionary<string, string>(10);
        private readonly IDictionary<string, string> knownItemNamePaths = new Dictionary<string, string>(10);

        [ImportingConstructor]
        public ECatHandler([Import]ISyritiaComponentFramework componentFramework, [Import]IECatDataContext eCatDataContext, [Import]IAppConfigSettings appConfigSettings)
        {
            this.componentFramework = componentFramework;
            this.eCatDataContext = eCatDataContext;
            // The cache lives in a "KopsECatCache" folder under the expanded AppConfigFolder
            // setting; the eCat source URL below is built from this path.
            this.eCatCacheRootPath = Path.Combine(PathUtility.ExpandPathVariables(appConfigSettings.GetValue<string>("AppConfigFolder"), true, true), "KopsECatCache");

            // Must exist before the source is created, because the source's SourceUrl and every
            // cache file path are built under it.
            Directory.CreateDirectory(this.eCatCacheRootPath);

            // The source has to be created first, since the new collection copies its name,
            // description and ID.
            this.CreateECatCollection(CreateECatSource(eCatDataContext.Sources), eCatDataContext.Collections);

            // The sync runs off the constructor's thread, so callers of the lookup methods may run
            // while the cache is still being built.
            Task.Run(new Action(this.EnsureCatalogsAreInSyncWithECat));
        }

        public string GetLocalVcidPath(string itemVcid)
        {
            // Cache key is the VCID exactly as passed, while the database match below ignores
            // case, so "abc" and "ABC" are cached separately.
            if (this.knownItemIdPaths.ContainsKey(itemVcid))
            {
                return this.knownItemIdPaths[itemVcid];
            }

            var items = this.eCatDataContext.Items.Where(i => itemVcid.Equals(i.VCID, StringComparison.OrdinalIgnoreCase));
            // Returns the first VCID match that has a non-blank LocalFilePath; matches without one
            // are logged and skipped.
            foreach (Item item in items)
            {
                if (!string.IsNullOrWhiteSpace(item.LocalFilePath))
                {
                    this.knownItemIdPaths[itemVcid] = item.LocalFilePath;
                    return item.LocalFilePath;
                }

                Logger.Warn($"Found VCID match with name '{item.Name}' and VCID '{item.VCID}', but without valid LocalFilePath");
            }

            return null;
        }

        public string GetLocalVcmxPath(string itemName)
        {
            // Both sides are normalized the same way, so "Basic Block" and "basicblock" match.
            string normalizedName = NormalizeNameForSearch(itemName);
            if (this.knownItemNamePaths.ContainsKey(normalizedName))
            {
                return this.knownItemNamePaths[normalizedName];
            }

            // Linear scan over every eCat item, since the normalized name cannot be queried
            // directly.
            foreach (Item item in this.eCatDataContext.Items)
            {
                string normalizedECatName = NormalizeNameForSearch(item.Name);

                if (normalizedName.Equals(normalizedECatName))
                {
                    if (!string.IsNullOrWhiteSpace(item.LocalFilePath))
                    {
                        this.knownItemNamePaths[normalizedName] = item.LocalFilePath;
                        return item.LocalFilePath;
                    }

                    Logger.Warn($"Found match with name '{item.Name}' and VCID '{item.VCID}', but without valid LocalFilePath");
                }
            }

            return null;
        }

        public static string NormalizeNameForSearch(string name)
        {
            // Removes spaces and upper-cases with invariant rules, e.g. "Basic Block" becomes
            // "BASICBLOCK". Other whitespace such as tabs is kept.
            return name.Replace(" ", string.Empty).ToUpperInvariant();
        }

        private static string GetCatalogDirectory(IDomainObject domainObject)
        {
            // The folder containing the file behind the object's root connection string, i.e. the
            // catalog file's directory.
            return Path.GetDirectoryName(domainObject.Root().ConnectionString);
        }

        private static string GetDescription(INamedDomainObject domainObject, INamedDomainModule optionDescription)
        {
            string description = domainObject.Description;
            if (string.IsNullOrWhiteSpace(description))
            {
                // Fallback text is the DeviceFrom resource, the option's default English name and
                // a period.
                return $"{Resources.DeviceFrom} {DefaultNameAttribute.GetValue(optionDescription, EnCultureInfo)}.";
            }

            return description;
        }

        private static string GetECatPreviewImageFromPhysicalObject(INamedDomainObject namedObject, string uniqueFileName)
        {
            // The preview is stored next to the cached .vcmx under the same base name, and an
            // existing one is reused as is.
            string imageFilePath = uniqueFileName + ".png";

            if (File.Exists(imageFilePath))
            {
                return imageFilePath;
            }

            using (Icon icon = namedObject.GetIcon())
            {
                if (icon == null)
                {
                    // With no icon, the path points at an "Icon.png" beside the catalog file;
                    // nothing checks that it exists and nothing is written to the cache.
                    imageFilePath = Path.Combine(GetCatalogDirectory(namedObject), "Icon.png"); 
                }
                else
                {
                    // File.OpenWrite does not truncate, which is acceptable here only because the
                    // file was found missing above.
                    using (FileStream fileStream = File.OpenWrite(imageFilePath))
                    {
                        icon.Save(fileStream);
                    }
                }
            }

            return imageFilePath;
        }

        private bool AddCatalogToECat(string catalogName, IComposite catalog, string currentCatalogMd5)
        {
            // A catalog without an option description is not treated as processed. Its marker file
            // is not written, and the cleanup pass later removes its cache entries.
            var optionDescription = catalog.GetFirstChild<IOptionDescription>();
            if (optionDescription == null)
            {
                return false;
            }

            // The true argument asks for children of type IPhysicalObject across the hierarchy;
            // each gets its own cached .vcmx.
            List<IPhysicalObject> physicalObjects = catalog.GetChildrenOfType<IPhysicalObject>(true).ToList();

            // A failure for any single physical object throws out of this method, so the marker
            // below is never written and the catalog is reprocessed on the next run.
            physicalObjects.ForEach(p => this.CreateVisualFileForPhysicalObject(p, optionDescription, catalog.Name));

            // create an empty file with the processed catalog file name
            using (File.Create(Path.Combine(this.eCatCacheRootPath, $"{currentCatalogMd5}.{catalogName}")))
            {
            }

            // The marker is named from catalog.Name, while CheckAndDeleteCacheIfOutOfDate looks it
            // up by the .afc file name without extension. A catalog is only skipped on later runs
            // when these two agree.
            return true;
        }

        private void AddIndependent3DModelsDirectoryToCache(string optionCatalogFilePath, string catalogName)
        {
            // Looks for WorkVisual\Independent3DModels next to the catalog file.
            var independent3DModelsDirectory = new DirectoryInfo(Path.Combine(Path.GetDirectoryName(optionCatalogFilePath), "WorkVisual", "Independent3DModels"));
            
            if (!independent3DModelsDirectory.Exists)
            {
                return;
            }

            // Copied into the per-catalog cache folder named after the catalog, the same folder
            // that CheckAndDeleteCacheIfOutOfDate and the cleanup pass delete.
            DirectoryExtended.Copy(independent3DModelsDirectory.FullName, Path.Combine(this.eCatCacheRootPath, catalogName));
        }

        private (bool hasToProcess, string md5) CheckAndDeleteCacheIfOutOfDate(string catalogPath)
        {
            // The catalog name is the .afc file name without extension, which is also the suffix
            // of the marker file searched for below.
            string catalogName = Path.GetFileNameWithoutExtension(catalogPath);

            // Find cached files from previous runs
            string foundByName = Directory.GetFiles(this.eCatCacheRootPath, $"*.{catalogName}", SearchOption.TopDirectoryOnly).FirstOrDefault();

            // compute the md5 file hash of the processing option package file
            string currentCatalogMd5 = catalogPath.GetMd5Hash();

            // if the file was found that means this package was already processed
            if (foundByName != null)
            {
                try
                {
                    // The marker's first 32 characters hold the stored hash. A name shorter than
                    // that throws ArgumentOutOfRangeException and is treated as out of date.
                    string md5Hash = Path.GetFileName(foundByName).Substring(0, 32);
                    // Case-insensitive, so a hash stored in a different hex case still counts as
                    // up to date.
                    if (string.Equals(currentCatalogMd5, md5Hash, StringComparison.OrdinalIgnoreCase))
                    {
                        // found file name contains an md5 identical to the current catalog
                        return (false, currentCatalogMd5); // skip
                    }
                }
                catch (ArgumentOutOfRangeException)
                {
                    // no harm dont really care
                }

                // the file was found but the md5 is different so update
                foundByName.DeleteIfExisting(true);
            }

            // Runs whether or not a marker was found, so a catalog being processed always starts
            // from an empty cache folder.
            Path.Combine(this.eCatCacheRootPath, catalogName).DeleteFailSafe(true);

            // Returns true together with the new hash, which becomes the marker name once the
            // catalog is processed.
            return (true, currentCatalogMd5);
        }

        private void CreateECatCollection(Source source, IDbSet<Collection> existingCollections)
        {
            // Any existing record with the fixed ID is removed and a fresh one added, so its
            // settings are reset on every start. Nothing is persisted until SaveChanges runs at
            // the end of the sync.
            Collection collection =
                existingCollections.FirstOrDefault(c => c.ID == this.eCatCollectionId);
            if (collection != null)
            {
                existingCollections.Remove(collection);
            }

            collection = new Collection
            {
                Name = source.Name,
                LocalizedName = source.LocalizedName,
                Description = source.Description,
                CollectionType = CollectionType.ListOnly,
                IsSystemCollection = true,
                Source = source,
                SourceId = source.ID,
                ID = this.eCatCollectionId,
                IsSubcollection = false,
                Role = CollectionRole.Afc,
                IndexInList = 50,
                IsGroupingExpanded = true
            };

            existingCollections.Add(collection);
        }

        private Source CreateECatSource(IDbSet<Source> eCatSources)
        {
            Source source = eCatSources.FirstOrDefault(s => s.ID == ECatSourceId);
            if (source != null)
            {
                eCatSources.Remove(source);
            }

            source = new Source
            {
                ID = ECatSourceId,
                Description = Resources.AfCatalogsSourceName,
                HasIndex = false,
                IsSystemSource = true,
                IsVisible = true,
                MakeOfflineCopy = false,
                OrderIndex = 100,
                Name = Resources.AfCatalogsSourceName,
                LocalizedName = Resources.AfCatalogsSourceName,
                Role = CollectionRole.Afc,
                SourceUrl = new Uri(this.eCatCacheRootPath).AbsoluteUri,
                LastIndexedUtc = null
            };
            // The entity returned by Add is the one linked to the new collection.
            return eCatSources.Add(source);
        }

        private void CreateVisualFileForPhysicalObject(IPhysicalObject physicalObject, IOptionDescription optionDescription, string catalogName)
        {
            // Drives both the cache file location and the WoVCatalogPath property written below.
            string absolutePath = physicalObject.AbsolutePath();

            (string localVcmxPath, string localPngPath) = this.GetLocalInfo(physicalObject, absolutePath);

            // The attributes are captured before the file is made writable, so they can be
            // restored afterwards with ReadOnly added.
            FileAttributes fileAttributes = File.GetAttributes(localVcmxPath);

            // Cached .vcmx files are left read-only, so they have to be made writable again before
            // their metadata is rewritten.
            localVcmxPath.MakeWriteable();

            var metadata = FileMetadataReader.GetMetadataItem<Item>(localVcmxPath);

            metadata.Name = physicalObject.Name;
            // Known values are prepended to any existing tags, separated by semicolons.
            metadata.Tags = $"{Resources.AfCatalogsSourceName};{optionDescription.Name};{optionDescription.Identifier};kop;{metadata.Tags}";
            // Keeps the author already stored in the file when the option has no creator.
            metadata.Author = optionDescription.GetCreator() ?? metadata.Author;
            metadata.Description = GetDescription(physicalObject, optionDescription);
            metadata.LocalFilePath = localVcmxPath;
            metadata.IsDeprecated = false;
            metadata.Properties.Add(new Property { Name = WoVCatalogNamePropertyName, Value = catalogName });
            // Drops one leading character, the catalog name and one more character. For example,
            // with catalogName "Cat1" (length 4), "/Cat1/Sub/Obj" becomes "Sub/Obj".
            metadata.Properties.Add(new Property { Name = WoVCatalogPathPropertyName, Value = absolutePath.Substring(catalogName.Length + 2)});

            FileMetadataWriter fileMetadataWriter = new FileMetadataWriter();

            // A failed write is only logged; the attributes are still restored and processing
            // continues.
            if (!fileMetadataWriter.TryWriteToFile(metadata))
            {
                Logger.Error("Could not modify metadata for file " + localVcmxPath);
            }

            File.SetAttributes(localVcmxPath, fileAttributes | FileAttributes.ReadOnly);

            // A non-null png path means the fallback shape was used, so the item's preview is
            // switched to the generated image after indexing.
            if (localPngPath != null)
            {
                this.imagesToRemap.Add(metadata.LocalFilePath);
            }
        }

        private void DeleteExtraECatItems(ICollection<string> processedCatalogs)
        {
            // We're basically left with files for processed catalogs with the same md5 and an empty file with the same name for every processed catalog

            var parentDirectory = new DirectoryInfo(this.eCatCacheRootPath);

            // Only top-level files are checked here. Per-catalog folders are handled separately
            // below.
            FileInfo[] directoryFiles = parentDirectory.GetFiles("*.*", SearchOption.TopDirectoryOnly);

            // delete files that were not processed in this run
            foreach (FileInfo file in directoryFiles)
            {
                // Marker names are "{32-char hash}.{catalogName}", so for "<hash>.Cat1"
                // Substring(33) yields "Cat1". Names of 33 characters or fewer cannot carry a
                // catalog name and are removed.
                if (file.Name.Length <= 33 || !processedCatalogs.Contains(file.Name.Substring(33)))
                {
                    file.FullName.DeleteIfExisting(true);
                }
            }

            //Cache folders remaining are for catalogs that are not opened locally anymore
            List <DirectoryInfo> remainingDirectories = parentDirectory.GetDirectories().Where(d => !processedCatalogs.Contains(d.Name)).ToList();

            if (!remainingDirectories.Any())
            {
                return;
            }

            // The local handler captures remainingDirectories, so each subscription deletes
            // exactly the folders found in this run.
            ItemIndexer.SourcesIndexingFinished += OnIndexingFinishedDeleteRemainingDirectories;

            void OnIndexingFinishedDeleteRemainingDirectories(object s, SourcesUpdatedEventArgs e)
            {
                // It unsubscribes first so it runs once per pass.
                ItemIndexer.SourcesIndexingFinished -= OnIndexingFinishedDeleteRemainingDirectories;

                bool failedDelete = false;

                foreach (DirectoryInfo directory in remainingDirectories)
                {
                    try
                    {
                        directory.FullName.DeleteFailSafe(true);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error($"Error when deleting extra ecat cache directory: '{directory.FullName}'", ex);
                        failedDelete = true;
                    }
                }

                if (failedDelete)
                {
                    // After any failed delete it subscribes again, so the remaining folders are
                    // retried after a later indexing pass.
                    ItemIndexer.SourcesIndexingFinished += OnIndexingFinishedDeleteRemainingDirectories;
                }

                // Starts a new indexing pass after the folders are removed so the sources are
                // indexed again without them.
                ItemIndexer.Instance.StartIndexingSources(false);
            }
        }

        private void EnsureCatalogsAreInSyncWithECat()
        {
            var toProcessCatalogs = new Dictionary<string, string>(5);
            var processedCatalogs = new List<string>();

            // Every .afc file under the option package directory, including subfolders, is a
            // candidate catalog.
            string[] catalogPaths = Directory.GetFiles(OptionPackageAccess.Instance.OptionPackageDirectory, "*.afc", SearchOption.AllDirectories);

            // check what needs to be processed
            foreach (var catalogPath in catalogPaths)
            {
                (bool hasToProcess, string md5) = this.CheckAndDeleteCacheIfOutOfDate(catalogPath);
                // Up-to-date catalogs count as processed, so the cleanup pass keeps their marker
                // and folder.
                if (!hasToProcess)
                {
                    string catalogName = Path.GetFileNameWithoutExtension(catalogPath);
                    processedCatalogs.Add(catalogName);
                    continue;
                }

                // Keyed by full path, so two files sharing a name in different folders are both
                // processed.
                toProcessCatalogs.Add(catalogPath, md5);
            }

            //process all the catalogs that were required to process
            if (toProcessCatalogs.Count > 0)
            {
                //create all virtual files and indexing of ECat when done
                ItemIndexer.SourcesIndexingFinished += this.OnSourcesIndexingFinished;

                // Adds each successfully processed catalog name to processedCatalogs, which the
                // cleanup pass then relies on.
                this.ProcessChangedCatalogs(toProcessCatalogs, processedCatalogs);
            }

            // delete needed to be removed from cache file system
            this.DeleteExtraECatItems(processedCatalogs);

            // Save ECat changes back to the database
            this.eCatDataContext.SaveChanges(true, true);
        }

        /// <summary>
        /// Returns the cached .vcmx path and, only for the fallback shape, a preview image path;
        /// the caller uses the png path only as a flag.
        /// </summary>
        private (string vcmxPath, string pngPath) GetLocalInfo(IPhysicalObject physicalObject, string absolutePath)
        {
            // Mirrors the object's path inside the cache root, e.g. "/Cat1/Obj" becomes
            // "<root>\Cat1/Obj".
            string uniqueFileName = this.GetUniqueCacheFileNameFromAbsolutePath(absolutePath);

            // Creates the nested folder so the .vcmx and .png can be written beside each other.
            Directory.CreateDirectory(Path.GetDirectoryName(uniqueFileName));

            bool isDefaultRepresentation = false;

            string vcmxPath = this.GetVcmFilePath(physicalObject, uniqueFileName, out isDefaultRepresentation);

            string pngPath = null;
            if (isDefaultRepresentation)
            {
                // Get default png for the default shape
                pngPath = GetECatPreviewImageFromPhysicalObject(physicalObject, uniqueFileName);
            }

            return (vcmxPath, pngPath);
        }

        private string GetUniqueCacheFileNameFromAbsolutePath(string absolutePath)
        {
            // The first character is dropped; if it is a separator, Path.Combine would otherwise
            // return the path alone and ignore the cache root.
            return Path.Combine(eCatCacheRootPath, absolutePath.Substring(1));
        }

        private string GetVcmFilePath(IPhysicalObject physicalObject, string uniqueFileName, out bool isDefault)
        {
            isDefault = false;
            var vcmFile = new FileInfo(uniqueFileName + ".vcmx");
            string path;
            // A null representation is treated as empty and so falls into the default branch.
            string representation = physicalObject.VisualRepresentation ?? string.Empty;

            // The representation may be prefixed by:
            // "" or unknown    => default shape, resort to the "Block" item if not available
            // "RelativePath:"  => .vcmx relative to the catalog directory, resort to default shape if not available
            // "ImportedObject: => .vcmx imported manually. Resort to default shape if not available.
            // "VCID:"          => .vcmx from the given eCat item. Resort to default shape item if not available.

            if (representation.StartsWith("RelativePath:", StringComparison.OrdinalIgnoreCase))
            {
                // The text after "RelativePath:" is resolved against the catalog file's directory.
                path = Path.Combine(GetCatalogDirectory(physicalObject), representation.Substring("RelativePath:".Length));
                if (!File.Exists(path))
                {
                    isDefault = true;
                    path = this.GetLocalVcidPath(DefaultRepresentationItemId);
                }
            }
            else if (representation.StartsWith("ImportedObject:\\", StringComparison.OrdinalIgnoreCase))
            {
                // Replace removes every occurrence of the prefix, not just the leading one,
                // leaving the path inside the custom file archive.
                string filePath = representation.Replace("ImportedObject:\\", string.Empty);
                IArchiveFile archiveFile = physicalObject.Root().CustomFileArchive.GetFile(filePath);

                // An existing cached copy is preferred over the archive.
                if (vcmFile.Exists)
                {
                    path = vcmFile.FullName;
                }
                else if (archiveFile.Exists)
                {
                        archiveFile.Copy(vcmFile, false, true);
                        // FileInfo caches its state. Without Refresh, Exists stays false and the
                        // copy step below would run again onto the file just written.
                        vcmFile.Refresh();
                        path = vcmFile.FullName;
                }
                else
                {
                    isDefault = true;
                    path = this.GetLocalVcidPath(DefaultRepresentationItemId);
                }
            }
            else if (representation.StartsWith("VCID:", StringComparison.OrdinalIgnoreCase))
            {
                string vcid = representation.Substring("VCID:".Length);
                // If the VCID is unknown, the default item is used instead, but isDefault stays
                // false, so no preview image is generated for this case.
                path = this.GetLocalVcidPath(vcid) ?? this.GetLocalVcidPath(DefaultRepresentationItemId);
            }
            else
            {
                isDefault = true;
                // When the default item is also missing locally, the item named "Block" is
                // searched by normalized name.
                path = this.GetLocalVcidPath(DefaultRepresentationItemId) ?? this.GetLocalVcmxPath("Block");
            }

            // An existing cached .vcmx is never overwritten; the returned path is always the cache
            // location, not the source path.
            if (!vcmFile.Exists)
            {
                File.Copy(path, vcmFile.FullName);
            }

            return vcmFile.FullName;
        }

        private void OnSourcesIndexingFinished(object sender, SourcesUpdatedEventArgs e)
        {
            // It stays subscribed while the list is empty.
            if (this.imagesToRemap.Count == 0)
            {
                return;
            }

            foreach (Item item in this.eCatDataContext.Items)
            {
                if (this.imagesToRemap.Contains(item.LocalFilePath))
                {
                    // The preview sits next to the .vcmx with a .png extension, matching where
                    // GetECatPreviewImageFromPhysicalObject saves icons.
                    string pngPath = Path.ChangeExtension(item.LocalFilePath, ".png");

                    item.ImageUri = item.ThumbnailUri = item.ImageCachedPath = item.ThumbnailCachedPath = pngPath;

                    // Removing from the pending list is safe here because the loop enumerates the
                    // data context items, not the list.
                    this.imagesToRemap.Remove(item.LocalFilePath);


                    // Changes are saved and the handler unsubscribed only once every pending path
                    // has been matched; until then it keeps handling later passes.
                    if (this.imagesToRemap.Count == 0)
                    {
                        ItemIndexer.SourcesIndexingFinished -= this.OnSourcesIndexingFinished;
                        this.eCatDataContext.SaveChanges(true, true);
                        break;
                    }
                }
            }
        }

        private void ProcessChangedCatalogs(Dictionary<string, string> toProcessCatalogs, ICollection<string> processedCatalogs)
        {
            // A temporary object store is created only to load the catalogs and is disposed after
            // use.
            using (var objectStore = this.componentFramework.GetService<IObjectStoreManager>().Create())
            {
                try
                {
                    objectStore.CurrentTransactionDomain.StartTransaction("Create temp solution");
                    // The catalogs are loaded into a fresh, empty solution.
                    objectStore.Solution.New();

                    foreach(KeyValuePair<string, string> keyValuePair in toProcessCatalogs)
                    {
                        string catalogPath = keyValuePair.Key;
                        string md5 = keyValuePair.Value;

                        ICatalog catalog = objectStore.Solution.AddCatalog(catalogPath);
                        this.AddIndependent3DModelsDirectoryToCache(catalogPath, catalog.Name);
                        // Only catalogs that AddCatalogToECat accepted are recorded as processed,
                        // so the others are removed by the cleanup pass.
                        if(this.AddCatalogToECat(catalog.Name, catalog, md5))
                        {
                            processedCatalogs.Add(catalog.Name);
                        }
                    }

                    objectStore.CurrentTransactionDomain.CommitTransaction();
                }
                catch (Exception e)
                {
                    // An exception stops the remaining catalogs and skips the commit, while
                    // catalogs already added stay in processedCatalogs. Cleanup and saving still
                    // run in the caller.
                    Logger.Error("Error when updating ECat with option packages catalogs content", e);
                }
                finally
                {
                    // The solution is closed in every case before the store is disposed.
                    if(objectStore.Solution.IsOpen)
                    {
                        objectStore.Solution.Close();
                    }
                }
            }
        }
    }
}
