/*
 * Writes binary content by copying from a stream that a factory supplies. The factory runs again
 * on each WriteTo call, and its stream is disposed after the copy.
 */
using System;
using System.IO;

namespace Landalia.MachineConfig.Files {

    public class BinFile : IMachineConfigFile {
        private readonly Func<Stream> openRead;

        public BinFile(Func<Stream> openRead) {
            this.openRead = openRead ?? throw new ArgumentNullException(nameof(openRead));
        }

        public void WriteTo(Stream stream) {
            if (stream == null) {
                throw new ArgumentNullException(nameof(stream));
            }
            using (var source = openRead()) {
                source.CopyTo(stream);
            }
        }
    }
}
