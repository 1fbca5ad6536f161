/*
 * Presents a stream factory as a named file; each OpenRead or ReadAllText call gets a new stream
 * from it.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Landalia.ControllerFiles
{
    [DebuggerDisplay("{FullName}")]
    internal class ControllerFile
        : IControllerFile
    {
        private readonly Func<Stream> openRead;

        public ControllerFile(Func<Stream> openRead)
        {
            this.openRead = openRead ?? throw new ArgumentNullException(nameof(openRead));
        }

        public string FullName { get; internal set; }

        public string Name { get; internal set; }

        public Stream OpenRead() => openRead();

        public string ReadAllText()
        {
            // Disposing the reader also closes the wrapped stream once the text is read.
            using (StreamReader reader = new StreamReader(openRead()))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
