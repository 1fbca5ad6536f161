/*
 * Exposes a file on disk as a document whose text is read lazily and written back with the
 * encoding detected when it was read. The first read of Data calls ReloadData, which stores both
 * the text and the encoding reported by CoreUtil.IO.EncodedStreamReader. SaveOverride writes the
 * cached text back with that encoding and overwrites the file. UpdateUri replaces the FileInfo and
 * the cached Uri together, so later reloads and saves use the new path. Access and IO failures
 * while reading are wrapped in a DocumentOpenFailedException that carries the file path.
 */
namespace BelneVel.EditorsAdapter.Common.Documents
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.IO;
  using System.Security;
  using System.Text;
  using JetBrains.Annotations;

  public class FileSystemDocument : DocumentBase
  {
    /// <summary>
    /// Cached text. Null means it has not been loaded yet, so Data and SaveOverride read the file
    /// on demand.
    /// </summary>
    private string data;

    private FileInfo info;

    private Uri uri;

    public FileSystemDocument([NotNull] FileInfo fileInfo)
    {
      if (fileInfo == null)
      {
        throw new ArgumentNullException("fileInfo");
      }

      this.info = fileInfo;
    }

    #region Properties

    public override object Data
    {
      get
      {
        if (this.data == null)
        {
          this.ReloadData();
        }

        return this.data;
      }

      set
      {
        // A non-string value throws InvalidCastException here. Setting null makes the next read of
        // Data reload the file from disk.
        this.data = (string)value;
      }
    }

    public override string DocumentType
    {
      get
      {
        // For example, "Main.SRC" gives ".src". A file without an extension gives an empty string.
        return this.info.Extension.ToLowerInvariant();
      }
    }

    public override bool ReadOnly
    {
      get
      {
        // Refresh is needed because FileInfo caches attributes from its first access, and the flag
        // can change on disk after that.
        this.info.Refresh();
        return (this.info.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
      }
    }

    public override Uri Uri
    {
      get
      {
        // Built once from the full path. UpdateUri overwrites it, so it never points at an earlier
        // file.
        return this.uri ?? (this.uri = new Uri(this.info.FullName));
      }
    }

    #endregion

    #region Methods

    public override void ReloadData()
    {
      if (this.info == null)
      {
        throw new InvalidOperationException("No file defined to be opened.");
      }

      try
      {
        using (FileStream fileStream = this.info.OpenRead())
        {
          Encoding encoding;

          string data = CoreUtil.IO.EncodedStreamReader.ReadAll(fileStream, out encoding);

          // The encoding and the text are assigned only after ReadAll returns. A failed read
          // leaves both as they were.
          this.Encoding = encoding;
          this.data = data;
        }
      }
      catch (UnauthorizedAccessException e)
      {
        throw CreateExceptionReadingDataFailed(this.GetFullName(), e);
      }
      catch (IOException e)
      {
        throw CreateExceptionReadingDataFailed(this.GetFullName(), e);
      }
    }

    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "newUri may be null! A null value will be interpreted as uri has not been changed.")]
    public override void UpdateUri(Uri newUri)
    {
      if (newUri == null)
      {
        return;
      }

      // The Uri's LocalPath becomes the new file path. The cached text is kept, so the next save
      // writes it to the new location.
      this.info = new FileInfo(newUri.LocalPath);
      this.uri = newUri;
    }

    protected override void SaveOverride()
    {
      if (this.data == null)
      {
        // An untouched document is loaded first, so saving it writes back its current content
        // instead of nothing.
        this.ReloadData();
      }

      // FileMode.Create truncates an existing file or creates a new one, so the file ends up
      // holding only the text written below.
      using (FileStream fileStream = new FileStream(this.info.FullName, FileMode.Create, FileAccess.ReadWrite))
      {
        using (StreamWriter writer = new StreamWriter(fileStream, this.Encoding))
        {
          writer.Write(this.data);
        }
      }
    }

    private static Editors.Common.Contracts.DocumentOpenFailedException CreateExceptionReadingDataFailed(string filePath, Exception una)
    {
      return new Editors.Common.Contracts.DocumentOpenFailedException(
                     "Reading document's content from the given data source failed.",
                     una) { DataSourceUri = filePath };
    }

    private string GetFullName()
    {
      try
      {
        return this.info.FullName;
      }
      catch (SecurityException)
      {
        // This placeholder keeps the wrapping exception from failing when the full path cannot be
        // read for security reasons.
        return @"<No access to file name>";
      }
    }

    #endregion
  }
}
