namespace BelneVel.BrisaLio.ProjectManager
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.IO;
  using System.Windows.Forms;

  /// <summary>
  /// One image list of the shell icons of files, folders and file types, shared by the file and
  /// template browsers. Each icon is taken once: folders share one entry, files share the entry of
  /// their extension (a file type without a file on disk, e.g. ".wvs", too).
  /// </summary>
  internal static class SystemImageListManager
  {
    private const string FolderKey = "<folder>";

    private static readonly Dictionary<string, int> Indices = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

    private static readonly object SyncRoot = new object();

    private static ImageList imageList;

    /// <summary>
    /// Gets the image list holding every icon handed out so far.
    /// </summary>
    public static ImageList ImageList
    {
      get
      {
        lock (SyncRoot)
        {
          return imageList ?? (imageList = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16) });
        }
      }
    }

    /// <summary>
    /// Gets the index in <see cref="ImageList"/> of the icon of a folder, a file or a file
    /// extension (starting with '.').
    /// </summary>
    public static int GetIconIndex(string path)
    {
      var key = GetKey(path);
      lock (SyncRoot)
      {
        if (!Indices.TryGetValue(key, out var index))
        {
          index = ImageList.Images.Count;
          ImageList.Images.Add(CreateIcon(path, key));
          Indices.Add(key, index);
        }

        return index;
      }
    }

    /// <summary>
    /// Gets the icon of a folder, a file or a file extension as an image.
    /// </summary>
    public static Image GetIcon(string path)
    {
      return ImageList.Images[GetIconIndex(path)];
    }

    private static string GetKey(string path)
    {
      if (string.IsNullOrEmpty(path) || Directory.Exists(path))
      {
        return FolderKey;
      }

      return path.StartsWith(".", StringComparison.Ordinal) ? path : Path.GetExtension(path);
    }

    private static Image CreateIcon(string path, string key)
    {
      if (key != FolderKey && File.Exists(path))
      {
        try
        {
          using (var icon = Icon.ExtractAssociatedIcon(path))
          {
            if (icon != null)
            {
              return icon.ToBitmap();
            }
          }
        }
        catch (ArgumentException)
        {
          // no associated icon; the plain one below is used
        }
      }

      return (key == FolderKey ? SystemIcons.WinLogo : SystemIcons.Application).ToBitmap();
    }
  }
}
