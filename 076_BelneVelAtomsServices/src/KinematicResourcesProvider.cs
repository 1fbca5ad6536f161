/*
 * Finds the image for a serial number in a zip archive in the Resources folder beside the
 * executing assembly and returns it as a WPF ImageSource. It returns null when the archive or a
 * matching entry is missing. One lazily created instance is handed out through GetInstance.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.IO.Compression.Zip;

namespace BelneVel.AtomsServices
{
  internal class KinematicResourcesProvider : IKinematicResourcesProvider
  {
    private const string ImagesArchive = @"kinematics_info_images.zip";

    /// <summary>
    /// Filled on the first RootPath read and reused afterwards.
    /// </summary>
    private string rootPath;

    public ImageSource GetImage(string serialNumber)
    {
      var archive = Path.Combine(RootPath, ImagesArchive);
      if (File.Exists(archive))
      {
        using(var zip = ZipFile.Read(archive))
        {
          // Entries match by prefix, so the first file name starting with the serial number wins;
          // an empty serial number matches the first entry.
          var entry = zip.Entries.FirstOrDefault(e => e.FileName.StartsWith(serialNumber));
          if (entry != null)
          {
            var buffer = new MemoryStream();
            entry.Extract(buffer);
            // The stream is rewound after extraction so decoding starts at its beginning. It is
            // not disposed here, since StreamSource keeps referencing it.
            buffer.Position = 0;
            var source = new BitmapImage();
            source.BeginInit();
            source.StreamSource = buffer;
            source.EndInit();
            return source;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// The root path for all resources.
    /// </summary>
    internal string RootPath => rootPath ?? (rootPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Resources"));

    #region singleton

    private static KinematicResourcesProvider instance;
    private static readonly object lockObject = new object();

    public static KinematicResourcesProvider GetInstance()
    {
      // The lock makes concurrent first calls share one instance.
      lock (lockObject)
      {
        return instance ?? (instance = new KinematicResourcesProvider());
      }
    }

    #endregion
  }
}
