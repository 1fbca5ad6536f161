/*
 * Offers updates published on a ShareFile share. The base version's major.minor selects a known
 * share, and the folders in that share are listed. Each file whose name parses to a different
 * version becomes an UpdateInfo carrying the file item and share URI in Tag. PrepareNeededFiles
 * later downloads that file into a fresh cache directory, unpacks it as a zip archive and returns
 * the directory holding the setup MSI. When cancelled, it stops early and returns the partly
 * filled directory.
 */
using BelneVel.CoreUtil.Configuration;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.IO.Compression.Zip;

using ShareFile.Api.Client;
using ShareFile.Api.Client.Models;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace BelneVel.WorkVisualUpdaterComponent.UpdateSearchers
{
   internal class ShareFileUpdateSearcher : UpdateSearcherBase
   {
      /// <summary>
      /// Maps a product and major.minor key to a share ID; only listed keys yield any updates.
      /// </summary>
      private static readonly IDictionary<string, string> KnownShareFileIds = new Dictionary<string, string>
      {
         { "WorkVisual_V6.0", "SHARE_ID_PLACEHOLDER" }
      };

      private const string LandaliaShareFileEuAddress = "https://updates.sharefile.example";

      private const string LandaliaSharesAddressFormatter = "https://updates.sf-api.example/sf/v3/Shares(s{0})";

      private IShareFileClient shareFileClient;

      public ShareFileUpdateSearcher(string productName, Version baseVersion)
         : base(productName, baseVersion)
      {
      }

      /// <summary>
      /// Created on first use and cached; DownloadFile clears the cache so that a new client is
      /// built.
      /// </summary>
      private IShareFileClient ShareFileClient =>
         shareFileClient ?? (shareFileClient = new ShareFileClient(LandaliaShareFileEuAddress));

      public override IEnumerable<UpdateInfo> GetUpdateInfos(CancellationToken cancellationToken)
      {
         // The key is compared case-insensitively; for product "Demo" at base version 6.0.x the
         // search text is "Demo_V6.0".
         var key = KnownShareFileIds.Keys
                                    .FirstOrDefault(x => x.Equals($"{ProductName}_V{BaseVersion.Major}.{BaseVersion.Minor}", StringComparison.InvariantCultureIgnoreCase));

         if (key == null)
         {
            yield break;
         }

         var shareFileId = KnownShareFileIds[key];
         var shareUri = new Uri(string.Format(CultureInfo.InvariantCulture, LandaliaSharesAddressFormatter, shareFileId));

         try
         {
            // Fetching the share first acts as a reachability check: any exception ends the
            // listing with no results.
            ShareFileClient.Shares.Get(shareUri).Execute();
         }
         catch (Exception)
         {
            yield break;
         }
         foreach (var itemInfo in GetAvailableFiles(shareUri))
         {
            var name = Path.GetFileNameWithoutExtension(itemInfo.Item1.Name);

            // A name that doesn't parse falls back to the base version and is then skipped by the
            // equality check below.
            var version = GetVersionFromBuildLabel(name) ?? BaseVersion;

            if (BaseVersion == version) continue;
            // Older versions are offered only when the AlwaysSuggestShareFileVersions app setting
            // flag is set.
            if (BaseVersion > version && !AppSettings.Flag("AlwaysSuggestShareFileVersions")) continue;

            var source = $"https://updates.sharefile.example/share/view/s{shareFileId}/{itemInfo.Item2.Id}";

            // Tag holds the file item and the share URI that PrepareNeededFiles needs for the
            // download.
            var info = new UpdateInfo(this, version, name ?? version.ToString(), source)
                       {
                          Tag = new Tuple<Item, Uri>(itemInfo.Item1, shareUri),
                          NeedDownload = true
                       };
            yield return info;
         }
      }

      public override string PrepareNeededFiles(UpdateInfo info, Action<double, string> progressSubscriber, CancellationToken cancellationToken)
      {
         // Each call gets its own directory, named by a new GUID, under the Internet cache folder.
         var unique = GetUniqueDirectoryPath();
         var targetDirectory = Directory.CreateDirectory(unique).FullName;

         // An UpdateInfo whose Tag has another type gets the empty directory back.
         if (!(info.Tag is Tuple<Item, Uri> itemInfo))
         {
            return targetDirectory;
         }

         var path = DownloadFile(targetDirectory, progressSubscriber, cancellationToken, itemInfo);

         if (cancellationToken.IsCancellationRequested)
         {
            return targetDirectory;
         }

         ExtractFiles(targetDirectory, progressSubscriber, cancellationToken, path);

         if (!cancellationToken.IsCancellationRequested)
         {
            // May return null when the unpacked files contain no setup MSI.
            return EnsureSetupFileIsOnRootDirectory(targetDirectory);
         }

         return targetDirectory;
      }

      private static void ExtractFiles(string targetDirectory, Action<double, string> progressSubscriber, CancellationToken cancellationToken, string path)
      {
         // Stays 1 while the archive is read and is set only just before extraction starts.
         var progressEntries = 1d;

         // One local handler serves both the read and the extract progress events.
         using (var zip = ZipFile.Read(path, new ReadOptions
                                             {
                                                ReadProgress = ReadProgress
                                             }))
         {
            zip.ExtractProgress += ReadProgress;

            if (cancellationToken.IsCancellationRequested)
            {
               // Returning here skips deleting the downloaded archive.
               return;
            }

            // Scaling the entry count up keeps the fraction below 1: with 9 entries the divisor is
            // 11, so even 9 extracted entries show about 0.82.
            progressEntries = (zip.Entries.Count + 1) * 1.1;
            zip.ExtractAll(targetDirectory, ExtractExistingFileAction.OverwriteSilently);
         }

         // The archive is removed once extraction returns.
         path.DeleteIfExisting();

         void ReadProgress(object sender, ZipProgressEventArgs e)
         {
            if (e is ReadProgressEventArgs && e.EventType == ZipProgressEventType.Reading_BeforeReadEntry)
            {
               // Read events report -1 instead of a fraction.
               progressSubscriber?.Invoke(-1, $"Processed {e.EntriesTotal} entries");
            }
            else if (e is ExtractProgressEventArgs extractEvent && e.EventType == ZipProgressEventType.Extracting_BeforeExtractEntry)
            {
               progressSubscriber?.Invoke(extractEvent.EntriesExtracted / progressEntries, "Extracting " + e.CurrentEntry?.FileName);
            }

            // Setting Cancel on every event lets a cancellation stop reading or extraction between
            // entries.
            e.Cancel = cancellationToken.IsCancellationRequested;
         }
      }

      /// <summary>
      /// Keeps only the text after the last semicolon, so "a;b;setup.zip" becomes "setup.zip".
      /// </summary>
      private static string GetSimpleFileName(Item child)
         => child.FileName.Split(';').Last();

      private static string GetUniqueDirectoryPath()
         => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.InternetCache),
                         "Content.WorkVisual",
                         Guid.NewGuid().ToString("N"));

      private string DownloadFile(string targetDirectory, Action<double, string> progressSubscriber, CancellationToken cancellationToken,
                                  Tuple<Item, Uri> itemInfo)
      {
         var name = GetSimpleFileName(itemInfo.Item1);
         progressSubscriber?.Invoke(-1, "Prepare download of " + name);

         // Dropping the cached client makes the property build a new one for this download.
         shareFileClient = null;

         var stream = ShareFileClient.Shares.Download(itemInfo.Item2, itemInfo.Item1.Id, Environment.UserName + " " + Environment.UserDomainName,
                                                      "updater@vendor.example", "Example Vendor Inc", true)
                                     .Execute();

         var data = new byte[5 * 1024 * 1024];

         // Adding 0.01 keeps the divisor non-zero when the item reports no size; for a 100-byte
         // file, 50 bytes written gives about 0.4999.
         var totalSize = itemInfo.Item1.FileSizeBytes.GetValueOrDefault() + 0.01;

         var source = Path.Combine(targetDirectory, name);
         using (var file = File.Open(source, FileMode.Create, FileAccess.ReadWrite))
         {
            int count;
            // Cancellation ends the loop between 5 MiB chunks and leaves a partial file behind.
            while (!cancellationToken.IsCancellationRequested && (count = stream.Read(data, 0, data.Length)) != 0)
            {
               file.Write(data, 0, count);

               var progress = file.Position / totalSize;
               progressSubscriber?.Invoke(progress, $"Downloading {progress * 100:###}% of {name}");
            }
         }

         return source;
      }

      private IEnumerable<Tuple<Item, Folder>> GetAvailableFiles(Uri uri)
      {
         // Only top-level folders of the share are kept; each child is paired with its parent
         // folder, whose Id goes into the source link.
         return ShareFileClient.Shares.GetItems(uri).Expand("Children").Execute().Feed.OfType<Folder>()
                               .SelectMany(item => item.Children, (item, child) => new Tuple<Item, Folder>(child, item));
      }

      private string EnsureSetupFileIsOnRootDirectory(string targetDirectory)
      {
         var rootDirectory = new DirectoryInfo(targetDirectory);

         // Searches all subdirectories and takes the first MSI found; without one the method
         // returns null.
         var setup = rootDirectory.EnumerateFiles(ProductMsiFileName, SearchOption.AllDirectories).FirstOrDefault();

         if (setup == null)
         {
            return null;
         }

         // Directory paths are compared case-insensitively, so a casing difference still counts as
         // the root.
         if (setup.DirectoryName.Equals(rootDirectory.FullName, StringComparison.InvariantCultureIgnoreCase))
         {
            return targetDirectory;
         }

         var newTarget = GetUniqueDirectoryPath();
         // Moves the folder holding the setup to a new unique cache path and then removes the old
         // directory, so the caller gets a directory with the MSI at its top.
         DirectoryExtended.Move(setup.DirectoryName, newTarget);
         targetDirectory.DeleteFailSafe(true);

         return newTarget;
      }
   }
}
