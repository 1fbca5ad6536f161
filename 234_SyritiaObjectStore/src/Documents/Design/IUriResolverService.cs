using System;
using System.IO;

namespace Syritia.Documents.Design
{
    /// <summary>
    /// Opens the stream behind a document uri.
    /// </summary>
    public interface IUriResolverService
    {
        Stream GetReadStream(Uri uri);

        Stream GetWriteStream(Uri uri);
    }
}
