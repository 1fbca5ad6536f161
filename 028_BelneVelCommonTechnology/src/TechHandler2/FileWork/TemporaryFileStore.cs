using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BelneVel.Common.ApplicationServices.CodeEdit;

namespace BelneVel.Common.Technology.TechHandler2.FileWork
{
    /// <summary>
    /// Provides a facility to store a module for later reading the contents. This is needed since after the techhandler
    /// has returned control to the editor, the module is set read-only and openend in another part of the Technology.
    /// This new module does not show the unsaved changes of the techhandler supplied inline form. 
    /// To overcome this a copy of the modified module is needed.
    /// </summary>
    public class TemporaryFileStore
    {
        private readonly string tempFileName;
        private string fileName;
        private List<string> lines;

        /// <summary>
        /// Copies all lines when constructed, so later edits in the editor do not change this
        /// store.
        /// </summary>
        internal TemporaryFileStore(ICodeRead codeRead, bool dat)
        {
            this.fileName = codeRead.FileName;
            this.lines = codeRead.GetLines(0, codeRead.LineCount).SplitLines().ToList();
        }

        /// <summary>
        /// Gets the name of the file.
        /// </summary>
        /// <value>
        /// The name of the file.
        /// </value>
        public string FileName
        {
            get { return fileName; }
        }

        /// <summary>
        /// Gets the number of lines.
        /// </summary>
        /// <value>
        /// The line count.
        /// </value>
        public int LineCount
        {
            get
            {
                this.InitializeLinesIfNeeded();

                return this.lines.Count;
            }
        }

        /// <summary>
        /// Copies the stream.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="output">The output.</param>
        public static void CopyStream(Stream input, Stream output)
        {
            // Copies in 8 KB chunks until Read returns 0. Neither stream is rewound or closed
            // here.
            byte[] buffer = new byte[8192];
            int bytesRead;
            while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, bytesRead);
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            if (this.lines != null)
            {
                this.lines.Clear();
                this.lines = null;
            }

            this.fileName = null;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets the line.
        /// </summary>
        /// <param name="lineNumber">
        /// The line number.
        /// </param>
        /// <returns>
        /// The line text.
        /// </returns>
        public string GetLine(int lineNumber)
        {
            this.InitializeLinesIfNeeded();

            return lines[lineNumber];
        }

        /// <summary>
        /// Gets a copy of the module in a stream.
        /// </summary>
        /// <returns>
        /// A copy of the module in a stream.
        /// </returns>
        public Stream GetStream()
        {
            this.InitializeLinesIfNeeded();

            var stream = new MemoryStream();
            // The parser reads a stream without byte order mark as Windows-1252, so UTF-8 is marked.
            stream.Write(Encoding.UTF8.GetPreamble(), 0, Encoding.UTF8.GetPreamble().Length);
            foreach (var s in this.lines)
            {
                var bytesOfLine = Encoding.UTF8.GetBytes(s);
                stream.Write(bytesOfLine, 0, bytesOfLine.Length);
                // Every line, the last included, is followed by Environment.NewLine.
                stream.Write(Encoding.ASCII.GetBytes(Environment.NewLine), 0,
                    Encoding.ASCII.GetByteCount(Environment.NewLine));
            }

            stream.Flush();
            // Rewound so the parser reading this stream starts at the first byte.
            stream.Seek(0, SeekOrigin.Begin);

            return stream;
        }

        private void InitializeLinesIfNeeded()
        {
            if (this.lines != null) 
                return;

            this.lines = new List<string>();

            using (Stream fileStream = File.OpenRead(this.tempFileName))
            {
                using (var reader = new StreamReader(fileStream))
                {
                    while (!reader.EndOfStream)
                    {
                        this.lines.Add(reader.ReadLine());
                    }
                }
            }
        }
    }
}
