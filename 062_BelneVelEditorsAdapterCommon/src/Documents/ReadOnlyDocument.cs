/*
 * Wraps an in-memory string as a document that always reports itself read-only, and saving it does
 * nothing. Its Uri is a relative Uri built from the given path, and its type is that path's
 * extension in lowercase.
 */
namespace BelneVel.EditorsAdapter.Common.Documents
{
  using System;
  using System.IO;

  using BelneVel.Editors.Common.Contracts;


  internal sealed class ReadOnlyDocument : DocumentBase
  {
    #region Fields

    private readonly string documentType;

    private readonly Uri uri;

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="ReadOnlyDocument"/> class.
    /// </summary>
    /// <param name="path">
    /// The document path.
    /// </param>
    /// <param name="data">
    /// The document data.
    /// </param>
    public ReadOnlyDocument(string path, string data)
    {
      this.Data = data;

      this.uri = new Uri(path, UriKind.Relative);
      string extension = Path.GetExtension(path);
      // For example, "folder/Prog.SRC" gives ".src". A path with no extension gives an empty
      // string.
      this.documentType = extension?.ToLowerInvariant() ?? string.Empty;
    }

    #region Properties

    public override object Data { get; set; }

    public override string DocumentType
    {
      get
      {
        return this.documentType;
      }
    }

    public override bool ReadOnly
    {
      get
      {
        return true;
      }
    }

    public override Uri Uri
    {
      get
      {
        return this.uri;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Nothing is written anywhere. The content changes only through the Data setter.
    /// </summary>
    protected override void SaveOverride()
    {
    }

    #endregion

  }
}
