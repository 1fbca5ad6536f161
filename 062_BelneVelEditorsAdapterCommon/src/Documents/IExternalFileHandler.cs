using System;
using System.Text;

using BelneVel.Atoms.Device;

namespace BelneVel.EditorsAdapter.Common.Documents
{
  /// <summary>
  /// Loads, saves and queries external files, with an encoding that can be set or detected.
  /// </summary>
  public interface IExternalFileHandler
  {
    #region Properties

    /// <summary>
    /// Defines the encoding to read the file content. If Encoding is not set, the encoding is automatically detected.
    /// If Encoding is set the file is read as well. To re-detect the encoding base on the content, use UpdateEncoding() or
    /// set the Encoding to "null".
    /// </summary>
    Encoding Encoding { get; set; }

    #endregion

    #region Methods

    Uri GetUri(IExternalFile file);

    bool IsReadOnly(IExternalFile file);

    string Load(IExternalFile file);

    void Save(IExternalFile file, string content);

    #endregion
  }
}
